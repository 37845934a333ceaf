using UnityEngine;

namespace CyneTro
{
    //Add to equipment to make it buyable
    [System.Serializable]
    public class ItemShop
    {
        /// <summary>
        /// Shop data attached to an item, with the way it unlocks, its price and optional
        /// special-case text.
        /// </summary>
        public UnlockWayType unlockWayType;
        public CurrencyAndValue price;
        public StringTextLoc specialCaseText = new StringTextLoc();
    }
}
