/*
 * Base for item assets. It adds rarity, item type, gacha and shop flags, and shop data to BaseSo.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Item")]
    public class BaseItemSo : BaseSo
    {
        public RaritySo raritySo;
        public RaritySo RaritySo
        {
            get
            {
                // An unassigned raritySo is replaced by the rarity GameManager returns for
                // RarityType.BASIC. The stored field stays unset.
                if (raritySo == null)
                {
                    return GameManager.I.GetRaritySo(RarityType.BASIC);
                }
                return raritySo;
            }
        }
        public ItemType itemType;
        public bool gachaAble;
        public bool availOnShop;
        [Tooltip("If icon in this item use portrait instead of square or landscape, then check this to adjust the UI icon")]
        public bool iconIsTall;
        public ItemShop itemShop = new ItemShop();
    }
}
