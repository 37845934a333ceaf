/*
 * Runs gacha pulls: each pull rolls a weighted rarity, may replace it through per-rarity pity
 * counters, and grants one reward item. The pity state for each gacha lives in a dictionary keyed
 * by gacha id, built from the database in Awake and merged with saved counters by LoadGame.
 * StartGacha charges the whole batch through CurrencyManager.CanBuy before any pull, grants every
 * reward without interface or saving, then saves once and raises onStartGacha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CyneTro
{
    [Serializable]
    public class GachaPityData
    {
        public RaritySo raritySo;
        /// <summary>
        /// Counts pulls since this pity last fired; pityNeeded is the count at which it forces its
        /// rarity.
        /// </summary>
        public int pityAmount = 0;
        public int pityNeeded = 10;
    }

    [Serializable]
    public class GachaData
    {
        public string id;
        public GachaSo gachaSo;
        public List<GachaPityData> gachaPityDatas = new();

        public GachaData()
        {
        }

        public GachaData(GachaSo gachaSo)
        {
            this.gachaSo = gachaSo;
            id = gachaSo.id;

            gachaPityDatas.Clear();
            // GachaPityData is a class, so the new list holds the same objects as the asset's
            // list, and counter changes show through the asset as well.
            foreach (var pity in gachaSo.gachaPityDatas)
            {
                gachaPityDatas.Add(pity);
            }
        }
    }

    public class GachaManager : MonoBehaviour
    {
        public static GachaManager I;

        public BaseDatabaseSo gachaDatabaseSo;
        public GachaSo curGachaSo;
        public GachaAmount curGachaAmount;
        public List<BaseItemData> rewardDatas;

        public Dictionary<string, GachaData> allGachaData = new();

        public UnityEvent onStartGacha;
        public readonly string IS_SKIP_GACHA_ANIM = "IS_SKIP_GACHA_ANIM";

        public readonly string ALL_GACHA_DATA = "ALL_GACHA_DATA";

        public void InvokeOnStartGacha()
        {
            onStartGacha?.Invoke();
        }

        public bool IsSkipGachaAnim
        {
            // Reads from and writes to storage on every access; false when nothing is saved.
            get => ES3.Load(IS_SKIP_GACHA_ANIM, false);
            set => ES3.Save(IS_SKIP_GACHA_ANIM, value);
        }

        private void Awake()
        {
            I = this;
            Init();
        }

        private void Init()
        {
            allGachaData.Clear();
            foreach (GachaSo gachaSo in gachaDatabaseSo.baseItemList.Values)
            {
                allGachaData.Add(gachaSo.id, new GachaData(gachaSo));
            }
        }

        public void SaveGame()
        {
            ES3.Save(ALL_GACHA_DATA, allGachaData);
        }

        public void LoadGame()
        {
            if (ES3.KeyExists(ALL_GACHA_DATA))
            {
                var loadedDict = ES3.Load<Dictionary<string, GachaData>>(ALL_GACHA_DATA);

                foreach (var loadEntry in loadedDict)
                {
                    if (allGachaData.ContainsKey(loadEntry.Key))
                    {
                        var gachaData = allGachaData[loadEntry.Key];

                        // Pity counters are matched by position in the list, not by rarity.
                        for (int i = 0; i < loadEntry.Value.gachaPityDatas.Count; i++)
                        {
                            if (gachaDatabaseSo.baseItemList.ContainsKey(loadEntry.Value.id))
                            {
                                gachaData.gachaSo =
                                    (GachaSo)gachaDatabaseSo.baseItemList[loadEntry.Value.id];
                            }

                            gachaData.gachaPityDatas[i].pityAmount =
                                loadEntry.Value.gachaPityDatas[i].pityAmount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GachaAmount's underlying value is the pull count. Example: an amount with value 10 and a
        /// unit price of 160 charges 1600. The gacha must be registered, because GachaLogic reads
        /// its pity list.
        /// </summary>
        public void StartGacha(GachaSo gachaSo, GachaAmount gachaAmount)
        {
            var gachaData = GetGachaData(gachaSo);
            var currencyManager = CurrencyManager.I;
            curGachaAmount = gachaAmount;
            // Cleared so that rewardDatas holds only this batch's rewards.
            rewardDatas.Clear();

            int amountInt = (int)gachaAmount;
            var finalPrice = amountInt * gachaSo.price.amount;
            print($"Final gacha price {finalPrice}");

            // On a failed check nothing is pulled; CheckCanBuy has already shown the failure
            // popup.
            if (currencyManager.CanBuy(gachaSo.price.currencyType, finalPrice))
            {
                for (int i = 0; i < amountInt; i++)
                {
                    GachaLogic();
                }

                SaveManager.I.SaveAll();
                onStartGacha?.Invoke();
            }


            void GachaLogic()
            {
                var rarity = GetRandomRarity(gachaSo);

                //Overwrite Rarity with pity

                foreach (var pityData in gachaData.gachaPityDatas)
                {
                    // Counters are raised in list order; the first one to reach its threshold
                    // forces its rarity and resets to zero. Because of the break, later counters
                    // are not raised on that pull. Example: needed 10, count 9 becomes 10, so the
                    // rarity is forced and the count returns to 0.
                    pityData.pityAmount++;
                    if (pityData.pityAmount >= pityData.pityNeeded)
                    {
                        rarity = pityData.raritySo.rarityType;
                        pityData.pityAmount = 0;
                        break;
                    }
                }

                var rewSo = gachaSo.GetRewardSo(rarity);
                print("Gacha reward: "+rewSo.id);
                var rewData = new BaseItemData(rewSo);
                rewardDatas.Add(rewData);

                // No interface and no save here, so one save covers the whole batch.
                currencyManager.GetReward(rewData, false, false);
            }
        }

        public GachaData GetGachaData(GachaSo gachaSo)
        {
            if (!allGachaData.ContainsKey(gachaSo.id))
            {
                // Unknown ids give null rather than an error.
                return null;
            }

            return allGachaData[gachaSo.id];
        }

        public RarityType GetRandomRarity(GachaSo gachaSo)
        {
            return UtilityCode.GetRarityWeighted(gachaSo.dropTable);
        }
    }
}
