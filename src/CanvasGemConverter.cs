/*
 * Offers to buy an amount of some currency with gems. Initialize prices the amount from the
 * currency's gemPricePer1 and fills the texts. OnBuyConvert spends the gems if the player can
 * afford them, credits the currency, and then closes the panel.
 */
using System.Security.Cryptography;
using TMPro;
using UnityEngine;

namespace CyneTro
{
    public class CanvasGemConverter : MonoBehaviour
    {
        public CurrencySo curCurrencySo;

        public TextMeshProUGUI messageText;
        public TextMeshProUGUI curGetValueText;
        public TextMeshProUGUI gemPriceText;

        public long curGetValue;
        public long gemPrice;

        public void Initialize(CurrencySo currencySo, long valueGet, string message = "")
        {
            curCurrencySo = currencySo;

            curGetValue = valueGet;
            // The price comes from the raw valueGet before clamping, and the cast truncates it.
            // For example, 0.25 per unit times 10 units gives 2. Both the amount and the price are
            // then raised to at least 1.
            gemPrice = (long)(currencySo.gemPricePer1 * valueGet);

            if(curGetValue <= 1)
            {
                curGetValue = 1;
            }

            if(gemPrice <= 1)
            {
                gemPrice = 1;
            }
            

            messageText.text = message;

            curGetValueText.text = string.Format("Get {0:N0} {1}", curGetValue, curCurrencySo.currencySpriteCode);
            gemPriceText.text = string.Format("{0:N0} <sprite=1>", gemPrice);
        }

        public void OnBuyConvert()
        {
            if (CurrencyManager.I.CanBuy(CurrencyType.GEM, gemPrice, true))
            {
                CurrencyManager.I.IncreaseCurrency(curCurrencySo.currencyType, curGetValue);
            }
            
            // The panel closes whether or not the purchase went through.
            gameObject.SetActive(false);
        }
    }
}
