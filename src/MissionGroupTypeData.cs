/*
 * Per-group settings for a mission: how the requirement grows per loop, an optional cap, whether
 * it keeps repeating, and its reward data. Callers pass the loop count as increment. The
 * requirement grows linearly and is clamped to maxReqValue, and a non-infinite mission drops out
 * once the clamped requirement reaches the cap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    [Serializable]
    public class MissionGroupTypeData
    {
        public MissionGroupType missionGroupType;
        [Tooltip("If infinite loop, keep looping this mission, if not, stop using this mission once the max req has reached the max value")]
        public bool isInfiniteLoop = true;
        public bool incrementReq; //each loop addition by incString
        public long baseReqValue; //max is the increment version
        public long incReqValue;
        public bool hasMaxReqValue;
        public long maxReqValue; //optional
        public IncrementRewardData rewardData = new IncrementRewardData();
        public bool useMultipleReward;
        public IncrementRewardData[] rewardDatas = new IncrementRewardData[0];

        public bool IsLoopingMission()
        {
            // Only DAILY and ACHIEVEMENT count as looping here.
            return missionGroupType == MissionGroupType.DAILY || missionGroupType == MissionGroupType.ACHIEVEMENT;
        }

        public long FinalReqValue(int increment = 0)
        {
            // Example: base 10, inc 5 and increment 3 give 25. With hasMaxReqValue and a max of
            // 20, the result is clamped to 20.
            long increasedReqValue = baseReqValue + incReqValue*increment;
            if (hasMaxReqValue && increasedReqValue >= maxReqValue)
            {
                increasedReqValue = maxReqValue;
            }
            return increasedReqValue;
        }

        //check if this group mission can still be shown, cuz of reaching max loop and is not an infinite mission
        public bool IsQuestAvailable(int increment = 0)
        {
            if (isInfiniteLoop)
            {
                return true;
            }
            else
            {
                // Without a cap, a non-infinite mission stays available at every increment.
                // Example: base 10, inc 5 and max 30 is available at increment 3 (25) and not at
                // increment 4 (30).
                if (hasMaxReqValue)
                {
                    if(FinalReqValue(increment) >= maxReqValue)
                    {
                        Debug.Log("This mission has reached its final req value, and since it's not infinite loop, so this mission has been completed, and can no longer appear in mission list");
                        return false;
                    }
                }
                return true;
            }
        }

        public BaseItemData FinalRewardValue(int increment = 0)
        {
            // Reward growth per increment is handled by IncrementRewardData.GetRewardData.
            return rewardData.GetRewardData(increment);
        }

        public List<BaseItemData> FinalMultipleRewardValue(int increment = 0)
        {
            var result = new List<BaseItemData>();
            // Produces one reward per entry in rewardDatas, in array order. An empty array gives
            // an empty list.
            foreach (var item in rewardDatas)
            {
                result.Add(item.GetRewardData(increment));
            }
            return result;
        }

        [Serializable]
        public class MissionRewardData
        {
            public BaseItemData rewardData;
            [Tooltip("Increase the reward value every loop, only for Achievement & Challenge type mission")]
            public long rewardAmountAddition;
            [Tooltip("Max value for the reward after loop increment, only for Achievement & Challenge type mission")]
            public long rewardAmountMaxVal;
        }
    }
}
