/*
 * Holds the game's global state as one instance that survives scene loads and is reached through
 * GameManager.I: Easy Save keys, player flags and counters, unlock lists, and UnityEvents that
 * other systems subscribe to. On Start it loads a handful of values from ES3 with defaults, then
 * hooks SaveGame onto SaveManager's onSave event so its own keys are written whenever that event
 * fires. Unlock helpers add ids to lists without duplicates and can trigger a full save.
 * OnResetDay relocks the online reward list before notifying listeners and saving. Each frame it
 * also handles cursor toggling, and it offers a timeScale pause toggle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class GameManager : MonoBehaviour
	{
        /// <summary>
        /// Set by the first instance to run Awake. Every later GameManager destroys its own
        /// GameObject, so this keeps pointing at the original across scene loads.
        /// </summary>
        public static GameManager I;
        /// <summary>
        /// Flipped only by PauseGame, which keeps it in step with Time.timeScale: it is true while
        /// timeScale is 0.
        /// </summary>
        public bool isPaused = false;
        public bool isOnTutorial = false;

        public long defaultDailyIncome = 0;
        public long defaultRefillEnergyPrice;
        public long defaultEnergyMaxCapacity = 0;
        public long defaultEnergyRechargeTimeNeeded;
        public long refillEnergyPriceIncreaseValue;
        public long minimumEnergyRechargeTimeNeeded;
        public int desktopGemRewardMultiplier;

        public BaseDatabaseSo baseRarityDatabaseSo;

        /// <summary>
        /// These strings are ES3 keys. Changing one makes data saved under the old value
        /// unreachable, because loading looks it up by the exact key. They are readonly instance
        /// fields, so other code reaches them through GameManager.I.
        /// </summary>
        public readonly string CLAIMED_PRE_REGIST = "CLAIMED_PRE_REGIST_1";
        public readonly string COLLECTION_GEM_TOP_UP = "COLLECTION_GEM_TOP_UP";
        public readonly string LIST_ONLINE_REWARD_CLAIM_STATE = "LIST_ONLINE_REWARD_CLAIM_STATE";
        public readonly string ALL_REDEEMED_CODE_DATA = "ALL_REDEEMED_CODE_DATA";
        public readonly string VIP_LEVEL = "VIP_LEVEL";
        public readonly string VIP_REWARD_CLAIM = "VIP_REWARD_CLAIM";
        public readonly string HAS_BOUGHT_REMOVED_AD = "HAS_BOUGHT_REMOVED_AD";
        public readonly string IS_VIP = "IS_VIP";
        public readonly string WATCH_FREE_GEM_AD_AMOUNT = "WATCH_FREE_GEM_AD_AMOUNT";
        public readonly string HAS_RATE_GAME = "HAS_RATE_GAME";
        public readonly string FIRST_TIME_PLAYING = "FIRST_TIME_PLAYING";

        public readonly string PLAYER_NAME = "PLAYER_NAME";
        public readonly string ACCOUNT_LV = "ACCOUNT_LV";
        public readonly string ACCOUNT_NAME = "ACCOUNT_NAME";
        public readonly string CUR_PLAYER_CHAR = "CUR_PLAYER_CHAR";
        public readonly string UNLOCKED_PLAYER_EQUIPMENT_DATA = "UNLOCKED_PLAYER_EQUIPMENT_DATA";
        public readonly string UNLOCKED_PLAYER_CHARACTER_DATA = "UNLOCKED_PLAYER_CHARACTER_DATA";
        public readonly string UNLOCKED_PLAYER_BODY_COLOR = "UNLOCKED_PLAYER_BODY_COLOR";
        public readonly string CUR_BODY_COLOR = "CUR_BODY_COLOR";

        public readonly string COMBINE_CARD_LV_DATAS = "COMBINE_CARD_LV_DATAS";

        public readonly string UNLOCKED_ARENA = "UNLOCKED_ARENA";
        public readonly string CUR_ARENA = "CUR_ARENA";

        public readonly string LEAGUE_DATA = "LEAGUE_DATA";
        public readonly string CUR_LEAGUE = "CUR_LEAGUE";
        public readonly string CUR_HIGEST_LEAGUE = "CUR_HIGEST_LEAGUE";

        public readonly string CUR_GACHA_BASIC_PITY_EPIC = "CUR_GACHA_BASIC_PITY_EPIC";
        public readonly string CUR_GACHA_PREMIUM_PITY_EPIC = "CUR_GACHA_PREMIUM_PITY_EPIC";
        public readonly string CUR_GACHA_PREMIUM_PITY_LEGEND = "CUR_GACHA_PREMIUM_PITY_LEGEND";

        public readonly string SEASON_PASS_COLLECTED_REWARD = "SEASON_PASS_COLLECTED_REWARD";
        public readonly string HAS_PURCHASED_PREMIUM_SEASON_PASS = "HAS_PURCHASED_PREMIUM_SEASON_PASS";
        public readonly string SEASON_PASS_DEADLINE_TIME = "SEASON_PASS_DEADLINE_TIME";
        public readonly string SEASON_PASS_CUR_FINAL_REWARD_ID = "SEASON_PASS_CUR_FINAL_REWARD_ID";
        public readonly string SEASON_PASS_ALL_APPEARED_FINAL_REWARD_ID = "SEASON_PASS_ALL_APPEARED_FINAL_REWARD_ID";

        public readonly string DAILY_LOGIN_7D_CLAIMED_AMOUNT = "DAILY_LOGIN_7D_CLAIMED_AMOUNT";
        public readonly string DAILY_LOGIN_28D_CLAIMED_AMOUNT = "DAILY_LOGIN_28D_CLAIMED_AMOUNT";
        public readonly string DAILY_LOGIN_28D_STREAK_CLAIMED_AMOUNT = "DAILY_LOGIN_28D_STREAK_CLAIMED_AMOUNT";
        public readonly string CLAIMABLE_DAILY_LOGIN_7D = "CLAIMABLE_DAILY_LOGIN_7D";
        public readonly string CLAIMABLE_DAILY_LOGIN_28D = "CLAIMABLE_DAILY_LOGIN_28D";
        public readonly string CLAIMABLE_DAILY_LOGIN_28D_STREAK = "CLAIMABLE_DAILY_LOGIN_28D_STREAK";
        public readonly string CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK = "CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK";
        public readonly string SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT = "SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT";

        public readonly string DAILY_KILL_TASK_DATA = "DAILY_KILL_TASK_DATA";
        public readonly string DAILY_DESTROY_VEHICLE_TASK_DATA = "DAILY_DESTROY_VEHICLE_TASK_DATA";
        public readonly string DAILY_WATCH_AD_TASK_DATA = "DAILY_WATCH_AD_TASK_DATA";
        public readonly string DAILY_NGOJOL_TASK_DATA = "DAILY_NGOJOL_TASK_DATA";
        public readonly string DAILY_BUY_ITEM_TASK_DATA = "DAILY_BUY_ITEM_TASK_DATA";
        public readonly string DAILY_FINISH_TASK_TASK_DATA = "DAILY_FINISH_TASK_TASK_DATA";
        public readonly string LIST_CLAIMABLE_TASK_DATA = "LIST_CLAIMABLE_TASK_DATA";
        public readonly string ACHIEVEMENT_TASK_DATA = "ACHIEVEMENT_TASK_DATA";
        public readonly string ACHIEVEMENT_TASK_COMPLETED = "ACHIEVEMENT_TASK_COMPLETED";
        public readonly string ACHIEVEMENT_BIG_REWARD_CLAIMED = "ACHIEVEMENT_BIG_REWARD_CLAIMED";
        public readonly string IS_ENABLING_RED_DOT_TASK = "IS_ENABLING_RED_DOT_TASK";

        /// <summary>
        /// Written under HAS_BOUGHT_REMOVED_AD by SaveGame.
        /// </summary>
        public bool hasBoughtRemoveAd = false;
        public bool hasClaimedPreRegist = false;
        public bool hasDonePreRegist = false;
        public bool isVip = false;
        public bool hasPurchasedPremiumPass = false;
        public bool hasShuffleSeasonPassFinalReward = false;
        public bool hasRateGame = false;
        /// <summary>
        /// LoadGame sets this from storage and defaults it to true when nothing was saved.
        /// </summary>
        public bool firstTimePlaying = false;

        public long curUpgradeSchoolTimeRemaining = 0;
        public long todayTeachingIncome = 0;



        public DateTime seasonPassDeadlineTime;

        public string accountName;
        /// <summary>
        /// LoadGame sets this from storage with a default of 1, so the 0 here only shows before
        /// Start runs.
        /// </summary>
        public int accountLv = 0;
        /// <summary>
        /// Each of these three counters is loaded in LoadGame from its own key and defaults to 0
        /// when that key is absent.
        /// </summary>
        public int curGachaBasicPityEpic = 0;
        public int curGachaPremiumPityEpic = 0;
        public int curGachaPremiumPityLegend = 0;

        public int curFinalRwdIndex10DStreak = 0;


        public int watchFreeGemAdAmount = 0;

        public List<string> vipRewardClaims;
        public List<string> unlockedSkins;
        public List<string> unlockedSkinsHair;
        public List<string> unlockedSkinsCostume;
        public List<string> combineMinigameDiscoveredItems;
        /// <summary>
        /// Filled through UnlockNewCombineItem, which adds each id at most once.
        /// </summary>
        public List<string> unlockedCombineMinigameItems;
        /// <summary>
        /// Written under COLLECTION_GEM_TOP_UP by SaveGame.
        /// </summary>
        public List<string> collectionTopUpGemPack;
        public List<string> combineMinigameNewStockObjDataId;
        public List<string> seasonPassClaimedRewardsId;
        public List<string> seasonPassAllAppearedFinalRewardId;

        public List<string> unlockedTutorialId;
        public string curSeasonPassFinalRewardId;

        public List<ItemShopData> curItemShopData;
        /// <summary>
        /// Added to through UnlockNewRedeemCode, which keeps its entries unique.
        /// </summary>
        public List<string> allRedeemedCodeData;
        /// <summary>
        /// OnResetDay overwrites every entry with LOCKED but keeps the list length.
        /// </summary>
        public List<RewardClaimState> listOnlineRewardClaimState;

        public bool isDemoBuild = false;

        /// <summary>
        /// HideInInspector keeps these out of the inspector, so listeners can only be attached from
        /// code. onFinishDailyQuest and onResetDay are raised by methods in this class.
        /// </summary>
        [HideInInspector] public UnityEvent onWatchRwdAds;
        [HideInInspector] public UnityEvent onGachaWeapon;
        [HideInInspector] public UnityEvent onResetDay;
        [HideInInspector] public UnityEvent onFinishSwitchScene;
        [HideInInspector] public UnityEvent onSleep;
        [HideInInspector] public UnityEvent onBuyVIP;
        [HideInInspector] public UnityEvent onFinishDailyQuest;

        void Awake()
        {
            if (I == null)
            {
                I = this;
                DontDestroyOnLoad(gameObject);
            }

            else
                Destroy(gameObject);
        }


        public void OnFinishQuestDaily()
        {
            onFinishDailyQuest?.Invoke();
        }

        /// <summary>
        /// Works in place by index because foreach does not allow assigning to its iteration
        /// variable. A null list makes the Count access throw.
        /// </summary>
        public void ResetListOnlineRewardClaimState()
        {
            for (int i = 0; i < listOnlineRewardClaimState.Count; i++)
            {
                listOnlineRewardClaimState[i] = RewardClaimState.LOCKED;
            }
        }
        /// <summary>
        /// The order matters. Online reward states are relocked before onResetDay fires, so
        /// listeners see the new day's state. SaveAll then runs after all listeners have finished.
        /// </summary>
        public void OnResetDay()
        {
            ResetListOnlineRewardClaimState();
            onResetDay?.Invoke();
            SaveManager.I.SaveAll();

        }

        /// <summary>
        /// Reads or writes storage on every access and defaults to false when the key is absent. It
        /// neither reads nor updates the hasClaimedPreRegist field.
        /// </summary>
        public bool HasClaimedPreRegist
        {
            get => ES3.Load(CLAIMED_PRE_REGIST, false);
            set => ES3.Save(CLAIMED_PRE_REGIST, value);
        }





        /// <summary>
        /// Runs whenever SaveManager.I.onSave fires, because Start registers it there. It writes
        /// only these two values.
        /// </summary>
        public void SaveGame()
        {
            ES3.Save(HAS_BOUGHT_REMOVED_AD, hasBoughtRemoveAd);
            ES3.Save(COLLECTION_GEM_TOP_UP, collectionTopUpGemPack);
        }

        public void LoadFromIap()
        {

        }

        /// <summary>
        /// Each ES3.Load given a second argument returns that argument when the key is missing. The
        /// account name instead checks KeyExists and falls back to a fixed name. The local function
        /// runs last and only logs.
        /// </summary>
        public void LoadGame()
        {
            void LoadOtherAfterLoadScene()
            {
                print("SUCCESS LOAD ALL GAME DATA FROM DATABASES SCENE");
            }

            var saveManager = SaveManager.I;
            hasRateGame = ES3.Load(HAS_RATE_GAME, false);
            accountLv = ES3.Load(ACCOUNT_LV, 1);
            print($"akun lv {accountLv}");
            if (ES3.KeyExists(ACCOUNT_NAME))
            {
                accountName = ES3.Load<string>(ACCOUNT_NAME);
            }
            else
            {
                accountName = "Ucok";
            }
            firstTimePlaying = ES3.Load(FIRST_TIME_PLAYING, true);

            curGachaBasicPityEpic = ES3.Load(CUR_GACHA_BASIC_PITY_EPIC, 0);
            curGachaPremiumPityEpic = ES3.Load(CUR_GACHA_PREMIUM_PITY_EPIC, 0);
            curGachaPremiumPityLegend = ES3.Load(CUR_GACHA_PREMIUM_PITY_LEGEND, 0);

            print("LOAD GAME DATA FROM DATABASES SCENE");

            LoadOtherAfterLoadScene();
        }

        /// <summary>
        /// Needs SaveManager.I to be assigned by this point, or the AddListener line throws.
        /// </summary>
        void Start()
        {
            LoadGame();
            LoadFromIap();
            SaveManager.I.onSave.AddListener(SaveGame);
        }

        /// <summary>
        /// Polled every frame because Input.GetKeyDown is true only in the frame the key goes down.
        /// </summary>
        void Update()
        {
            EnableCursor();
        }

        /// <summary>
        /// Saves everything through SaveManager when the application quits.
        /// </summary>
        void OnApplicationQuit()
        {
            SaveManager.I.SaveAll();
        }

        /// <summary>
        /// Fungsi untuk menambahkan Id atau objek baru ke dalam list.
        /// Jika ID atau objek sudah ada di dalam list, maka ID atau objek tidak akan ditambahkan.
        /// </summary>
        /// <param name="listToCheck">List yang akan dicek untuk keberadaan ID atau objek.</param>
        /// <param name="id">ID atau objek yang akan ditambahkan.</param>
        /// <returns>True jika ID atau objek berhasil ditambahkan, jika tidak false.</returns>
        private bool AddIdToList(List<string> listToCheck, string id, bool save = true)
        {
            // Contains is a linear scan, so each call costs time in proportion to the list size.
            // With save set to false the id is added only in memory, which lets callers batch
            // several unlocks and save once. Example: adding "a" to ["a"] returns false and saves
            // nothing.
            if (!listToCheck.Contains(id))
            {
                listToCheck.Add(id);
                if (save)
                    SaveManager.I.SaveAll();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ignores AddIdToList's result, so a code that is already present is simply kept once.
        /// </summary>
        public void UnlockNewRedeemCode(string baseSo, bool save = true)
        {
            AddIdToList(allRedeemedCodeData, baseSo, save);
        }

        public void UnlockNewCombineItem(string id, bool save = true)
        {
            AddIdToList(unlockedCombineMinigameItems, id, save);
        }



        /// <summary>
        /// Searches the rarity database values in order and returns the first match. If none
        /// matches it falls back to the first value, and if the collection is empty First throws
        /// InvalidOperationException. Every value must be a RaritySo, because the foreach casts
        /// each one.
        /// </summary>
        public RaritySo GetRaritySo(RarityType rarityType)
        {
            foreach (RaritySo item in baseRarityDatabaseSo.baseItemList.Values)
            {
                if (item.rarityType == rarityType)
                {
                    return item;
                }
            }

            return (RaritySo)baseRarityDatabaseSo.baseItemList.Values.First();
        }




        /// <summary>
        /// Integer division rounds down, and the result has a floor of 1. Examples: time 95 gives
        /// 3, and time 29 gives 0, which becomes 1. Zero or negative time also yields 1.
        /// </summary>
        public long GetGemPriceByTime(long time)
        {
            long price = time / 30;
            if (price <= 0)
                price = 1;

            return price;
        }




        /// <summary>
        /// Tab switches between a hidden cursor locked to the game view and a visible, free cursor.
        /// The current visibility decides which way it switches.
        /// </summary>
        public void EnableCursor()
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (Cursor.visible)
                {
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
                }
                else
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                }
            }
        }

        /// <summary>
        /// Toggles rather than only pausing: a second call sets timeScale back to 1, not to any
        /// earlier custom scale. At timeScale 0 scaled time stops but Update still runs, so
        /// EnableCursor keeps working while paused.
        /// </summary>
        public void PauseGame()
        {
            if (isPaused)
            {
                Time.timeScale = 1;
                isPaused = false;
            }
            else
            {
                Time.timeScale = 0;
                isPaused = true;
            }
        }
    }

}
