/*
 * Runs a free-gem offer in which each rewarded ad pays the gem amount of the current milestone and
 * moves to the next one, wrapping to the first after the last. The milestone index is saved under
 * WATCH_FREE_GEM_AD_AMOUNT. Start loads it, labels the milestone points with their gem amounts,
 * and draws the UI; UpdateUI draws the current reward text, the bar fill and the point colors.
 * curGemReward is set only by UpdateUI and read by GiveAdReward, so the UI must be updated for the
 * current index before an ad completes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using DG.Tweening;
using System;
using UnityEngine.Events;

namespace CyneTro
{
    public class CanvasFreeGemAd : MonoBehaviour
    {
        public readonly string WATCH_FREE_GEM_AD_AMOUNT = "WATCH_FREE_GEM_AD_AMOUNT";

        public int curMilestoneIndex = 0;
        public long curGemReward = 0;

        /// <summary>
        /// Indexed by curMilestoneIndex. barGemProgressionFillAmount is indexed by the same index,
        /// so it needs at least as many entries.
        /// </summary>
        public long[] gemRewardPerMilestone;


        public float[] barGemProgressionFillAmount;

        public Image barGemProgression;

        public Image[] milestonePointsGemProgression;
        /// <summary>
        /// Any point listed here keeps rewardSpecialColor whether or not it has been reached.
        /// </summary>
        public Image[] specialMilestonePoints;

        public Color32 hasNotReachedColor;
        public Color32 hasReachedColor;
        public Color32 rewardSpecialColor;

        public BaseItemSo gemItemSo;

        public TextMeshProUGUI curGemRewardText;


        public void Start()
        {   
            curMilestoneIndex = ES3.Load<int>(WATCH_FREE_GEM_AD_AMOUNT, 0);
            Init();
            UpdateUI();
        }

        private void Init()
        {
            int idx = 0;
            
            foreach(Image mlPt in milestonePointsGemProgression)
            {
                // Points beyond the reward array keep their existing label.
                if(idx < gemRewardPerMilestone.Length)
                    mlPt.GetComponentInChildren<TextMeshProUGUI>().text = CurrencyManager.I.GetPriceStr(CurrencyType.GEM, gemRewardPerMilestone[idx]);
                idx++;
            }
            
        }
        private void OnEnable()
        {
            UpdateUI();
        }
        public void OnWatchAd()
        {
            // Resets an index that is out of range, such as one loaded from an earlier save,
            // before the ad runs.
            if (curMilestoneIndex >= gemRewardPerMilestone.Length)
            {
                curMilestoneIndex = 0;
            }
            Ads.ShowRewardedAd(GiveAdReward);
        }

        private void GiveAdReward()
        {
            BaseItemData curBid = new BaseItemData(gemItemSo, (int)curGemReward);
            CurrencyManager.I.GetReward(curBid, true, true);

            curMilestoneIndex++;


            // For example, with 5 milestones, paying index 4 moves the index to 5, and this resets
            // it to 0.
            if (curMilestoneIndex >= gemRewardPerMilestone.Length)
            {
                curMilestoneIndex = 0;
            }

            ES3.Save<int>(WATCH_FREE_GEM_AD_AMOUNT, curMilestoneIndex);

            UpdateUI();
        }

        public void UpdateUI()
        {
            // Shows the last reward when the index is out of range; curGemReward is left unchanged
            // in that case.
            if(gemRewardPerMilestone.Length <= curMilestoneIndex)
            {
                curGemRewardText.text = string.Format("{0}", gemRewardPerMilestone[gemRewardPerMilestone.Length - 1]);
            }
            else
            {
                curGemReward = gemRewardPerMilestone[curMilestoneIndex];
                curGemRewardText.text = string.Format("{0}", gemRewardPerMilestone[curMilestoneIndex]);
            }

            if (gemRewardPerMilestone.Length <= curMilestoneIndex)
            {
                barGemProgression.fillAmount = barGemProgressionFillAmount[barGemProgressionFillAmount.Length - 1];
            }
            else
            {
                barGemProgression.fillAmount = barGemProgressionFillAmount[curMilestoneIndex];
            }

            // The first pass resets every point to the unreached or special color. The second pass
            // then marks points 0 to curMilestoneIndex-1 as reached; for index 2, points 0 and 1
            // are marked.
            foreach (Image mlstonePt in milestonePointsGemProgression)
            {
                if (specialMilestonePoints.Contains(mlstonePt))
                {
                    mlstonePt.color = rewardSpecialColor;
                }
                else
                {
                    mlstonePt.color = hasNotReachedColor;
                }
            }

            for (int i = 0; i < curMilestoneIndex; i++)
            {
                if (specialMilestonePoints.Contains(milestonePointsGemProgression[i]))
                {
                    milestonePointsGemProgression[i].color = rewardSpecialColor;
                }
                else
                {
                    milestonePointsGemProgression[i].color = hasReachedColor;
                }
            }
        }
        
        

    }
}
