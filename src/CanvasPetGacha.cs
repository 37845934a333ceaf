/*
 * Drives a pet gacha panel. Init fills the drop-rate list and both price labels from a PetGachaSo,
 * and the two click handlers charge the stored price and roll pets through PetManager. Init must
 * run before either handler, because both read price, price10x and petGachaSo from it. Pets from a
 * ten-roll are collected in reward10GachaPetSo and shown together.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro {
    public class CanvasPetGacha : MonoBehaviour
    {
        public CurrencyAndValue price;
        public CurrencyAndValue price10x;

        public TextMeshProUGUI priceText;
        public TextMeshProUGUI price10xText;
        public PetGachaSo petGachaSo;

        public Transform parentRewardList;
        public UIItemPetDropRate uiItemPetDropRatePrefab;
        public List<PetSo> reward10GachaPetSo;
        public void Init(PetGachaSo petGachaSo) {
            this.petGachaSo = petGachaSo;

            // Removing the old rows first keeps repeated Init calls from stacking drop-rate
            // entries.
            UtilityCode.DestroyChild(parentRewardList);
            foreach (var rate in petGachaSo.itemDropRates) {
                var uiItemDropRate = Instantiate(uiItemPetDropRatePrefab, parentRewardList);
                // Each drop is cast to PetSo, so every itemSoDrop in this gacha must be a pet
                // asset.
                uiItemDropRate.Init((PetSo) rate.itemSoDrop, rate.dropRate);
            }
            price = petGachaSo.itemShop.price;
            // The ten-roll price is a plain multiple of the single price, with no discount: a base
            // amount of 50 gives 500.
            price10x = new CurrencyAndValue(price.currencySo, price.amount * 10);

            priceText.text = CurrencyManager.I.GetPriceStr2(price);
            price10xText.text = CurrencyManager.I.GetPriceStr2(price10x);
        }
        public void OnGacha1x() {
            // A pet is rolled only when CanBuy returns true.
            if (CurrencyManager.I.CanBuy(price, true)) {
                var reward = PetManager.I.DoGachaPet(petGachaSo);
                UIManager.I.ShowRewardSoUI(reward);
            }
        }
        public void OnGacha10x() {
            if (CurrencyManager.I.CanBuy(price10x, true)) {
                reward10GachaPetSo.Clear();
                // The batch is paid for once above, then rolled as ten separate DoGachaPet calls.
                for (var i = 0; i < 10; i++) {
                    var reward = PetManager.I.DoGachaPet(petGachaSo);
                    reward10GachaPetSo.Add(reward);
                }
                UIManager.I.ShowRewardSoUI(reward10GachaPetSo.ToArray());
            }
        }
    }

}
