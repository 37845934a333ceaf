/*
 * Keeps every mission's progress in four dictionaries, daily, weekly, challenge and achievement,
 * each keyed by mission id. Awake builds one MissionData per mission and group from the database.
 * Start then copies saved progress onto those objects and restores the current challenges, so only
 * missions still in the database survive a load. Progress updates, chest claims and reward claims
 * all act on these shared objects. Challenges rotate through a set of at most three current ones
 * drawn at random, and SaveGame writes the dictionaries and chest lists under the keys declared
 * here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class MissionManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned on every Awake with no duplicate check, so the last MissionManager to wake is
        /// the one other code reaches.
        /// </summary>
        public static MissionManager I;

        public BaseDatabaseSo missionDatabaseSo;

        /// <summary>
        /// Each dictionary holds its own MissionData per mission, so a mission that appears in two
        /// groups has independent progress in each.
        /// </summary>
        public Dictionary<string, MissionData> allDailyMissionDataDict = new Dictionary<string, MissionData>();
        public Dictionary<string, MissionData> allWeeklyMissionDataDict = new Dictionary<string, MissionData>();
        public Dictionary<string, MissionData> allAchievementMissionDataDict = new Dictionary<string, MissionData>();
        public Dictionary<string, MissionData> allChallengeMissionDataDict = new Dictionary<string, MissionData>();

        /// <summary>
        /// Chest indices already claimed, which OnClaimMissionChest keeps unique. Loaded lists
        /// replace these only when the save key exists.
        /// </summary>
        public List<int> allClaimedDailyChest;
        public List<int> allClaimedWeeklyChest;

        /// <summary>
        /// Values here are the same instances held in allChallengeMissionDataDict, so a change made
        /// through either dictionary shows in both.
        /// </summary>
        public Dictionary<string, MissionData> curChallengeMissionDataDicts = new Dictionary<string, MissionData>();
        public Dictionary<string, MissionData> loadedChallengeMissionDataDicts = new Dictionary<string, MissionData>();

        public readonly string ALL_MISSION_DATA_DAILY = "ALL_MISSION_DATA_DAILY";
        public readonly string ALL_MISSION_DATA_WEEKLY = "ALL_MISSION_DATA_WEEKLY";
        public readonly string ALL_MISSION_DATA_CHALLENGE = "ALL_MISSION_DATA_CHALLENGE";
        public readonly string ALL_MISSION_DATA_ACHIEVEMENT = "ALL_MISSION_DATA_ACHIEVEMENT";
        public readonly string ALL_CLAIMED_DAILY_CHEST = "ALL_CLAIMED_DAILY_CHEST";
        public readonly string ALL_CLAIMED_WEEKLY_CHEST = "ALL_CLAIMED_WEEKLY_CHEST";
        public readonly string CUR_CHALLENGE_MISSION = "CUR_CHALLENGE_MISSION";

        /// <summary>
        /// Raised once for each group that contains the updated mission, passing that group's
        /// MissionData.
        /// </summary>
        public UnityEvent<MissionData> onUpdateMissionProgress;

        /// <summary>
        /// The dictionaries must be built here, before LoadGame runs in Start, because loading only
        /// fills entries that already exist.
        /// </summary>
        private void Awake()
        {
            I = this;

            EditorSetAllMissionData();
        }

        private void Start()
        {
            LoadGame();
        }

        public void LoadGame()
        {
            if (ES3.KeyExists(ALL_CLAIMED_DAILY_CHEST))
            {
                allClaimedDailyChest = ES3.Load<List<int>>(ALL_CLAIMED_DAILY_CHEST);
            }

            if (ES3.KeyExists(ALL_CLAIMED_WEEKLY_CHEST))
            {
                allClaimedWeeklyChest = ES3.Load<List<int>>(ALL_CLAIMED_WEEKLY_CHEST);
            }

            LoadMissionData(ALL_MISSION_DATA_ACHIEVEMENT, allAchievementMissionDataDict);
            LoadMissionData(ALL_MISSION_DATA_WEEKLY, allWeeklyMissionDataDict);
            LoadMissionData(ALL_MISSION_DATA_DAILY, allDailyMissionDataDict);
            LoadMissionData(ALL_MISSION_DATA_CHALLENGE, allChallengeMissionDataDict);

            // Saved current challenges are matched by key to the live challenge entries instead of
            // being used as loaded, so they share state with allChallengeMissionDataDict. Unknown
            // ids are skipped and at most three are taken. Add throws on a repeated id, so this
            // relies on curChallengeMissionDataDicts starting empty.
            if (ES3.KeyExists(CUR_CHALLENGE_MISSION))
            {
                foreach (var item in ES3.Load<Dictionary<string, MissionData>>(CUR_CHALLENGE_MISSION))
                {
                    if (allChallengeMissionDataDict.ContainsKey(item.Key))
                    {
                        MissionData data = allChallengeMissionDataDict[item.Key];
                        curChallengeMissionDataDicts.Add(data.id, data);

                        if (curChallengeMissionDataDicts.Count >= 3)
                            break;
                    }
                }
            }

            // Tops the set up to three when fewer were restored, for example on a first run with
            // nothing saved.
            Set3ChallengeMission();
        }

        /// <summary>
        /// Looks up each entry by the saved value's id, not by its dictionary key. Only progress,
        /// loop count and claim state are copied; everything else, including missionState, comes
        /// from the entry built from the database. Saved missions no longer in the database are
        /// dropped, and missions missing from the save keep their fresh values.
        /// </summary>
        void LoadMissionData(string saveKey, Dictionary<string, MissionData> missionDataDict)
        {
            if (ES3.KeyExists(saveKey))
            {
                var savedLoadedMissionDataDict = ES3.Load<Dictionary<string, MissionData>>(saveKey);
                foreach (var item in savedLoadedMissionDataDict)
                {
                    MissionData saveData = item.Value;

                    if (missionDataDict.ContainsKey(item.Value.id))
                    {
                        MissionData result = missionDataDict[item.Value.id];

                        result.curProgressValue = saveData.curProgressValue;
                        result.loopAmount = saveData.loopAmount;
                        result.rewardClaimState = saveData.rewardClaimState;
                    }
                }
            }
        }

        /// <summary>
        /// Saves whole MissionData objects, although loading reads back only three fields and, for
        /// current challenges, only the keys.
        /// </summary>
        public void SaveGame()
        {
            ES3.Save(ALL_CLAIMED_DAILY_CHEST, allClaimedDailyChest);
            ES3.Save(ALL_CLAIMED_WEEKLY_CHEST, allClaimedWeeklyChest);

            ES3.Save(ALL_MISSION_DATA_ACHIEVEMENT, allAchievementMissionDataDict);
            ES3.Save(ALL_MISSION_DATA_WEEKLY, allWeeklyMissionDataDict);
            ES3.Save(ALL_MISSION_DATA_DAILY, allDailyMissionDataDict);
            ES3.Save(ALL_MISSION_DATA_CHALLENGE, allChallengeMissionDataDict);
            ES3.Save(CUR_CHALLENGE_MISSION, curChallengeMissionDataDicts);
        }

        /// <summary>
        /// Fungsi untuk memperbarui semua data mission sesuai dengan missionSo dan value secara otomatis.
        /// </summary>
        /// <param name="missionSo">ScriptableObject mission yang akan diupdate.</param>
        /// <param name="value">Jumlah yang akan ditambahkan atau dikurangi pada progress mission.</param>
        public void UpdateAllMissionProgress(MissionSo missionSo, long value)
        {
            // Adds value, or subtracts it when the mission's minusValue is set, with no clamping
            // and no completion check. Example: progress 5, value 2 and minusValue set gives 3,
            // and repeated calls can take progress below zero.
            void UpdateMissionData(Dictionary<string, MissionData> missionDict)
            {
                if (missionDict.ContainsKey(missionSo.id))
                {
                    MissionData result = missionDict[missionSo.id];
                    if (missionSo.minusValue)
                        result.curProgressValue -= value;
                    else
                        result.curProgressValue += value;

                    onUpdateMissionProgress?.Invoke(result);
                }
            }

            // All four groups are tried, and a group that lacks this mission is skipped.
            UpdateMissionData(allDailyMissionDataDict);
            UpdateMissionData(allWeeklyMissionDataDict);
            UpdateMissionData(allChallengeMissionDataDict);
            UpdateMissionData(allAchievementMissionDataDict);
        }

        public void Set3ChallengeMission()
        {
            // Repeats single draws until three current challenges exist or none is left to draw.
            while (curChallengeMissionDataDicts.Count < 3)
            {
                if (SetChallengeMission1() == null)
                    break;
            }
        }

        public MissionData SetChallengeMission1()
        {
            Dictionary<string, MissionData> missionDict = GetMissionDataDict(MissionGroupType.CHALLENGE);
            MissionData inGameData;

            // Redraws at random until it finds a mission that is not already current and is still
            // available for its loop count. Returns null when no such mission exists.
            if (!missionDict.Values.Any(m => !curChallengeMissionDataDicts.ContainsKey(m.id) && m.IsQuestAvail()))
                return null;
            // The Any check above ensures at least one entry can pass this loop's exit test. How
            // many redraws it takes depends on what Random returns.
            do
            {
                var result = missionDict.Random();
                inGameData = result.Value;
            } while (curChallengeMissionDataDicts.ContainsKey(inGameData.id) || !inGameData.IsQuestAvail());

            // Add cannot collide here, because the loop rejected every id already present.
            curChallengeMissionDataDicts.Add(inGameData.id, inGameData);

            return inGameData;
        }

        /// <summary>
        /// Example: a current mission at loopAmount 0 moves to 1. Its replacement is drawn from all
        /// available challenges, and for this mission IsQuestAvail now checks loop 1.
        /// </summary>
        public MissionData CompleteChallengeMission(MissionSo missionSo)
        {
            if (curChallengeMissionDataDicts.ContainsKey(missionSo.id))
            {
                // Raises the loop count on the shared instance and starts its next loop from zero
                // progress and locked, then removes it before drawing. That lets the same mission be
                // drawn again if it is still available. Returns null when the mission is not current.
                curChallengeMissionDataDicts[missionSo.id].loopAmount++;
                curChallengeMissionDataDicts[missionSo.id].curProgressValue = 0;
                curChallengeMissionDataDicts[missionSo.id].rewardClaimState = RewardClaimState.LOCKED;
                curChallengeMissionDataDicts.Remove(missionSo.id);
                return SetChallengeMission1();
            }

            return null;
        }

        /// <summary>
        /// Every database item must be a MissionSo, or the cast fails. A mission that lists the
        /// same group twice gets a single entry, built from the first listing. A group type outside
        /// the four named ones goes to the daily dictionary through GetMissionDataDict's default.
        /// Calling this again only adds entries that are missing and leaves existing progress
        /// alone.
        /// </summary>
        public void EditorSetAllMissionData()
        {

            foreach (var item in missionDatabaseSo.baseItemList.Values)
            {
                MissionSo missionSo = (MissionSo)item;
                foreach (var item1 in missionSo.missionGroupTypeData)
                {
                    var missionGroup = GetMissionDataDict(item1.missionGroupType);
                    if (!missionGroup.ContainsKey(missionSo.id))
                    {
                        missionGroup.Add(missionSo.id, new MissionData(missionSo, item1.missionGroupType));
                    }
                }
            }
        }

        /// <summary>
        /// Any other group type falls back to the daily dictionary.
        /// </summary>
        public Dictionary<string, MissionData> GetMissionDataDict(MissionGroupType missionGroupType)
        {
            switch (missionGroupType)
            {
                case MissionGroupType.CHALLENGE:
                    return allChallengeMissionDataDict;
                case MissionGroupType.DAILY:
                    return allDailyMissionDataDict;
                case MissionGroupType.WEEKLY:
                    return allWeeklyMissionDataDict;
                case MissionGroupType.ACHIEVEMENT:
                    return allAchievementMissionDataDict;
                default:
                    return allDailyMissionDataDict;
            }
        }

        public bool CheckTaskProgression()
        {
            return false;
        }

        /// <summary>
        /// Only daily and weekly have their own lists. Challenge, achievement and any other type
        /// read and write the daily list.
        /// </summary>
        public List<int> GetChestClaimedList(MissionGroupType missionGroupType)
        {
            switch (missionGroupType)
            {
                case MissionGroupType.DAILY:
                    return allClaimedDailyChest;
                case MissionGroupType.WEEKLY:
                    return allClaimedWeeklyChest;
                default:
                    return allClaimedDailyChest;
            }
        }

        /// <summary>
        /// Claiming an index already in the list does nothing and skips the save. A new index is
        /// added, and then this class's own SaveGame runs, not SaveManager.SaveAll.
        /// </summary>
        public void OnClaimMissionChest(MissionGroupType missionGroupType, int chestIndex)
        {
            var claimedChests = GetChestClaimedList(missionGroupType);
            if (!claimedChests.Contains(chestIndex))
            {
                claimedChests.Add(chestIndex);
                SaveGame();
            }
        }

        public void OnClaimMissionReward(MissionData missionData)
        {
            // Grants the reward (or, with useMultipleReward, the rewards) for the current loop
            // count. It changes neither rewardClaimState nor loopAmount.
            if (missionData.missionGroupTypeData.useMultipleReward)
                CurrencyManager.I.GetReward(missionData.GetMultipleRewardValue(), true, true);
            else
                CurrencyManager.I.GetReward(missionData.GetRewardData(), true, true);
        }

        /// <summary>
        /// Returns null when the mission has no entry in that group.
        /// </summary>
        public MissionData GetMissionData(MissionSo missionSo, MissionGroupType missionGroupType)
        {
            var missionDataDict = GetMissionDataDict(missionGroupType);
            if (missionDataDict.ContainsKey(missionSo.id))
            {
                return missionDataDict[missionSo.id];
            }

            return null;
        }
    }
}
