/*
 * Rebuilds allItems from this transform's children, sorts the list by rarity or by amount, and
 * writes the resulting order back as sibling indices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    public class ParentItemList : MonoBehaviour
    {
        public List<BaseItemUI> allItems;
        public void SortItem(SortType sortType)
        {
            allItems.Clear();
            foreach (Transform child in transform)
            {
                allItems.Add(child.GetComponent<BaseItemUI>());
            }
            switch (sortType)
            {
                case SortType.RARITY:
                    // The arguments are reversed, so higher rarityType comes first: rarities 1, 3,
                    // 2 become 3, 2, 1.
                    allItems.Sort((item1, item2) => item2.baseItemSo.RaritySo.rarityType.CompareTo(item1.baseItemSo.RaritySo.rarityType));
                    break;
                case SortType.VALUE:
                    // Sorts by ascending amount, so 50, 10, 30 becomes 10, 30, 50; List.Sort is
                    // unstable, so items with equal amounts may swap places.
                    allItems.Sort((item1, item2) => item1.baseItemData.amount.CompareTo(item2.baseItemData.amount));
                    break;
            }
            UpdateItemHierarchy();
        }
        void UpdateItemHierarchy()
        {
            foreach (var item in allItems)
            {
                item.transform.SetSiblingIndex(allItems.IndexOf(item));
            }
        }
        
    }
}
