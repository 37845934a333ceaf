/*
 * Currency asset with a starting value, the sprite code shown before prices, a localized shortage
 * message and gem-conversion settings.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Currency")]
    public class CurrencySo : BaseItemSo
    {
        public long defaultValue;
        public string currencySpriteCode;
        public CurrencyType currencyType;
        public StringTextLoc insufficientMsg;
        public bool canBeConvertFromGem;
        public float gemPricePer1;
    }
}
