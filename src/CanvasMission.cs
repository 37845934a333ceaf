/*
 * Lists the missions of one group (challenge, daily, weekly or achievement) and shows the widgets
 * that belong to that group. Clicking a group stores it and reruns Init. Init hides every group
 * widget, turns on the widgets of the selected group and spawns one UIMissionCard per mission
 * taken from MissionManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    public class CanvasMission : BaseCanvasItemList
    {
        public static CanvasMission I;
        public GameObject resetDailyText;
        public GameObject resetWeeklyText;
        public UIMissionBigRewardChain missionBigRewardChainDaily;
        public UIMissionBigRewardChain missionBigRewardChainWeekly;

        public UIMissionChallengeBigReward challengeBigRewardUI;
        public UIMissionChallengeBigReward achievementBigRewardUI;

        public MissionGroupType curMissionGroupType;
        protected override void Awake()
        {
            base.Awake();
            I = this;
        }
        public override void Init()
        {
            base.Init();
            // Every group widget is hidden first, so only the selected group's widgets end up
            // visible.
            resetDailyText.SetActive(false);
            resetWeeklyText.SetActive(false);
            missionBigRewardChainDaily.gameObject.SetActive(false);
            missionBigRewardChainWeekly.gameObject.SetActive(false);
            challengeBigRewardUI.gameObject.SetActive(false);
            achievementBigRewardUI.gameObject.SetActive(false);

            switch (curMissionGroupType)
            {
                case MissionGroupType.CHALLENGE:

                    // Challenge missions come from a MissionManager field; the other groups go
                    // through GetMissionDataDict.
                    GetMissionDict(MissionManager.I.curChallengeMissionDataDicts);
                    challengeBigRewardUI.gameObject.SetActive(true);
                    break;
                case MissionGroupType.DAILY:

                    GetMissionDict(MissionManager.I.GetMissionDataDict(curMissionGroupType));

                    resetDailyText.SetActive(true);
                    missionBigRewardChainDaily.gameObject.SetActive(true);

                    break;
                case MissionGroupType.WEEKLY:
                    GetMissionDict(MissionManager.I.GetMissionDataDict(curMissionGroupType));

                    resetWeeklyText.SetActive(true);
                    missionBigRewardChainWeekly.gameObject.SetActive(true);

                    break;

                case MissionGroupType.ACHIEVEMENT:

                    GetMissionDict(MissionManager.I.GetMissionDataDict(curMissionGroupType));
                    achievementBigRewardUI.gameObject.SetActive(true);

                    break;
            }

            void GetMissionDict(Dictionary<string, MissionData> missionDict)
            {
                foreach (var item in missionDict.Values)
                {
                    MissionData data = item;
                    // itemPrefab must be a UIMissionCard, or the cast throws InvalidCastException.
                    // Cards follow the dictionary's enumeration order, which Dictionary does not
                    // guarantee.
                    UIMissionCard missionCard = Instantiate((UIMissionCard)itemPrefab, itemParent);
                    missionCard.Init(data, curMissionGroupType);
                }
            }
        }

        public void OnMissionGroupClick(MissionGroupType missionGroupType)
        {
            // The group must be set before Init, which reads it to choose the missions and the
            // widgets.
            curMissionGroupType = missionGroupType;
            Init();
        }
        public void OnChallengeMissionClick()
        {
            OnMissionGroupClick(MissionGroupType.CHALLENGE);
        }
        public void OnDailyMissionClick()
        {
            OnMissionGroupClick(MissionGroupType.DAILY);
        }
        public void OnWeeklyMissionClick()
        {
            OnMissionGroupClick(MissionGroupType.WEEKLY);
        }

        public void OnAchievementMissionClick()
        {
            OnMissionGroupClick(MissionGroupType.ACHIEVEMENT);
        }
    }
}
