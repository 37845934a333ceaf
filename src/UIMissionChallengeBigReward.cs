/*
 * Tracks a mission-point currency against one fixed requirement and offers a bundle of rewards
 * once it is reached. Init refreshes the text, slider and claim marker on enable and whenever the
 * currency manager reports the same currency. Claiming resets that currency to zero, grants every
 * reward in allRewards, and redraws.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static CyneTro.UtilityCode;

namespace CyneTro
{
    public class UIMissionChallengeBigReward : MonoBehaviour
    {
        public StringTextLoc descTextLoc;
        public TextMeshProUGUI descText;
        public Image missionPointIcon;
        public TextMeshProUGUI missionPointText;
        public TextMeshProUGUI progressText;
        public Slider missionBigRewardProgressSlider;

        public CurrencySo curSo;
        public CurrencyAndValue curVal;
        public long reqVal;

        public GameObject claimableGo;
        public BaseItemUI[] allRewards;

        private void OnEnable()
        {
            Init();
            CurrencyManager.I.onCurValChanges.AddListener(OnCurValChanges);
        }

        private void OnDisable()
        {
            CurrencyManager.I.onCurValChanges.RemoveListener(OnCurValChanges);
        }

        public void OnCurValChanges(CurrencyAndValue curVal)
        {
            if (curVal.id == this.curVal.id)
            {
                Init();
            }
        }

        public void Init()
        {
            // Replaces the [X] in the text already on screen, so only the first call finds it;
            // later calls leave the text unchanged.
            descText.text = descText.text.Replace("[X]", reqVal.ToString("N0"));

            curVal = CurrencyManager.I.GetCurVal(curSo.id);
            missionPointIcon.sprite = curSo.icon;
            missionBigRewardProgressSlider.maxValue = reqVal;
            missionBigRewardProgressSlider.value = (float)curVal.amount;
            progressText.text = string.Format("{0}/{1}", curVal.amount, reqVal);
            missionPointText.text = curVal.amount.ToString();

            // With 40 points and a requirement of 50 the claim marker stays hidden; at 50 it
            // appears.
            claimableGo.SetActive(curVal.amount >= reqVal);
        }

        public void OnClaimBtn()
        {
            CurrencyManager.I.SetCurrencyValue(curVal.currencySo, 0L);
            CurrencyManager.I.GetReward(GetAllBaseItemData(allRewards), true, true);
            Init();
        }
    }
}
