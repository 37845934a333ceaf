/*
 * Shows one gacha banner. Init fills in the title, the banner image, the pull buttons that the
 * GachaSo allows and a pity summary from the GachaManager data for that banner. Pulls and the
 * skip-animation toggle go straight to GachaManager with the gachaSo that Init stored, so Init
 * must run before StartGacha or the reward detail. While enabled, the canvas relays the manager's
 * start event through its own onStartGacha.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class CanvasGacha : MonoBehaviour
    {
        public static CanvasGacha I;

        public GameObject gachaContentGo;
        public GameObject gachaCutsceneAnimGo;
        public CanvasGachaRewardDetail canvasGachaRewardDetail;

        public GachaSo gachaSo;
        public GachaData gachaData;

        public GachaButton[] allGachaBtns;

        public TextMeshProUGUI gachaTitleText;
        public TextMeshProUGUI pityText;
        public Image gachaBannerImage;

        public GachaAmount curGachaAmount;

        public List<BaseItemData> rewardDatas;
        public Toggle skipAnimToggle;

        private void Awake()
        {
            I = this;
        }
        private void OnEnable()
        {
            // Subscribed only while enabled and removed in OnDisable, so a hidden canvas does not
            // relay the event.
            GachaManager.I.onStartGacha.AddListener(OnStartGacha);
            skipAnimToggle.isOn = GachaManager.I.IsSkipGachaAnim;
        }

        public UnityEngine.Events.UnityEvent onStartGacha;
        public void OnStartGacha()
        {
            onStartGacha?.Invoke();
        }

        private void OnDisable()
        {
            GachaManager.I.onStartGacha.RemoveListener(OnStartGacha);
            AudioManager.I.PauseMusic(false);
        }

        public void SetSkipAnimation(bool skip)
        {
            GachaManager.I.IsSkipGachaAnim = skip;
        }

        public GachaButton GetGachaButton(GachaAmount gachaAmount)
        {
            foreach (GachaButton item in allGachaBtns)
            {
                if (item.gachaAmount == gachaAmount)
                {
                    return item;
                }
            }

            // Null when no button has this amount; Init then throws, so every amount listed in the
            // GachaSo needs a button.
            return null;
        }
        public void Init(GachaSo gachaSo)
        {
            // Switching the content off and on again runs OnDisable and then OnEnable on it and
            // its children.
            gachaContentGo.SetActive(false);
            gachaContentGo.SetActive(true);
            this.gachaSo = gachaSo;
            gachaData = GachaManager.I.GetGachaData(gachaSo);

            gachaTitleText.text = gachaSo.nameText.StringText;
            gachaBannerImage.sprite = gachaSo.icon;

            foreach (GachaButton item in allGachaBtns)
            {
                item.gameObject.SetActive(false);
            }

            foreach (GachaAmount item in gachaSo.allGachaAmounts)
            {
                GetGachaButton(item).gameObject.SetActive(true);
            }

            string text = "";
            pityText.text = "";
            int i = 0;
            foreach (GachaPityData pityData in gachaData.gachaPityDatas)
            {
                // Pulls still needed for the guarantee: 90 needed with 75 done shows 15.
                int pityLeft = pityData.pityNeeded - pityData.pityAmount;
                text += $"Get <color={pityData.raritySo.colorCode}>{pityData.raritySo.nameText.StringText}</color> in <color=yellow> {pityLeft}</color>";
                // A newline goes only between entries, so the text has no trailing blank line.
                if (i < gachaData.gachaPityDatas.Count - 1)
                {
                    text += "\n";
                }

                i++;
            }
            pityText.text = text;
        }

        public void OnOpenGachaRewardDetail()
        {
            canvasGachaRewardDetail.gameObject.SetActive(true);
            canvasGachaRewardDetail.Init(gachaSo.allRewardSos);
            canvasGachaRewardDetail.SortItem(SortType.RARITY);
            canvasGachaRewardDetail.SetDropRateText(gachaSo);
        }

        public void StartGacha(GachaAmount gachaAmount)
        {
            GachaManager.I.StartGacha(gachaSo, gachaAmount);
        }


    }
}
