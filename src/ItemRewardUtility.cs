/*
 * Grants the configured rewardDatas through CurrencyManager, then raises onClaimReward so scene
 * listeners can respond.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class ItemRewardUtility : MonoBehaviour
    {
        public BaseItemData[] rewardDatas;
        public UnityEvent onClaimReward;
        public void OnClaimReward()
        {
            CurrencyManager.I.GetReward(rewardDatas, true, true);
            onClaimReward?.Invoke();
        }
    }
}
