/*
 * Keeps one persistent instance that counts the seconds played on the current calendar day and the
 * time since the last exit. LoadGame restores the saved day, year and today's seconds, then works
 * out the offline seconds from the saved exit time. A self-restarting coroutine adds one second
 * each real-time second, and its first tick comes only after LoadGame has finished. The
 * TodayOnlineTimer setter holds the day-change check. On a new day it zeroes the count, flags a
 * skipped day, raises onResetRealTimeDay and clears the daily flags stored in ES3. Saves happen on
 * disable, focus loss, pause and quit, but only after three seconds of running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class TimeManager : MonoBehaviour
    {
        public static TimeManager I; //Singleton

        public readonly string EXIT_TIME = "EXIT_TIME";
        public readonly string ENERGY_TIMER = "ENERGY_TIMER";
        public readonly string TODAY_ONLINE_TIMER = "TODAY_ONLINE_TIMER";
        public readonly string IN_GAME_TIMER_SAVE = "IN_GAME_TIMER_SAVE";

        public readonly string DAY_TODAY_ONLINE_TIMER = "DAY_TODAY_ONLINE_TIMER";
        public readonly string YEAR_TODAY_ONLINE_TIMER = "YEAR_TODAY_ONLINE_TIMER";
        public readonly string HAS_CHECK_DAILY_QUEST_TIME = "HAS_CHECK_ONLINE_REWARD_CHANGE";
        public readonly string HAS_CHECK_DAILY_LOGIN_7D_CHANGE = "HAS_CHECK_DAILY_LOGIN_7D_CHANGE";
        public readonly string HAS_CHECK_DAILY_LOGIN_28D_CHANGE = "HAS_CHECK_DAILY_LOGIN_28D_CHANGE";
        public readonly string HAS_CHECK_DAILY_LOGIN_10D_STREAK_CHANGE = "HAS_CHECK_DAILY_LOGIN_10D_STREAK_CHANGE";
        public readonly string DAILY_LOGIN_10D_STREAK_TIME_CLAIM = "DAILY_LOGIN_10D_STREAK_TIME_CLAIM";

        public long energyTimer;
        public long todayOnlineTimer;

        /// <summary>
        /// Listeners of onTodayOnlineTimerChange run before the day check, so on a new day they see
        /// the value from before the reset.
        /// </summary>
        public long TodayOnlineTimer
        {
            get => todayOnlineTimer;
            set
            {
                todayOnlineTimer = value;

                onTodayOnlineTimerChange?.Invoke();

                int dayNow = DateTime.Now.DayOfYear;
                int yearNow = DateTime.Now.Year;

                bool isNewDay = false;
                hasSkipped1Day = false;

                // DayOfYear goes down when the year changes (365 to 1), so this test alone misses
                // that case. The year test below catches it.
                if (dayNow > curDayTodayOnlineTimer)
                {
                    isNewDay = true;
                }

                //Di update juga kl last online taun kemaren
                if (yearNow > curYearTodayOnlineTimer)
                {
                    isNewDay = true;
                }

                if (isNewDay)
                {
                    // For example, last day 100 and today 102 gives 2, so a whole day was missed;
                    // 101 gives 1, a normal next day. Dates are compared, so a year change counts.
                    if ((DateTime.Now.Date - new DateTime(curYearTodayOnlineTimer, 1, 1).AddDays(curDayTodayOnlineTimer - 1)).TotalDays > 1) //skip 1day
                    {
                        hasSkipped1Day = true;
                    }

                    // Writes the backing field directly, so the reset does not re-enter this
                    // setter.
                    todayOnlineTimer = 0;
                    onResetRealTimeDay?.Invoke();
                    ES3.Save(HAS_CHECK_DAILY_QUEST_TIME, false);
                    ES3.Save(HAS_CHECK_DAILY_LOGIN_7D_CHANGE, false);
                    ES3.Save(HAS_CHECK_DAILY_LOGIN_28D_CHANGE, false);
                    ES3.Save(HAS_CHECK_DAILY_LOGIN_10D_STREAK_CHANGE, false);
                }

                // The stored day and year move to today on every set, so the next tick compares
                // against today.
                curYearTodayOnlineTimer = yearNow;
                curDayTodayOnlineTimer = dayNow;
            }
        }

        public long realTimeRunning;  //Udah berapa lama game dijalanin. Ini detik doang.
        public long timePassedDuringOffline; //detik

        public long maxOfflineRewardTime;

        public int curDayTodayOnlineTimer; //cuma buat reference aja. IgnoreSave. OnlineRewardHasChange lgsg cek.
        public int curYearTodayOnlineTimer; //cutup buat nanti taun baru.

        public int realTimeToday; //yest
        [HideInInspector]
        public UnityEvent onTodayOnlineTimerChange; //ke UI n time finish
        [HideInInspector]
        public UnityEvent onResetRealTimeDay; //Buat update UI tombol.

        public bool stillSameDay;
        public bool hasSkipped1Day;

        public bool isTimerPaused;
        public bool hasInitializeTime;


        /// <summary>
        /// The first instance lives on across scene loads, and any later copy destroys its whole
        /// GameObject.
        /// </summary>
        private void Awake()
        {
            //Biar kl di menu bisa reset.
            if (I == null)
            {
                I = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }

            timePassedDuringOffline = 0;
        }

        public void InitializeTime() //Initialize only once for new time
        {
            // This guard lets only one chain of counting coroutines start, even if LoadGame runs
            // more than once.
            if (hasInitializeTime) return;
            hasInitializeTime = true;

            UpdateRealTimer();
        }


        /// <summary>
        /// Each pass waits one second of unscaled time, then starts a fresh coroutine. The chain
        /// stops once this object is disabled or destroyed.
        /// </summary>
        IEnumerator CountOnlineTimer()  
        {
            yield return new WaitForSecondsRealtime(1f);

            // Going through the setter runs the day-change check every second.
            TodayOnlineTimer = TodayOnlineTimer + 1; //ini mempengaruhi hasilnya

            realTimeRunning++; //Udah berapa lama game dijalanin. Ini detik doang.
            StartCoroutine(CountOnlineTimer()); //Dipannggil berulang kali
        }

        private void OnDisable()
        {
            SaveGameTimer();
        }

        void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                SaveGameTimer();
            }
        }

        void OnApplicationQuit()
        {
            SaveGameTimer();
        }

        void OnApplicationPause(bool pause)
        {
            if (pause) //Hati-hati kl ada delay di start (walaupun bisa 0)
            {
                SaveGameTimer();
            }
        }

        public void UpdateRealTimer()
        {
            StartCoroutine(CountOnlineTimer());
        }

        void ActiveDeactivateGO(List<GameObject> active, List<GameObject> deactive)
        {
            foreach (var item in active)
            {
                item.SetActive(true);
            }

            foreach (var item in deactive)
            {
                item.SetActive(false);
            }
        }

        #region SAVE LOAD

        public void SaveGameTimer()
        {
            // Saves are skipped during the first three seconds of counting. For example, a focus
            // loss at second 2 writes nothing.
            if (realTimeRunning < 3) return;
            // These setters also update curDay and curYear. The TodayOnlineTimerSave setter also
            // assigns TodayOnlineTimer, which runs the day check once more.
            DayTodayOnlineTimerSave = DateTime.Now.DayOfYear;

            YearTodayOnlineTimerSave = DateTime.Now.Year;

            TodayOnlineTimerSave = TodayOnlineTimer;

            ES3.Save(EXIT_TIME, DateTime.Now);
        }


        public long EnergyTimerSave
        {
            get => ES3.Load(ENERGY_TIMER, 0L);
            set => ES3.Save(ENERGY_TIMER, value);
        }

        public long TodayOnlineTimerSave
        {
            get => ES3.Load(TODAY_ONLINE_TIMER, 0L); //Buat heroInfo
            set
            {
                TodayOnlineTimer = value; //Ini nagefek lanjutannya 
                ES3.Save(TODAY_ONLINE_TIMER, value);
            }
        }

        public int DayTodayOnlineTimerSave
        {
            // With no save the default is today, so a first launch does not count as a new day.
            get => ES3.Load(DAY_TODAY_ONLINE_TIMER, DateTime.Now.DayOfYear);
            set
            {
                curDayTodayOnlineTimer = value;
                ES3.Save(DAY_TODAY_ONLINE_TIMER, value);
            }
        }

        public int YearTodayOnlineTimerSave
        {
            get => ES3.Load(YEAR_TODAY_ONLINE_TIMER, DateTime.Now.Year);
            set
            {
                curYearTodayOnlineTimer = value;
                ES3.Save(YEAR_TODAY_ONLINE_TIMER, value);
            }
        }

        #endregion

        #region LOAD GAME

        /// <summary>
        /// Day and year must be restored before the timer. The setter then compares today against
        /// the saved day, so opening on a later day resets the saved seconds to 0.
        /// </summary>
        public void LoadGame()
        {
            InitializeTime();

            curDayTodayOnlineTimer = DayTodayOnlineTimerSave;
            curYearTodayOnlineTimer = YearTodayOnlineTimerSave;

            TodayOnlineTimer = TodayOnlineTimerSave;

            // With no saved exit time the default is now, which gives zero offline seconds.
            DateTime exitTime = ES3.Load(EXIT_TIME, DateTime.Now);

            print(exitTime);

            TimeSpan diff = DateTime.Now - exitTime;

            // The cast cuts off fractions, so 90.7 seconds becomes 90. A clock set back after exit
            // gives a negative value.
            timePassedDuringOffline = (long)diff.TotalSeconds;
        }

        #endregion
    }
}
