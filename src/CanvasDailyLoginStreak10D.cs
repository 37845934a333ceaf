/*
 * Drives a 10-day login streak canvas that has a rotating special reward for finishing the streak.
 * Each enable runs Init, which picks or restores the special reward goal and compares the saved
 * last-claim date with today to flag a broken streak. Init then scrolls to the next reward button
 * and hands over to the base class. Claiming the special reward records its index as used, resets
 * the streak counters and reruns Init, so a new unused reward is rolled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace CyneTro
{
    public class CanvasDailyLoginStreak10D : CanvasBaseDailyLogin
    {
        /// <summary>
        /// Init sets this when a day was missed, but Init never clears it; only the recover canvas
        /// sets it back to false.
        /// </summary>
        public bool breakStreak;

        public CanvasDailyLoginStreakRecover canvasDailyLoginStreakRecover;

        //untuk dapetin gem / item lain kalo lu retain alias login setiap hari
        //logicnya, setiap dapat special reward, dapetin random lagi item yang gblm pernah muncul
        //so kalo habis next time ga dapet special reward lagi

        //hari pertama login, dapetin item random
        //balesan kalo buka game / login, dapat reward

        public ScrollRect scrollRect;
        public RectTransform contentParent;

        public BaseItemDatas defaultSpecialRewardDataData; //hadiah karena streaknya mantap
        public BaseItemDatas curSpecialRewardSteakData;
        public List<BaseItemDatas> listSpecialRewardStreakData;
        public DailyLoginRewardBtn specialRewardBtn;
        public GameObject specialRewardLabel;

        public const string DAILY_LOGIN_10D_STREAK_TIME_CLAIM = "DAILY_LOGIN_10D_STREAK_TIME_CLAIM";

        /// <summary>
        /// Uses the same saved key that Init reads. With nothing saved, the load falls back to
        /// today's date, so a fresh save reads as claimed today.
        /// </summary>
        public DateTime DailyLogin10DStreakTimeClaim
        {
            get => (DateTime)ES3.Load(DAILY_LOGIN_10D_STREAK_TIME_CLAIM, DateTime.Now.Date);
            set => ES3.Save(DAILY_LOGIN_10D_STREAK_TIME_CLAIM, value);
        }

        public override void OnEnable()
        {
            Init();
        }

        void Init()
        {
            // A negative index means no goal is active yet, as on the first run or after
            // OnClaimSpecialReward sets it to -1.
            int curReward = CurFinalRewardIndex10DLoginStreak;

            print($"cur final reward int {curReward}");


            if (curReward < 0)
            {
                print("First time playing, get random special reward");
                GetRandomSpecialReward();
            }
            else
            {
                print("You have set the special reward goal, go get it by login in 10days streak");

                // A saved index past the end of the list falls back to the default reward instead
                // of indexing out of range.
                if (listSpecialRewardStreakData.Count > curReward)
                {
                    curSpecialRewardSteakData = listSpecialRewardStreakData[curReward];
                }
                else
                {
                    curSpecialRewardSteakData = defaultSpecialRewardDataData;
                }


            
            }
            
          specialRewardBtn.rewardDatas = curSpecialRewardSteakData;

            
            DateTime lastDay = ES3.Load(DAILY_LOGIN_10D_STREAK_TIME_CLAIM, DateTime.Now.Date);

            print($"Last Day Claim: {lastDay.DayOfYear}, day skrg {DateTime.Now.Date.DayOfYear}");

            // The value is negative when the last claim is in the past. A claim yesterday gives -1
            // and keeps the streak; a claim three days ago gives -3 and breaks it.
            int dayDif = (lastDay.Date - DateTime.Now.Date).Days;

            //check streak, selisih hari dari terakhir klaim
            if (dayDif<-1)
            {
                print("Lu bolong 1 hari atau lebih, streak pecah, tp bs nonton iklan / bayar gem buat recover");
                breakStreak = true;
            }
            else
            {
                print("Lu masih streak aman bos");
            }


            // Scrolls to the button at the claimed count, so that count must stay below the number
            // of buttons.
            UtilityCode.ScrollRectToY(scrollRect, contentParent, dailyLoginRwdBtns[DailyLogin10DStreakClaimedAmount].transform);

            // The base enable runs only after the special reward and the streak flag are settled.
            base.OnEnable();
        }

        public void OnClaimSpecialReward()
        {
            //set claimedspecialrewardIds
            var claimedIds = SpecialRewardDailyLogin10DStreakClaimedIds;
            int curFinalRewardIndex = CurFinalRewardIndex10DLoginStreak;


            // Only indices not yet recorded are added, so claiming the same goal twice leaves one
            // entry.
            if (!claimedIds.Contains(curFinalRewardIndex))
            {
                print("Add new claimed id to list");
                claimedIds.Add(curFinalRewardIndex);
                SpecialRewardDailyLogin10DStreakClaimedIds = claimedIds;
            }


            DailyLogin10DStreakClaimedAmount = 0;
            ClaimableDailyLogin10DStreak = -1;
            // Setting -1 makes the following Init roll a fresh reward from the ones still
            // unclaimed.
            CurFinalRewardIndex10DLoginStreak = -1;

            Init();
        }

        public BaseItemDatas GetRandomSpecialReward()
        {
            var claimedIds = SpecialRewardDailyLogin10DStreakClaimedIds;

            // When every index is claimed, the default is returned and the goal index is not set.
            if (claimedIds.Count < listSpecialRewardStreakData.Count)
            {
                var randomIndex = 0;
                print("Get Random special reward");

                // Rerolls until an unclaimed index comes up. For example, with 3 rewards and
                // claimed {0, 2}, only index 1 ends the loop; the count check above leaves a free
                // index when the claimed ids are distinct list indices.
                do
                {
                    randomIndex = Random.Range(0, listSpecialRewardStreakData.Count);
                } while (claimedIds.Contains(randomIndex));

                curSpecialRewardSteakData = listSpecialRewardStreakData[randomIndex];
                specialRewardBtn.rewardDatas = curSpecialRewardSteakData;
                CurFinalRewardIndex10DLoginStreak = randomIndex;

                return curSpecialRewardSteakData;
            }

            curSpecialRewardSteakData = defaultSpecialRewardDataData;
            return defaultSpecialRewardDataData;
        }
    }
}
