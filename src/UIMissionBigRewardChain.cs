/*
 * Shows the progress of a mission-point currency toward a chain of reward chests. Init reads the
 * current amount into the icon, slider and text, then passes itself to every chest button so each
 * can compare its requirement against curVal. It runs on enable and again whenever the currency
 * manager reports a change to the same currency id. The listener is removed on disable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CyneTro
{
    public class UIMissionBigRewardChain : MonoBehaviour
    {
        public UIMissionBigRewardChainButton[] UIMissionBigRewardChainButtons;
        public Image missionPointIcon;
        public TextMeshProUGUI missionPointText;
        public Slider missionBigRewardProgressSlider;

        public CurrencySo curSo;
        public CurrencyAndValue curVal;
        public MissionGroupType missionGroupType;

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
            curVal = CurrencyManager.I.GetCurVal(curSo.id);
            missionPointIcon.sprite = curSo.icon;
            missionBigRewardProgressSlider.value = (float)curVal.amount;
            missionPointText.text = curVal.amount.ToString();

            foreach (var but in UIMissionBigRewardChainButtons)
            {
                but.Init(this);
            }
        }
    }
}
