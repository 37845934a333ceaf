/*
 * Counts play time in one-second ticks, spots changes of calendar day, week, month and year, and
 * keeps the exit time and counters in ES3 so that the time spent away can be measured. Awake
 * resets the session counters and schedules AddRealGameTime every second; each tick advances
 * clockTimer and RealGameTime and then compares today's date with lastCheckedDate. Start calls
 * LoadGame, which restores clockTimer and the saved day and year, clears the daily flags if the
 * day has changed since the last save, and passes the offline seconds to onOfflineReward once
 * there are at least 60. SaveGameTimer writes the state back on disable, focus loss, pause and
 * quit.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class RealTimeManager : MonoBehaviour
    {
        public static RealTimeManager I;

        /// <summary>
        /// ES3 keys for the saved timers and for the four daily flags that are cleared when a new
        /// day starts.
        /// </summary>
        public readonly string EXIT_TIME = "EXIT_TIME";
        public readonly string CLOCK_TIMER = "CLOCK_TIMER";
        public readonly string DAY_TODAY_ONLINE_TIMER = "DAY_TODAY_ONLINE_TIMER";
        public readonly string YEAR_TODAY_ONLINE_TIMER = "YEAR_TODAY_ONLINE_TIMER";
        public readonly string HAS_CHECK_DAILY_QUEST_TODAY = "HAS_CHECK_DAILY_QUEST_TODAY";
        public readonly string HAS_CHECK_DAILY_LOGIN_7D_TODAY = "HAS_CHECK_DAILY_LOGIN_7D_TODAY";
        public readonly string HAS_CHECK_DAILY_LOGIN_28D_TODAY = "HAS_CHECK_DAILY_LOGIN_28D_TODAY";
        public readonly string HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY = "HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY";

        /// <summary>
        /// Seconds counted in this session only; it starts at 0 in Awake and is never loaded from a
        /// save.
        /// </summary>
        public long realGameTime;
        /// <summary>
        /// Unlike realGameTime, this counter is saved under CLOCK_TIMER and goes on counting from
        /// its saved value in each session.
        /// </summary>
        public long clockTimer;
        /// <summary>
        /// Whole seconds between the saved exit time and LoadGame.
        /// </summary>
        public long timePassedDuringOffline;
        public DateTime dateTime;
        public long energyTimer;
        public long todayOnlineTimer;
        public long realTimeRunning;
        /// <summary>
        /// Day of year and year of the last save; CheckResetDayRealTime compares them with today
        /// and then sets both to today.
        /// </summary>
        public int curDayTodayOnlineTimer;
        public int curYearTodayOnlineTimer;
        public int realTimeToday;
        public bool stillSameDay;
        public bool hasSkipped1Day;

        [Header("Settings")]
        public DayOfWeek startOfWeek;

        public UnityEvent onDayChangeRT;
        public UnityEvent onWeekChangeRT;
        public UnityEvent onMonthChangeRT;
        public UnityEvent onYearChangeRT;
        [HideInInspector]
        public UnityEvent onRealGameTimeChanges;
        [HideInInspector]
        public UnityEvent<long> onRealGameTimeChangesLong;
        public UnityEvent<long> onOfflineReward;
        /// <summary>
        /// Writes through this setter fire both change events, while writes to realGameTime
        /// directly fire neither.
        /// </summary>
        public long RealGameTime
        {
            get
            {
                return realGameTime;
            }
            set
            {
                realGameTime = value;
                onRealGameTimeChanges?.Invoke();
                onRealGameTimeChangesLong?.Invoke(realGameTime);
            }
        }

        /// <summary>
        /// Today's date at midnight when Awake runs, so a running session sees its first change
        /// only at the next midnight; a change between sessions is handled by CheckResetDayRealTime
        /// instead.
        /// </summary>
        DateTime lastCheckedDate;

        private void Awake()
        {
            I = this;

            lastCheckedDate = DateTime.Now.Date;
            timePassedDuringOffline = 0;

            RealGameTime = 0;
            InvokeRepeating("AddRealGameTime", 1, 1);
        }
        void Start()
        {
            LoadGame();
        }
        void OnDisable()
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
            if (pause)
            {
                SaveGameTimer();
            }
        }
        public void SaveGameTimer()
        {
            // Sessions shorter than 5 seconds write nothing; for example, losing focus at
            // RealGameTime 3 keeps the earlier exit time and counters.
            if (realGameTime < 5)
            {
                return;
            }
            // These property setters update curDayTodayOnlineTimer and curYearTodayOnlineTimer as
            // well as saving them.
            DayTodayOnlineTimerSave = DateTime.Now.DayOfYear;
            YearTodayOnlineTimerSave = DateTime.Now.Year;

            ExitTimeSave = DateTime.Now;
            ClockTimerSave = clockTimer;
        }

        public void LoadGame()
        {
            clockTimer = ClockTimerSave;
            // With no saved exit time this returns DateTime.Now, so a first launch gives a gap
            // near zero and no reward.
            var exitTime = ExitTimeSave;
            curDayTodayOnlineTimer = DayTodayOnlineTimerSave;
            curYearTodayOnlineTimer = YearTodayOnlineTimerSave;
            // The daily reset runs before the offline time is measured.
            CheckResetDayRealTime();

            print($"Exit Time {exitTime}");
            var deltaTime = DateTime.Now - exitTime;
            // The cast drops fractions of a second; a clock set back before the exit time gives a
            // negative value, which stays below 60.
            timePassedDuringOffline = (long)deltaTime.TotalSeconds;
            print($"different exit and now {deltaTime}");
            // For example, a gap of 59 seconds gives no call, while a gap of 60 seconds invokes
            // onOfflineReward with 60.
            if (timePassedDuringOffline >= 60)
            {
                CalculateOfflineTime();
            }
        }

        public void ResetAllDailyChecker()
        {
            ES3.Save(HAS_CHECK_DAILY_QUEST_TODAY, false);
            ES3.Save(HAS_CHECK_DAILY_LOGIN_7D_TODAY, false);
            ES3.Save(HAS_CHECK_DAILY_LOGIN_28D_TODAY, false);
            ES3.Save(HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY, false);
        }

        private void CheckForResetDay()
        {
            // Assume DateTime.Now.Date as current date
            DateTime currentDate = DateTime.Now.Date;

            // Only a move forward counts; if the clock goes back, no event fires and
            // lastCheckedDate keeps its value.
            if (currentDate > lastCheckedDate)
            {
                UnityEngine.Debug.Log("Day has changed!");
                onDayChangeRT?.Invoke();
                ResetAllDailyChecker();

                // This runs before lastCheckedDate is updated, so it compares the previous date
                // with the new one.
                if (IsNewWeek(lastCheckedDate, currentDate))
                {
                    UnityEngine.Debug.Log("Week has changed!");
                    onWeekChangeRT?.Invoke();
                }

                // Check if the month has changed
                if (lastCheckedDate.Month != currentDate.Month)
                {
                    UnityEngine.Debug.Log("Month has changed!");
                    onMonthChangeRT?.Invoke();
                }

                // Check if the year has changed
                if (lastCheckedDate.Year != currentDate.Year)
                {
                    UnityEngine.Debug.Log("Year has changed!");
                    onYearChangeRT?.Invoke();
                }

                // Update the last checked date
                lastCheckedDate = currentDate;
            }
        }
        // Function to determine if a new week has started
        private bool IsNewWeek(DateTime oldDate, DateTime newDate)
        {
            // Both dates are midnights, so the difference is a whole number of days; for example,
            // with startOfWeek Monday, Sunday to Monday returns true, Monday to Tuesday returns
            // false, and any gap of 8 days returns true.
            int daysDifference = (int)(newDate - oldDate).TotalDays;

            // If the new date is the start of the week or at least 7 days have passed
            return newDate.DayOfWeek == startOfWeek || daysDifference >= 7;
        }

        void CheckResetDayRealTime()
        {
            var dayNow = DateTime.Now.DayOfYear;
            var yearNow = DateTime.Now.Year;
            var isReset = false;
            hasSkipped1Day = false;

            print($"{dayNow}>{curDayTodayOnlineTimer}");
            // For example, a saved day 40 and today's day 42 trigger a reset; a saved day 365
            // against today's day 1 fails this test, but the year test that follows catches it.
            if (dayNow > curDayTodayOnlineTimer)
            {
                print("Cur day is bigger than saved day");
                isReset = true;
            }

            print($"{yearNow}>{curYearTodayOnlineTimer}");
            if (yearNow > curYearTodayOnlineTimer)
            {
                print("Cur year is bigger than saved year");
                isReset = true;
            }

            if (isReset)
            {
                // A gap of more than one means at least one calendar day passed with no session.
                // Dates are compared, so the gap counts across a year boundary too.
                if ((DateTime.Now.Date - new DateTime(curYearTodayOnlineTimer, 1, 1).AddDays(curDayTodayOnlineTimer - 1)).TotalDays > 1)
                {
                    // With a saved day 40, today's day 42 gives 2 days and sets the flag, while
                    // day 41 gives 1 and leaves it false.
                    hasSkipped1Day = true;
                }

                todayOnlineTimer = 0;
                print("RESET DAY, LU TEPAT DI JAM 00:00");

                ES3.Save(HAS_CHECK_DAILY_QUEST_TODAY, false);
                ES3.Save(HAS_CHECK_DAILY_LOGIN_7D_TODAY, false);
                ES3.Save(HAS_CHECK_DAILY_LOGIN_28D_TODAY, false);
                ES3.Save(HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY, false);
            }

            // The new day and year are only held in memory until SaveGameTimer writes them.
            curYearTodayOnlineTimer = yearNow;
            curDayTodayOnlineTimer = dayNow;

        }

        public long ClockTimerSave
        {
            get { return ES3.Load(CLOCK_TIMER, 0L); }
            set { ES3.Save(CLOCK_TIMER, value); }
        }
        public DateTime ExitTimeSave
        {
            get { return ES3.Load(EXIT_TIME, DateTime.Now); }
            set { ES3.Save(EXIT_TIME, value); }
        }
        public int DayTodayOnlineTimerSave
        {
            get
            {
                // With no save this defaults to today's day of year, so the first launch does not
                // count as a new day; the year getter works the same way.
                return ES3.Load(DAY_TODAY_ONLINE_TIMER, DateTime.Now.DayOfYear);
            }
            set
            {
                curDayTodayOnlineTimer = value;
                ES3.Save(DAY_TODAY_ONLINE_TIMER, value);
            }
        }
        public int YearTodayOnlineTimerSave
        {
            get { return ES3.Load(YEAR_TODAY_ONLINE_TIMER, DateTime.Now.Year); }
            set
            {
                curYearTodayOnlineTimer = value;
                ES3.Save(YEAR_TODAY_ONLINE_TIMER, value);
            }
        }

        public void AddRealGameTime()
        {
            // The date is checked on every tick, so a midnight during play is noticed within about
            // a second.
            clockTimer++;
            RealGameTime++;
            CheckForResetDay();
        }

        public void CalculateOfflineTime()
        {
            onOfflineReward?.Invoke(timePassedDuringOffline);
        }
    }
}
