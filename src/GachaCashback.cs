/*
 * Pairs a rarity with the item data granted as cashback for that rarity.
 */
using System;
using UnityEngine;

namespace CyneTro
{
    [Serializable]
    public class GachaCashBack
    {
        public RarityType rarityType;
        public BaseItemData cashbackItemData;
    }
}
