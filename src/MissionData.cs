/*
 * Carries the saved progress of one mission within one group: current progress, how many times it
 * has looped, and its claim state. The requirement and reward lookups all pass loopAmount to
 * missionGroupTypeData, so their results follow the loop count.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace CyneTro
{
    [Serializable]
    public class MissionData : BaseItemData
    {
        public long curProgressValue;
        public int loopAmount;
        public MissionGroupType missionGroupType;
        public MissionState missionState;
        public RewardClaimState rewardClaimState;
        public MissionGroupTypeData missionGroupTypeData = new MissionGroupTypeData();

        public bool IsQuestAvail()
        {
            return missionGroupTypeData.IsQuestAvailable(loopAmount);
        }

        public long GetReqValue()
        {
            return missionGroupTypeData.FinalReqValue(loopAmount);
        }

        public BaseItemData GetRewardData()
        {
            return missionGroupTypeData.FinalRewardValue(loopAmount);
        }

        public BaseItemData[] GetMultipleRewardValue()
        {
            return missionGroupTypeData.FinalMultipleRewardValue(loopAmount).ToArray();
        }

        /// <summary>
        /// Leaves baseItemSo and id unset, and only the field initializer gives
        /// missionGroupTypeData a value. MissionManager copies just three fields out of loaded
        /// instances, so these unset links are not read there.
        /// </summary>
        public MissionData()
        {
            
        }

        /// <summary>
        /// Needs baseItemSo to be a MissionSo, otherwise the cast fails.
        /// </summary>
        public MissionGroupTypeData GetMissionGroupTypeData()
        {
            return ((MissionSo)baseItemSo).GetMissionGroupTypeData(missionGroupType);
        }

        public MissionData(MissionSo missionSo, MissionGroupType missionGroupType)
        {
            baseItemSo = missionSo;
            id = missionSo.id;
            this.missionGroupType = missionGroupType;
            missionGroupTypeData = missionSo.GetMissionGroupTypeData(missionGroupType);
        }
    }
}
