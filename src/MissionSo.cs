/*
 * Mission asset with its type, a minus-value flag, and settings for each mission group type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Mission So")]
    public class MissionSo : BaseItemSo
    {
        [Tooltip("use this if the value should incresae when the real value is minus. ex. You spend 5 gems, means u -5 gems, but the mission progress is +5")]
        public bool minusValue = false;
        public MissionType missionType;
        public List<MissionGroupTypeData> missionGroupTypeData;

        //used in AchievementManager to find the correct missionGroupTypeData based on input as key
        public MissionGroupTypeData GetMissionGroupTypeData(MissionGroupType missionGroupType)
        {
            // Returns the first entry for the group type, or null when none has it. A null list
            // throws ArgumentNullException.
            return missionGroupTypeData.FirstOrDefault(item => item.missionGroupType == missionGroupType);
        }
    }
}
