/*
 * Shows one mission with its reward, description, progress and action button. Init fills the
 * reward area with either a list of rewards or a single reward card, writes the requirement into
 * the description and progress, and then picks which button or label to show from the mission's
 * claim state. Claiming marks the data claimed and tells the mission manager. For challenge
 * missions it then swaps in the next challenge before redrawing, or removes the card when none
 * remains.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static CyneTro.UtilityCode;

namespace CyneTro
{
    public class UIMissionCard : BaseItemUI
    {
        public BaseItemUI rewardUI;
        public TextMeshProUGUI missionDescText;
        public TextMeshProUGUI rewardAmountText;
        public TextMeshProUGUI missionProgressText;
        public Image rewardIcon;
        public GameObject doMissionBtn;
        public GameObject claimBtn;
        public GameObject labelClaimed;
        public GameObject dimmedClaimed;
        public Slider missionProgressSlider;

        public MissionGroupType missionGroupType;

        public UnityEvent onDoMission;
        public UnityEvent onClaimBtn;

        public UnityEvent<MissionSo> onDoMissionMissionSo;
        public UnityEvent<MissionSo> onClaimBtnMissionSo;
        private BaseCanvasItemList baseCanvasItemList;

        protected override void Awake()
        {
            base.Awake();
            baseCanvasItemList = GetComponent<BaseCanvasItemList>();
        }

        /// <summary>
        /// Redraws from the data already held in baseItemData, which is why OnClaimBtn can replace
        /// that data and then call this.
        /// </summary>
        public void Init()
        {
            Init((MissionData)baseItemData, missionGroupType);
        }

        public void Init(MissionData missionData, MissionGroupType missionGroupType)
        {
            base.Init(missionData);
            this.missionGroupType = missionGroupType;

            // Multi-reward missions list the rewards from the group data at index 0 in the
            // BaseCanvasItemList on this object; single-reward missions clear that list and show
            // one reward card instead.
            if (missionData.missionGroupTypeData.useMultipleReward)
            {
                if (rewardUI != null)
                {
                    // The single reward UI is hidden, so a later single-reward mission on this card
                    // (a replaced challenge) can show it again.
                    rewardUI.gameObject.SetActive(false);
                }

                baseCanvasItemList.Init(missionData.missionGroupTypeData.FinalMultipleRewardValue(0).OfType<BaseItemData>());
            }
            else
            {
                baseCanvasItemList.DestroyChild();
                rewardUI.gameObject.SetActive(true);
                BaseItemData temp = missionData.GetRewardData();
                rewardUI.Init(temp);
            }

            var reqValue = missionData.GetReqValue();

            // A local function, so it can reuse reqValue. All four objects are hidden first, then
            // one state is shown. A LOCKED mission with progress at or above the requirement is
            // promoted to CLAIMABLE on the data itself and the switch runs again, so 10/10 shows
            // the claim button while 7/10 shows the do-mission button.
            void CheckClaimable()
            {
                doMissionBtn.SetActive(false);
                claimBtn.SetActive(false);
                labelClaimed.SetActive(false);
                dimmedClaimed.SetActive(false);

                switch (missionData.rewardClaimState)
                {
                    case RewardClaimState.LOCKED:
                        if (missionData.curProgressValue >= reqValue)
                        {
                            missionData.rewardClaimState = RewardClaimState.CLAIMABLE;
                            CheckClaimable();
                        }
                        else
                        {
                            doMissionBtn.SetActive(true);
                        }

                        break;
                    case RewardClaimState.CLAIMABLE:
                        claimBtn.SetActive(true);
                        break;
                    case RewardClaimState.ALREADY_CLAIMED:
                        labelClaimed.SetActive(true);
                        dimmedClaimed.SetActive(true);
                        break;
                    default:
                        labelClaimed.SetActive(true);
                        dimmedClaimed.SetActive(true);
                        break;
                }
            }

            // The requirement is formatted with group separators, so 1500 becomes 1,500 in an
            // English culture, and it replaces every [X] in the description.
            string reqValueStr = reqValue.ToString("N0");
            string temp2 = missionData.baseItemSo.descText.StringText;
            temp2 = temp2.Replace("[X]", reqValueStr);
            missionDescText.text = temp2;
            
            missionProgressText.text = string.Format("{0}/{1}", missionData.curProgressValue, reqValueStr);

            missionProgressSlider.minValue = 0;
            missionProgressSlider.maxValue = reqValue;
            missionProgressSlider.value = missionData.curProgressValue;

            CheckClaimable();
        }

        public void OnClaimBtn()
        {
            onClaimBtn?.Invoke();
            onClaimBtnMissionSo?.Invoke((MissionSo)baseItemSo);

            var missionData = (MissionData)baseItemData;
            // The state is set before the manager is told and before the redraw, so Init shows the
            // claimed label rather than promoting the mission again.
            missionData.rewardClaimState = RewardClaimState.ALREADY_CLAIMED;
            MissionManager.I.OnClaimMissionReward(missionData);
            
            if (missionData.missionGroupType == MissionGroupType.CHALLENGE)
            {
                baseItemData = MissionManager.I.CompleteChallengeMission((MissionSo)missionData.baseItemSo);
                // With no challenge left to draw, the card is removed.
                if (baseItemData == null)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            
            Init();
        }

        public void OnDoMissionBtn()
        {
            onDoMission?.Invoke();
            onDoMissionMissionSo?.Invoke((MissionSo)baseItemSo);

            print("Open Sub Menu to do the mission task " + baseItemSo.nameText.StringText);
        }
    }
}
