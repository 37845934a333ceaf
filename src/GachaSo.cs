/*
 * Gacha banner asset: price, a rarity drop table, pity and cashback settings, and reward pools
 * split by rarity. GetRewardSo picks an item from the pool of the requested rarity, or from the
 * basic pool when that pool is empty. EditorFindAllRewardSos fills the six pools from allRewardSos
 * in the editor, so they must be rebuilt after allRewardSos or an item's rarity changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using Sirenix.OdinInspector;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Gacha So")]
    public class GachaSo : BaseSo
    {
        [Tooltip("Action name for the gacha, ex. 'Hire' for gacha employee, 'Open' for gacha chest, 'Summon' for character fantasy")]
        public StringTextLoc gachaActionName;

        //ask rng what to drop and from what rarity, then do this
        public List<WeightedRarityDrop> dropTable = new List<WeightedRarityDrop>();
        public List<BaseItemSo> allRewardSos;

        public CurrencyAndValue price;
        [Tooltip("For pity, mostly basic banner gacha only have 10 times pity for Epic Rarity, but Premium Banner Gacha has 10 Pity for Epic and 50 Pity Count for Legend Rarity")]
        public List<GachaPityData> gachaPityDatas;

        [Tooltip("Default reward cashback for gacha, every GachaSo should have all rarities gacha cashback")]
        public GachaCashBack[] allGachaCashbacks;
        public List<GachaAmount> allGachaAmounts;

        public Color32 gachaColorMood;

        public List<BaseItemSo> basicItemSos;
        public List<BaseItemSo> uncommonItemSos;
        public List<BaseItemSo> rareItemSos;
        public List<BaseItemSo> epicItemSos;
        public List<BaseItemSo> legendItemSos;
        public List<BaseItemSo> godItemSos;

        public BaseItemSo GetRewardSo(RarityType rarity)  //ask rng what item to drop from certain rarity
        {
            var candidates = GetListReward(rarity);
            // An empty pool for the rarity falls back to basicItemSos. The pick itself comes from
            // the list's Random extension.
            if (candidates.Count <= 0)
            {
                candidates = basicItemSos;
            }
            return candidates.Random();
        }

        List<BaseItemSo> GetListReward(RarityType rarityType)
        {
            switch (rarityType)
            {
                case RarityType.BASIC:
                    return basicItemSos;
                case RarityType.UNCOMMON:
                    return uncommonItemSos;
                case RarityType.RARE:
                    return rareItemSos;
                case RarityType.EPIC:
                    return epicItemSos;
                case RarityType.LEGENDARY:
                    return legendItemSos;
                case RarityType.GOD:
                    return godItemSos;
                // Rarity values outside the six cases also map to the basic pool.
                default:
                    return basicItemSos;
            }
        }

        //FOR OPTIMIZATION, USED IN EDITOR
        public void EditorFindAllRewardSos()
        {
            // All pools are cleared first, so running this again rebuilds them instead of adding
            // duplicates.
            basicItemSos.Clear();
            uncommonItemSos.Clear();
            rareItemSos.Clear();
            epicItemSos.Clear();
            legendItemSos.Clear();
            godItemSos.Clear();
            foreach (var item in allRewardSos)
            {
                // Items not marked gachaAble are left out of every pool.
                if (!item.gachaAble)
                    continue;

                // RaritySo substitutes GameManager's BASIC rarity when an item has none, so such
                // items are sorted by that rarity. A rarity type outside the six cases goes into
                // no pool.
                switch (item.RaritySo.rarityType)
                {
                    case RarityType.BASIC:
                        basicItemSos.Add(item);
                        break;
                    case RarityType.UNCOMMON:
                        uncommonItemSos.Add(item);
                        break;
                    case RarityType.RARE:
                        rareItemSos.Add(item);
                        break;
                    case RarityType.EPIC:
                        epicItemSos.Add(item);
                        break;
                    case RarityType.LEGENDARY:
                        legendItemSos.Add(item);
                        break;
                    case RarityType.GOD:
                        godItemSos.Add(item);
                        break;
                }
            }
        }
    }
}
