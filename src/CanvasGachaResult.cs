/*
 * Takes the player through gacha rewards one tap at a time, then shows them all together.
 * OnTapWholeScreen is a three-state machine: OPENING_REWARD reveals the reward at curRewardIndex,
 * OPENED_REWARD either prepares the next reward or switches to the final view, and
 * SHOW_FULL_REWARD raises onClose. The Init overloads pick the 1x, 10x or 100x layout by amount.
 * OnEnable resets only the visuals, so the caller must set the state and curRewardIndex.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CyneTro
{
    public class CanvasGachaResult : MonoBehaviour
    {
        public GachaResultState gachaResultState;
        public GachaAmount gachaAmount;
        public List<BaseItemData> allRewards;
        public GameObject tapScreenBtn;
        public TextMeshProUGUI tapScreenText;
        public GameObject canvasResult1by1;
        public GameObject canvasResultFinal;

        public GameObject parentItem100xGo;
        public Transform parentItem10x;
        public Transform parentItem100x;

        public BaseItemUI itemReward1x;
        public BaseItemUI itemReward;

        public int curRewardIndex;
        public UnityEngine.Events.UnityEvent onOpenedReward;
        public UnityEngine.Events.UnityEvent onOpeningReward;
        public UnityEngine.Events.UnityEvent onClose;

        void OnEnable()
        {
            UtilityCode.ReactivateGo(tapScreenBtn);
            canvasResult1by1.SetActive(true);
            canvasResultFinal.SetActive(false);
            tapScreenText.text = "Tap to Open";
        }

        public void OnTapWholeScreen()
        {
            switch (gachaResultState)
            {
                case GachaResultState.OPENING_REWARD:
                    onOpenedReward?.Invoke();
                    itemReward.gameObject.SetActive(true);
                    // allRewards must hold an entry at curRewardIndex, so an empty list fails
                    // here.
                    itemReward.Init(allRewards[curRewardIndex]);
                    gachaResultState = GachaResultState.OPENED_REWARD;
                    tapScreenText.text = "";

                    break;
                case GachaResultState.OPENED_REWARD:

                    // After the last reward (index Count-1, for example 9 of 10), the next tap
                    // opens the final view instead of advancing.
                    if (curRewardIndex >= allRewards.Count - 1)
                    {
                        UtilityCode.ReactivateGo(tapScreenBtn);
                        tapScreenText.text = "Tap to Close";
                        canvasResult1by1.SetActive(false);
                        canvasResultFinal.SetActive(true);
                        Init(gachaAmount, allRewards);
                        gachaResultState = GachaResultState.SHOW_FULL_REWARD;
                    }
                    else
                    {
                        onOpeningReward?.Invoke();
                        gachaResultState = GachaResultState.OPENING_REWARD;
                        // The next reward is prepared while hidden and shows only on the following
                        // tap, in OPENING_REWARD.
                        itemReward.gameObject.SetActive(false);
                        curRewardIndex++;
                        itemReward.Init(allRewards[curRewardIndex]);
                        UtilityCode.ReactivateGo(tapScreenBtn);
                    }

                    break;
                case GachaResultState.SHOW_FULL_REWARD:
                    onClose?.Invoke();
                    break;
            }
        }

        public void Init(GachaAmount gachaAmount, List<BaseItemData> allRewards)
        {
            this.allRewards = allRewards;
            Init(gachaAmount);
        }

        public void Init(GachaAmount gachaAmount, BaseItemData reward)
        {
            itemReward1x.Init(reward);
            Init(gachaAmount);
        }
        /// <summary>
        /// All three layouts are hidden first, so at most one is visible; an amount outside the
        /// three cases leaves all of them hidden.
        /// </summary>
        public void Init(GachaAmount gachaAmount)
        {
            this.gachaAmount = gachaAmount;
            itemReward1x.gameObject.SetActive(false);
            parentItem10x.gameObject.SetActive(false);
            parentItem100xGo.SetActive(false);
            switch (gachaAmount)
            {
                case GachaAmount.GACHA_1X:
                    itemReward1x.gameObject.SetActive(true);
                    break;
                case GachaAmount.GACHA_10X:
                    parentItem10x.gameObject.SetActive(true);
                    break;
                case GachaAmount.GACHA_100X:
                    parentItem100xGo.SetActive(true);
                    break;
            }
        }
    }
}
