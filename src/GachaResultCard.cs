/*
 * Shows one gacha reward as a card. Init stores the reward data and takes the icon and rarity
 * frame from its item asset. It then plays a sound and fades out a blocker image, and after the
 * fade the gacha animation's exit button is revealed.
 */
using CyneTro;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

    public class GachaResultCard : BaseItemUI
    {
        [Header("COMPONENT: IMAGE")]
        public Image rewardIcon;
        public Image rewardFrame;
        public Image rewardBlocker;
        public float fadeDur;

        [Header("INFO")]
        public BaseItemSo rewardSo;
        public BaseItemData rewardData;

        [Header("COMPONENT: CASH BACK")]
        public GameObject cashBackGo;
        public TextMeshProUGUI cashBackText;
        public bool giveCashBack;

        protected override void OnEnable()
        {
            base.OnEnable();
            // The cash-back object is hidden again each time the card is enabled, and ShowCashBack
            // is the only code here that shows it.
            cashBackGo.SetActive(false);
        }

        /// <summary>
        /// The icon and frame come from rewardSo, the item of rewardData.
        /// </summary>
        public void Init(BaseItemData rewardData, AudioClip sfx)
        {
            var gm = GameManager.I;  
            this.rewardData = rewardData;
            rewardSo = rewardData.baseItemSo;
            rewardIcon.sprite = rewardSo.icon;

            rewardFrame.sprite = rewardSo.RaritySo.rarityFrame;

            AudioManager.I.PlaySound(sfx);

            rewardBlocker.DOFade(0, fadeDur)
                .OnComplete(() =>
                {
                    GachaAnimationUI.I.RevealExitButton();
                });
        }

        private void ShowCashBack()
        {
            cashBackGo.SetActive(true);
        }
    }
