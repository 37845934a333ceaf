/*
 * Offers two ways out of a broken 10-day login streak: paying gems, at a price that rises with the
 * days already claimed, or resetting the streak to zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class CanvasDailyLoginStreakRecover : MonoBehaviour
    {
        public CanvasDailyLoginStreak10D canvasDLS10D;
        public long defaultGemPrice;
        public long increaseDayGemPrice;
        public long gemPrice;
        public TextMeshProUGUI gemPriceText;
        public UnityEvent onRecover;
        public UnityEvent onClose;

        private void OnEnable()
        {
            GetGemPrice();
            gemPriceText.text = $"Recover Streak\n{CurrencyManager.I.GetPriceStr(CurrencyType.GEM, gemPrice)}";
        }

        /// <summary>
        /// Gives up the streak: the counters go back to zero and the buttons are refreshed before
        /// the canvas closes.
        /// </summary>
        public void OnResetStreakClick()
        {
            canvasDLS10D.breakStreak = false;
            canvasDLS10D.DailyLogin10DStreakClaimedAmount = 0;
            canvasDLS10D.ClaimableDailyLogin10DStreak = 0;
            canvasDLS10D.SetAllButton();

            onClose?.Invoke();
        }

        public void OnPayGemClick()
        {
            // Only a successful purchase clears breakStreak and claims the reward at the current
            // claimed index.
            if (CurrencyManager.I.CanBuy(CurrencyType.GEM, gemPrice, true))
            {
                onRecover?.Invoke();
                canvasDLS10D.breakStreak = false;
                canvasDLS10D.dailyLoginRwdBtns[canvasDLS10D.DailyLogin10DStreakClaimedAmount].OnClick();
                onClose?.Invoke();
            }
        }

        public long GetGemPrice()
        {
            // The price grows linearly; for example, default 50, increase 10 and 4 days claimed
            // give 90.
            gemPrice = defaultGemPrice + increaseDayGemPrice * canvasDLS10D.DailyLogin10DStreakClaimedAmount;
            return gemPrice;
        }
    }
}
