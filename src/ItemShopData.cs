/*
 * Serializable entry for a shop listing that pairs a reward with a price, currency and stock
 * state.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    [Serializable]
    public class ItemShopData
    {
        public string id;
        public BaseItemData rewardData;
        public long price;
        public CurrencyType currencyType;
        public ItemShopStockType itemShopStockType;
        public bool sold;
        public int curStock;
        public int maxStock;

        public void SetId()
        {
            // Copies the reward asset's id; a null id becomes an empty string.
            id = rewardData.baseItemSo.id ?? "";
        }
    }
}
