/*
 * Offers to refill energy to the cap, either after a rewarded ad or for gems. The gem price is
 * recomputed from the current energy shortfall each time the panel is enabled.
 */
using UnityEngine;
using TMPro;

namespace CyneTro
{
    public class CanvasRechargeEnergy : MonoBehaviour
    {
        public TextMeshProUGUI priceText;

        public long curRechageLifePrice;

        private void OnEnable()
        {
            // The price is fixed while the panel stays open; energy gained in the meantime does
            // not lower it.
            curRechageLifePrice = EnergyManager.I.GetRechargePrice();
            priceText.text = CurrencyManager.I.GetPriceStr(CurrencyType.GEM, curRechageLifePrice);
        }

        public void OnWatchAd() 
        {
            Ads.ShowRewardedAd(RefillEnergy);
        }

        private void RefillEnergy()
        {
            EnergyManager.I.Energy = EnergyManager.I.GetEnergyCap();
        }

        public void OnPayGem()
        {
            if (CurrencyManager.I.CanBuy(CurrencyType.GEM, curRechageLifePrice, true))
            {
                RefillEnergy();
            }
            

            
        }


    }
}
