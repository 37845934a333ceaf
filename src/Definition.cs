/*
 * Serializable gacha reward settings: a reward item with its duplicate-cashback options, and a
 * rarity paired with its cashback item.
 */
using UnityEngine;

namespace CyneTro
{
    [System.Serializable]
    public class RewardGacha
    {
        public BaseItemData rewardItemData;

        [Tooltip("Should the player get cashback if they get duplicated item? Or not? cause some item might be useful even if they are duplicated, maybe for resource, so this is an option")]
        public bool useCashback;

        [Tooltip("If you have spesific cashback, maybe you get Fire Weapon, but you already have Fire Weapon, so you get Fire Fragment Instead")]
        public bool hasSpesificCashback;
        public BaseItemData cashbackRewardItemData;
    }

    /// <summary>
    /// Pairs one rarity with one cashback item.
    /// </summary>
    [System.Serializable]
    public class GenericRarityCashback
    {
        public RaritySo raritySo;
        public BaseItemData cashbackRewardItemData;
    }

}
