/*
 * Shows one gacha pull option and starts that pull when clicked. On enable it takes the gacha
 * config from the parent CanvasGacha found in Awake and runs Init, which sets the price, color and
 * label. OnClick then hands the stored config and pull count to GachaManager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class GachaButton : BaseButton
    {
        public Image buttonImage;
        public TextMeshProUGUI gachaAmountText;
        public TextMeshProUGUI priceText;
        public CurrencyAndValue finalPriceVal;
        public GachaAmount gachaAmount;
        public GachaSo gachaSo;

        private CanvasGacha canvasGacha;

        protected override void Awake()
        {
            base.Awake();
            canvasGacha = GetComponentInParent<CanvasGacha>();
        }

        protected override void OnEnable()
        {
            if (canvasGacha)
            {
                Init(canvasGacha.gachaSo);
            }
        }

        public void Init(GachaSo gachaSo)
        {
            this.gachaSo = gachaSo;
            var cur = gachaSo.price.currencySo;
            var price = gachaSo.price.amount;
            // The enum's values are the pull counts, so GACHA_10X with a unit price of 50 gives a
            // final price of 500.
            var amount = (int)gachaAmount;
            var finalPrice = price * amount;
            finalPriceVal = new CurrencyAndValue(cur, finalPrice);

            priceText.text = CurrencyManager.I.GetPriceStr2(finalPriceVal);
            buttonImage.color = gachaSo.gachaColorMood;
            gachaAmountText.text = string.Format("{0} {1}X", gachaSo.gachaActionName.StringText, amount);
        }

        public override void OnClick()
        {
            base.OnClick();
            GachaManager.I.StartGacha(gachaSo, gachaAmount);
        }
    }
}
