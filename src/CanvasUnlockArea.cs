/*
 * Unlock popup for one area. Init fills the name, level requirement and price texts, and OnBuy
 * hands the purchase to AreaManager.BuyUnlockArea.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CyneTro
{
    public class CanvasUnlockArea : MonoBehaviour
    {
        public TextMeshProUGUI areaNameText;
        public TextMeshProUGUI lvReqText;
        public TextMeshProUGUI priceText;
        public Image areaIcon;

        public AreaSo areaSo;

        public UnityEvent onSuccessBuy;

        public void Init(AreaSo areaSo)
        {
            this.areaSo = areaSo;
            areaNameText.text = areaSo.nameText.StringText;
            lvReqText.text = "Lv. " + CurrencyManager.I.GetPriceAndCurHave(GameplayManager.I.playerLv, areaSo.lvReq);
            priceText.text = areaSo.moneyPrice.currencySo.currencySpriteCode + " " + CurrencyManager.I.GetPriceAndCurHave(areaSo.moneyPrice);
        }

        public void OnBuy()
        {
            // onSuccessBuy fires only when the purchase succeeds. The failure popups come from
            // AreaManager.
            if (AreaManager.I.BuyUnlockArea(areaSo))
            {
                onSuccessBuy?.Invoke();
            }
        }
        
    }
}
