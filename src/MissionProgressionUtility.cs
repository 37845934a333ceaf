/*
 * Reports a progress value to MissionManager for either the serialized missionSo or a mission
 * asset passed in by the caller.
 */
using UnityEngine;

namespace CyneTro
{
    public class MissionProgressionUtility : MonoBehaviour
    {
        public MissionSo missionSo;

        public void OnUpdateMissionProgress(long value)
        {
            MissionManager.I.UpdateAllMissionProgress(missionSo, value);
        }
        
        /// <summary>
        /// The parameter shadows the field, so the serialized missionSo is ignored here.
        /// </summary>
        public void OnUpdateMissionProgress(MissionSo missionSo, long value)
        {
            MissionManager.I.UpdateAllMissionProgress(missionSo, value);
        }
    }
}
