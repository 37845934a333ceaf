/*
 * Holds the player's currency balances in memory, keyed by currency id, and defines the item and
 * reward data types used with them. Awake fills the balances with each currency's default value.
 * Start then overwrites the matching amounts from ES3 storage and hooks SaveGame onto
 * SaveManager's save event. Purchases go from CanBuy to CheckCanBuy, which compares the balance
 * with the price and shows a popup on failure; only a passing check deducts the price. Rewards go
 * through GetRewardLogic, which raises onGetRewardData for every item but changes balances only
 * for currency items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace CyneTro
{
    [Serializable]
    public class BaseItemDatas
    {
        public BaseItemData[] baseItemDatas;
    }

    [Serializable]
    public class BaseItemData
    {
        public BaseItemSo baseItemSo;
        public string id = "";
        /// <summary>
        /// The amount defaults to 1, so the one-argument constructor yields a single unit.
        /// </summary>
        public long amount = 1;

        /// <summary>
        /// Used for unity event
        /// </summary>
        public BaseItemData()
        {
        }

        public BaseItemData(BaseItemSo baseItemSo)
        {
            this.baseItemSo = baseItemSo;
            id = baseItemSo.id;
        }

        public BaseItemData(BaseItemSo baseItemSo, long amount = 1)
        {
            this.baseItemSo = baseItemSo;
            id = baseItemSo.id;
            this.amount = amount;
        }
    }

    [Serializable]
    public class IncrementRewardData
    {
        public BaseItemData rewardData;

        [Tooltip("Increase the reward value every loop")]
        public long incRewardVal;

        public bool hasMaxValue = true;

        [Tooltip("Max value for the reward after loop increment")]
        public long maxRewardVal = 50000;

        /// <summary>
        /// Adds the per-loop increase times the multiplier to the base amount and caps the result
        /// when hasMaxValue is set. Example: base 100, increase 50, multiplier 3 gives 250; with a
        /// cap of 200 the result is 200. There is no lower limit.
        /// </summary>
        public BaseItemData GetRewardData(int incrementMultiplier)
        {
            var rewAmount = rewardData.amount;
            rewAmount += incRewardVal * incrementMultiplier;

            if (hasMaxValue && rewAmount >= maxRewardVal)
            {
                rewAmount = maxRewardVal;
            }

            return new BaseItemData(rewardData.baseItemSo, rewAmount);
        }
    }

    /// <summary>
    /// Used for play mode currency value
    /// </summary>
    [Serializable]
    public class CurrencyAndValue : BaseItemData
    {
        public CurrencyType currencyType;
        public CurrencySo currencySo;

        public CurrencyAndValue(CurrencySo currencySo, long value)
        {
            baseItemSo = currencySo;
            this.currencySo = currencySo;
            id = currencySo.id;
            currencyType = currencySo.currencyType;
            amount = value;
        }

        /// <summary>
        /// Looks the asset up through CurrencyManager.I, so the manager must have run Awake before
        /// this constructor is used.
        /// </summary>
        public CurrencyAndValue(CurrencyType currencyType, long value) : this(CurrencyManager.I.GetCurrencySo(currencyType), value)
        {
        }

        /// <summary>
        /// Used for Deserialization
        /// </summary>
        public CurrencyAndValue()
        {
        }
    }

    public class CurrencyManager : MonoBehaviour
    {
        public static CurrencyManager I;

        public BaseDatabaseSo currencyDatabaseSo;

        /// <summary>
        /// Param : CurrencyAndValue which change
        /// </summary>
        public UnityEvent<CurrencyAndValue> onCurValChanges;

        /// <summary>
        /// Param : Currency Value amount
        /// </summary>
        public UnityEvent<long> onIncreaseMoney;

        /// <summary>
        /// Param : Currency Value amount
        /// </summary>
        public UnityEvent<long> onIncreaseGem;

        /// <summary>
        /// Param : Currency Spend value
        /// </summary>
        public UnityEvent<long> onSpendMoney;

        /// <summary>
        /// Param : Currency Spend value
        /// </summary>
        public UnityEvent<long> onSpendGem;

        public UnityEvent<BaseItemData> onGetRewardData;

        public UnityEvent onOpenGemShop;

        public Color sufficientValColor = Color.green;
        public Color inSufficientValColor = Color.red;
        /// <summary>
        /// Filled in Awake from the currency database; the save data changes only the amounts of
        /// entries that already exist.
        /// </summary>
        public Dictionary<string, CurrencyAndValue> allCurVals = new();
        public readonly string CURRENCY_VALUE = "CURRENCY_VALUE";

        private void Awake()
        {
            I = this;
            EditorSetCurVal();
        }

        private void Start()
        {
            // Runs in Start so the defaults from Awake are already in place when saved amounts are
            // applied.
            LoadGame();
            SaveManager.I.onSave.AddListener(SaveGame);
        }

        public void LoadGame()
        {
            if (ES3.KeyExists(CURRENCY_VALUE))
            {
                var allCurs = ES3.Load<List<CurrencyAndValue>>(CURRENCY_VALUE);
                foreach (var cur in allCurs)
                {
                    // An id that has no entry falls back to the first entry, as GetCurVal does.
                    var curVal = GetCurVal(cur.id);
                    var curSo = (CurrencySo)currencyDatabaseSo.baseItemList[cur.id];

                    curVal.currencySo = curSo;
                    curVal.baseItemSo = curSo;
                    curVal.amount = cur.amount;
                }
            }
        }

        public void SaveGame()
        {
            // Saves the balances as a list, which LoadGame reads back under the same key.
            ES3.Save(CURRENCY_VALUE, allCurVals.Values.ToList());
        }

        /// <summary>
        /// Matches by currency type. An unknown type returns the first entry in dictionary order,
        /// and an empty dictionary makes First throw.
        /// </summary>
        public CurrencyAndValue GetCurVal(CurrencyType currencyType)
        {
            foreach (var curVal in allCurVals.Values)
            {
                if (curVal.currencyType == currencyType)
                {
                    return curVal;
                }
            }

            return allCurVals.First().Value;
        }

        public CurrencyAndValue GetCurVal(string id)
        {
            if (allCurVals.ContainsKey(id))
            {
                return allCurVals[id];
            }

            return allCurVals.First().Value;
        }

        public string GetPriceStr(CurrencyAndValue curVal)
        {
            // N0 prints whole numbers with group separators, e.g. 1234567 becomes 1,234,567 in an
            // English culture, followed by the currency's sprite code.
            return $"{curVal.amount:N0} {curVal.currencySo.currencySpriteCode}";
        }

        public string GetPriceStr(CurrencyType curType, long value)
        {
            return $"{value:N0} {GetCurrencySo(curType).currencySpriteCode}";
        }

        public string GetPriceStr2(CurrencyAndValue curVal)
        {
            return $"{curVal.currencySo.currencySpriteCode} x{curVal.amount:N0}";
        }

        public string GetPriceStr2(CurrencyType curType, long value)
        {
            return $"{GetCurrencySo(curType).currencySpriteCode} x{value:N0}";
        }

        public string GetCurrencySprite(CurrencyType curType)
        {
            // A null sprite code becomes an empty string.
            return GetCurrencySo(curType).currencySpriteCode ?? "";
        }

        public string GetPriceAndCurHave(CurrencyAndValue curVal)
        {
            return GetPriceAndCurHave(GetCurValAmount(curVal.currencySo), curVal.amount);
        }

        public string GetPriceAndCurHave(CurrencyType curType, long val)
        {
            return GetPriceAndCurHave(new CurrencyAndValue(curType, val));
        }

        /// <summary>
        /// Builds rich text with the held amount coloured and the required amount after a slash.
        /// Example: holding 30 of 50 gives a red 30 followed by /50.
        /// </summary>
        public string GetPriceAndCurHave(long valHave, long valReq)
        {
            var color = sufficientValColor;
            if (valHave >= valReq)
            {
                color = sufficientValColor;
            }
            else
            {
                color = inSufficientValColor;
            }

            var colorStr = UtilityCode.GetRichTextColorCode(color);
            return $"<color={colorStr}>{valHave}</color>/{valReq}";
        }

        public void EditorSetCurVal()
        {
            // Clearing first makes the call repeatable; every currency in the database starts
            // again at its default value.
            allCurVals.Clear();

            var allCurSo = currencyDatabaseSo.baseItemList;
            foreach (CurrencySo curSo in allCurSo.Values)
            {
                allCurVals.Add(curSo.id, new CurrencyAndValue(curSo, curSo.defaultValue));
            }
        }

        /// <summary>
        /// Gunakan value + / - untuk Increase/Decrease
        /// </summary>
        /// <param name="currencyType"></param>
        /// <param name="value"></param>
        public void IncreaseCurrency(CurrencyType currencyType, long value)
        {
            // Spend events get the negative value unchanged, e.g. -100 for a spend of 100; the
            // balance itself has no lower limit here.
            if (value < 0)
            {
                if (currencyType == CurrencyType.MONEY)
                {
                    onSpendMoney?.Invoke(value);
                }

                if (currencyType == CurrencyType.GEM)
                {
                    onSpendGem?.Invoke(value);
                }
            }

            var curVal = GetCurVal(currencyType);
            curVal.amount += value;
            onCurValChanges?.Invoke(curVal);
        }

        /// <summary>
        /// Goes through the CurrencyType overload, so a spend through CanBuy also fires onSpendMoney
        /// or onSpendGem.
        /// </summary>
        public void IncreaseCurrency(CurrencySo curSo, long value)
        {
            IncreaseCurrency(curSo.currencyType, value);
        }

        /// <summary>
        /// Sets the amount directly, so no spend event fires, only onCurValChanges.
        /// </summary>
        public void SetCurrencyValue(CurrencyType currencyType, long value)
        {
            var curVal = GetCurVal(currencyType);
            curVal.amount = value;
            onCurValChanges?.Invoke(curVal);
        }

        public void SetCurrencyValue(CurrencySo curSo, long value)
        {
            var curVal = GetCurVal(curSo.id);
            curVal.amount = value;
            onCurValChanges?.Invoke(curVal);
        }

        public long GetCurValAmount(CurrencySo curSo)
        {
            return GetCurVal(curSo.id).amount;
        }

        public long GetCurValAmount(CurrencyType currencyType)
        {
            return GetCurVal(currencyType).amount;
        }

        public CurrencySo GetCurrencySo(CurrencyType currencyType)
        {
            // Comes from the stored entry, so an unknown type yields the asset of the first entry.
            return (CurrencySo)GetCurVal(currencyType).baseItemSo;
        }

        /// <summary>
        /// Do the reward and invoke on get reward
        /// </summary>
        public void GetRewardLogic(BaseItemData rewardData)
        {
            // The event fires for every reward, so listeners can handle item types this method
            // does not apply.
            onGetRewardData?.Invoke(rewardData);

            // An exact type check: only items whose asset is exactly CurrencySo change a balance
            // here, and subclasses do not match.
            if (rewardData.baseItemSo.GetType() == typeof(CurrencySo))
            {
                var curSo = (CurrencySo)rewardData.baseItemSo;
                if (curSo.currencyType == CurrencyType.MONEY_BAG)
                {
                    // Money bags go to GameplayManager instead of a balance.
                    GameplayManager.I.OnIncreaseMoneyBag(rewardData.amount);
                }
                else
                {
                    print("Lu dapet currency reward");
                    IncreaseCurrency(curSo, rewardData.amount);
                }
            }
        }

        /// <summary>
        /// Do the reward and invoke on get reward
        /// </summary>
        public void GetRewardLogic(BaseItemData[] rewardData)
        {
            foreach (var rew in rewardData)
            {
                GetRewardLogic(rew);
            }
        }

        /// <summary>
        /// Do the reward, invoke on get reward, and show UI
        /// </summary>
        public void GetReward(BaseItemData[] rewardData, bool showItemRewardUI = true, bool save = true)
        {
            // Every reward is applied before the interface opens once with the whole array and a
            // single save runs.
            foreach (var data in rewardData)
            {
                GetRewardLogic(data);
            }

            if (showItemRewardUI)
            {
                UIManager.I.ShowItemRewardUI(rewardData);
            }

            if (save)
            {
                SaveManager.I.SaveAll();
            }
        }

        /// <summary>
        /// Do the reward, invoke on get reward, and show UI
        /// </summary>
        public void GetReward(BaseItemData rewardData, bool showItemRewardUI = true, bool save = true)
        {
            GetRewardLogic(rewardData);

            if (showItemRewardUI)
            {
                UIManager.I.ShowItemRewardUI(rewardData);
            }

            if (save)
            {
                SaveManager.I.SaveAll();
            }
        }

        /// <summary>
        /// Checks each price in list order and stops at the first shortfall. The CanBuy call there
        /// only shows the failure feedback, because a short balance never passes the check. On
        /// success nothing is deducted, and an empty list returns true.
        /// </summary>
        public bool CanBuyMultipleCurrency(List<CurrencyAndValue> curAndValue)
        {
            foreach (var data in curAndValue)
            {
                var curType = data.currencyType;
                var priceVal = data.amount;
                var playerVal = GetCurValAmount(curType);

                print($"Price {GetCurrencySo(curType).nameText.StringText}: {priceVal}");
                print($"You have {GetCurrencySo(curType).nameText.StringText}: {playerVal}");

                if (playerVal < priceVal)
                {
                    CanBuy(data.currencySo, priceVal);
                    return false;
                }
            }

            return true;
        }

        public bool CheckCanBuy(CurrencySo curSo, long price)
        {
            var audioManager = AudioManager.I;
            var canBuy = false;
            var valHave = GetCurValAmount(curSo);
            // A price of zero or below always passes.
            if (valHave >= price)
            {
                canBuy = true;
            }

            if (canBuy)
            {
                return true;
            }
            else
            {
                audioManager.PlaySound(audioManager.failSfx);
                var message = "<color=red>Not Enough " + curSo.nameText.StringText + "!</color>";
                // The gem-converter case is tested first, so a convertible currency never reaches
                // the gem or energy branches. Example: price 500 while holding 320 opens the
                // converter for the missing 180.
                if (curSo.canBeConvertFromGem)
                {
                    OpenGemConverter(curSo.currencyType, price - valHave, message);
                }
                else if (curSo.currencyType == CurrencyType.GEM)
                {
                    message += "\nMau dapet Gem?";
                    UIManager.I.PopupMessage(message, OnOpenGemShop);
                    UIManager.I.SetButtonPopupMessage("MAU!!");
                }
                else if (curSo.currencyType == CurrencyType.ENERGY)
                {
                    UIManager.I.PopupMessage(message, OnOpenEnergyShop);
                }
                else
                {
                    UIManager.I.PopupMessage(message);
                }

                return false;
            }
        }

        /// <summary>
        /// Check buy and reduce currency value by default.
        /// </summary>
        public bool CanBuy(CurrencyAndValue curVal, bool reduceAmount = true)
        {
            return CanBuy(curVal.currencySo, curVal.amount, reduceAmount);
        }

        /// <summary>
        /// Check buy and reduce currency value by default.
        /// </summary>
        public bool CanBuy(CurrencyType curType, long price, bool reduceAmount = true)
        {
            return CanBuy(GetCurrencySo(curType), price, reduceAmount);
        }

        /// <summary>
        /// Check buy and reduce currency value by default.
        /// </summary>
        public bool CanBuy(CurrencySo curSo, long price, bool reduceAmount = true)
        {
            var audioManager = AudioManager.I;

            if (CheckCanBuy(curSo, price))
            {
                // With reduceAmount false only the check runs, but the purchase sound still plays.
                if (reduceAmount)
                {
                    // Deducts through IncreaseCurrency with a negative value, so spend events and
                    // onCurValChanges fire.
                    IncreaseCurrency(curSo, -price);
                }

                audioManager.PlaySound(audioManager.purchaseSfx);
                return true;
            }

            return false;
        }

        public void OpenPremiumShop(PremiumContentType contentType = PremiumContentType.PREMIUM)
        {
        }

        public void OnOpenGemShop()
        {
            onOpenGemShop?.Invoke();
        }

        public void OnOpenEnergyShop()
        {
            EnergyManager.I.OpenCanvasRechargeEnergy();
        }

        public void OpenGemConverter(CurrencyType currencyType, long valueNeeded, string message = "")
        {
            // The converter is activated before Initialize runs.
            UIManager.I.gemConverterUI.gameObject.SetActive(true);
            UIManager.I.gemConverterUI.Initialize(GetCurrencySo(currencyType), valueNeeded, message);
        }
    }
}
