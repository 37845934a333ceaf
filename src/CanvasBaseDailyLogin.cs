/*
 * Backs one daily-login reward panel with values kept through ES3: a claimed count and a claimable
 * day index for each of the 7-day, 28-day and 10-day-streak tracks, plus a final-reward index and
 * a list of claimed special reward ids for the streak. Awake numbers the reward buttons in array
 * order. Each enable then does three things in order: it reads whether this panel's track was
 * already checked today, has every button Init itself, and only then marks the track as checked
 * for today. Buttons read hasCheckTime during Init, so the first opening of the day sees false and
 * can open the next day's reward, and later openings see true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace CyneTro
{
    public class CanvasBaseDailyLogin : MonoBehaviour
    {
        /// <summary>
        /// These strings are ES3 save keys, so renaming one loses the progress saved under the old
        /// key.
        /// </summary>
        public readonly string DAILY_LOGIN_7D_CLAIMED_AMOUNT = "DAILY_LOGIN_7D_CLAIMED_AMOUNT";
        public readonly string CLAIMABLE_DAILY_LOGIN_7D = "CLAIMABLE_DAILY_LOGIN_7D";
        public readonly string DAILY_LOGIN_28D_CLAIMED_AMOUNT = "DAILY_LOGIN_28D_CLAIMED_AMOUNT";
        public readonly string CLAIMABLE_DAILY_LOGIN_28D = "CLAIMABLE_DAILY_LOGIN_28D";
        public readonly string DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT = "DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT";
        public readonly string CLAIMABLE_DAILY_LOGIN_10D_STREAK = "CLAIMABLE_DAILY_LOGIN_10D_STREAK";

        public readonly string CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK = "CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK";

        public readonly string SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_IDS = "SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_IDS";


        /// <summary>
        /// False means this is the first opening of this panel's track today. Buttons use it to
        /// decide whether the next day may become claimable.
        /// </summary>
        public bool hasCheckTime = false;

        public DailyLoginRewardBtn[] dailyLoginRwdBtns;

        /// <summary>
        /// Picks which track's keys this panel reads and writes. Buttons copy it in their own
        /// Awake.
        /// </summary>
        public DailyLoginType dailyLoginType;

        /// <summary>
        /// Number of days claimed so far on the 7-day track. Each read loads from ES3 and each
        /// write saves at once; the same holds for the properties below.
        /// </summary>
        public int DailyLogin7DClaimedAmount
        {
            get
            {
                return ES3.Load<int>(DAILY_LOGIN_7D_CLAIMED_AMOUNT, 0);

            }
            set
            {
                ES3.Save<int>(DAILY_LOGIN_7D_CLAIMED_AMOUNT, value);
            }
        }

        /// <summary>
        /// Day index the 7-day track may claim. It is 0 when nothing is saved, so day 0 counts as
        /// claimable before any save.
        /// </summary>
        public int ClaimableDailyLogin7D
        {
            get
            {
                return ES3.Load<int>(CLAIMABLE_DAILY_LOGIN_7D, 0);

            }
            set
            {
                ES3.Save<int>(CLAIMABLE_DAILY_LOGIN_7D, value);
            }
        }

        public int DailyLogin28DClaimedAmount
        {
            get
            {
                return ES3.Load<int>(DAILY_LOGIN_28D_CLAIMED_AMOUNT, 0);

            }
            set
            {
                ES3.Save<int>(DAILY_LOGIN_28D_CLAIMED_AMOUNT, value);
            }
        }

        public int ClaimableDailyLogin28D
        {
            get
            {
                return ES3.Load<int>(CLAIMABLE_DAILY_LOGIN_28D, 0);

            }
            set
            {
                ES3.Save<int>(CLAIMABLE_DAILY_LOGIN_28D, value);
            }
        }

        public int DailyLogin10DStreakClaimedAmount
        {
            get
            {
                return ES3.Load<int>(DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT, 0);

            }
            set
            {
                ES3.Save<int>(DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT, value);
            }
        }

        public int ClaimableDailyLogin10DStreak
        {
            get
            {
                return ES3.Load<int>(CLAIMABLE_DAILY_LOGIN_10D_STREAK, 0);

            }
            set
            {
                ES3.Save<int>(CLAIMABLE_DAILY_LOGIN_10D_STREAK, value);
            }
        }

        public int CurFinalRewardIndex10DLoginStreak
        {
            get 
            {
                // Reads -1 when nothing has been saved yet.
                return ES3.Load<int>(CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK, -1);
            }
            set 
            {
                ES3.Save<int>(CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK, value);
            }
        }

        public List<int> SpecialRewardDailyLogin10DStreakClaimedIds
        {
            get
            {
                // When nothing is saved, each read returns a new empty list.
                return ES3.Load<List<int>>(SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_IDS, new List<int>() {});
            }
            set 
            {
                ES3.Save<List<int>>(SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_IDS, value);
            }
        }
        /// <summary>
        /// Runs before this object's OnEnable, so buttons are numbered before the first
        /// SetAllButton.
        /// </summary>
        protected virtual void Awake()
        {
            SetDayIndex();
        }

        public virtual void OnEnable()
        {
            switch (dailyLoginType)
            {
                case DailyLoginType.DAILY_LOGIN_7D:
                    hasCheckTime = ES3.Load<bool>(RealTimeManager.I.HAS_CHECK_DAILY_LOGIN_7D_TODAY, false);

                    break;

                case DailyLoginType.DAILY_LOGIN_28D:
                    hasCheckTime = ES3.Load<bool>(RealTimeManager.I.HAS_CHECK_DAILY_LOGIN_28D_TODAY, false);

                    break;

                case DailyLoginType.DAILY_LOGIN_STREAK_10D:
                    hasCheckTime = ES3.Load<bool>(RealTimeManager.I.HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY, false);
                    break;


                default:

                    break;
            }

            // Must stay between the load above and the save below; moving the save earlier would
            // make every opening, the first included, look already checked.
            SetAllButton();

            switch (dailyLoginType)
            {
                case DailyLoginType.DAILY_LOGIN_7D:

                    ES3.Save<bool>(RealTimeManager.I.HAS_CHECK_DAILY_LOGIN_7D_TODAY, true);

                    break;
                case DailyLoginType.DAILY_LOGIN_28D:

                    ES3.Save<bool>(RealTimeManager.I.HAS_CHECK_DAILY_LOGIN_28D_TODAY, true);
                    break;

                case DailyLoginType.DAILY_LOGIN_STREAK_10D:

                    ES3.Save<bool>(RealTimeManager.I.HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY, true);

                    break;

                default:

                    break;
            }
        }

        /// <summary>
        /// Gives each button its position as dayIndex. For example, three buttons get 0, 1 and 2.
        /// </summary>
        public void SetDayIndex()
        {
            int dayIndex = 0;
            foreach (DailyLoginRewardBtn dailyLoginRewardBtn in dailyLoginRwdBtns)
            {
                dailyLoginRewardBtn.dayIndex = dayIndex;
                dayIndex++;
            }
        }
        /// <summary>
        /// Re-evaluates and redraws every button from the current saved values.
        /// </summary>
        public void SetAllButton()
        {
            foreach (DailyLoginRewardBtn rwdBtn in dailyLoginRwdBtns)
            {
                rwdBtn.Init();
            }
        }
    }

}
