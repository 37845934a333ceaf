/*
 * One chest in a mission reward chain. Init, called by the owning chain, marks the chest claimed
 * if the mission manager has its index saved for the chain's group; SetRewardClaimState then shows
 * the matching marker. A click claims a ready chest and otherwise toggles the reward preview. The
 * chest's index is its position in the chain's button array, so reordering that array changes
 * which saved claim applies.
 */
using UnityEngine;

namespace CyneTro
{
    public class UIMissionBigRewardChainButton : BaseButton
    {
        public RewardClaimState rewardClaimState;
        public GameObject notifRed;
        public GameObject claimedGo;
        public BaseItemUI rewardItemCardUI;
        public long valueReq;
        public BaseItemData rewardData;
        public UIMissionBigRewardChain uiMssionBigRewardChain;
        private int ChestIndex => System.Array.IndexOf(uiMssionBigRewardChain.UIMissionBigRewardChainButtons, this);

        protected override void Awake()
        {
            base.Awake();
            rewardItemCardUI.Init(rewardData);
        }

        public void Init(UIMissionBigRewardChain uiMssionBigRewardChain)
        {
            this.uiMssionBigRewardChain = uiMssionBigRewardChain;
            // A chest saved as claimed for this chain's group starts as claimed.
            if (MissionManager.I.GetChestClaimedList(uiMssionBigRewardChain.missionGroupType).Contains(ChestIndex))
                rewardClaimState = RewardClaimState.ALREADY_CLAIMED;
            SetRewardClaimState();
        }

        public void SetRewardClaimState()
        {
            notifRed.SetActive(false);
            claimedGo.SetActive(false);
            // A locked chest whose requirement is met becomes CLAIMABLE, and the method calls
            // itself once to show the red notice; with 300 points and a requirement of 250, the
            // chest shows the notice. Nothing here sets the state back to LOCKED, so a chest stays
            // claimable even if the amount later falls.
            switch (rewardClaimState)
            {
                case RewardClaimState.LOCKED:
                    if (uiMssionBigRewardChain.curVal.amount >= valueReq)
                    {
                        rewardClaimState = RewardClaimState.CLAIMABLE;
                        SetRewardClaimState();
                    }
                    break;
                case RewardClaimState.CLAIMABLE:
                    notifRed.SetActive(true);
                    break;
                case RewardClaimState.ALREADY_CLAIMED:
                    claimedGo.SetActive(true);
                    break;
            }
        }

        public override void OnClick()
        {
            base.OnClick();
            switch (rewardClaimState)
            {
                case RewardClaimState.LOCKED:
                    ToggleShowReward();
                    break;

                case RewardClaimState.CLAIMABLE:
                    OnClaimReward();
                    break;

                case RewardClaimState.ALREADY_CLAIMED:
                    ToggleShowReward();
                    break;
            }
        }

        /// <summary>
        /// Grants the reward, records this chest's index under the chain's group, then marks and
        /// redraws the chest as claimed.
        /// </summary>
        public void OnClaimReward()
        {
            CurrencyManager.I.GetReward(rewardItemCardUI.baseItemData, true, true);
            MissionManager.I.OnClaimMissionChest(uiMssionBigRewardChain.missionGroupType, ChestIndex);
            rewardClaimState = RewardClaimState.ALREADY_CLAIMED;
            SetRewardClaimState();
        }

        public void ToggleShowReward()
        {
            rewardItemCardUI.gameObject.SetActive(!rewardItemCardUI.gameObject.activeInHierarchy);
        }
    }
}
