// [daily] jobs: 7/28-day logins, 10-day streak, reset countdowns and day change, energy, free gem ad.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CyneTro;
using TMPro;
using UnityEngine;
using Xunit;

public class DailyTests
{
    /// <summary>
    /// Taken once, when the class is first used, so every saved date and expected countdown below
    /// is built from this value and not from a fresh clock read.
    /// </summary>
    static readonly DateTime Today = DateTime.Now.Date;
    /// <summary>
    /// Reads the CurrencyManager of the session Play.Start created last, so a value checked after a
    /// restart comes from the reloaded save.
    /// </summary>
    static long Amount(CurrencyType t) => CurrencyManager.I.GetCurValAmount(t);
    /// <summary>
    /// Play.Find can give null, which is why Marks uses ?. on it; a wrong path here fails with a
    /// null dereference instead of an assertion message.
    /// </summary>
    static string Text(string path) => Play.Find(path).GetComponent<TMP_Text>().text;

    /// <summary>Starts the game on a save file left by an earlier session (the last one yesterday unless a key says otherwise).</summary>
    static void StartWith(string dir, params (string key, object value)[] save)
    {
        // The callback fills the save with ES3. The yesterday keys are written first so that a
        // pair passed in save for the same key replaces them, because a later ES3.Save of a key
        // overwrites the earlier value.
        Play.Start(dir, () =>
        {
            // Day and year come from the same AddDays(-1) date. On 1 January the pair is therefore
            // the last day of the previous year, not day 0 of this one.
            ES3.Save("DAY_TODAY_ONLINE_TIMER", Today.AddDays(-1).DayOfYear);
            ES3.Save("YEAR_TODAY_ONLINE_TIMER", Today.AddDays(-1).Year);
            foreach (var (key, value) in save) ES3.Save(key, value);
        });
        // Waits the same three seconds the tests use after a plain Play.Start, before any click is
        // sent.
        Play.Run("wait 3");
    }

    /// <summary>Each day's one marker: L locked, C claimable, D claimed, B broken streak.</summary>
    static string Marks(string days, int count) => string.Concat(Enumerable.Range(1, count).SelectMany(d =>
        new[] { ("Locked", 'L'), ("CanClaim", 'C'), ("Claimed", 'D'), ("Broken", 'B') }
            .Where(m => Play.Find($"CanvasMainMenu/{days}/Day{d}/{m.Item1}")?.activeInHierarchy == true).Select(m => m.Item2)));

    [Fact]
    public void LoginsClaimOnceADayAndTheNextDayStartMakesTheNextClaimable()
    {
        // No folder is given, so the session starts from a new save.
        Play.Start();
        Play.Run("wait 3");
        Play.Run("click CanvasMainMenu/Login7DButton");
        Assert.Contains("Login7D/Day7/Day \"Hari-7\"", Play.Show());
        Assert.Contains("Login7D/Day7/Rewards/Reward(Clone)/Amount \"50X\"", Play.Show());
        // On a new save only day 1 is claimable and every other day is locked.
        Assert.Equal("CLLLLLL", Marks("Login7D", 7));
        Play.Run("click CanvasMainMenu/Login7D/Day1/Claim");
        Assert.Contains("RewardGetPopup/Items/RewardCard(Clone)/Amount \"100X\"", Play.Show());
        // Day 1's 100X took money from 100 to 200, so a new save holds 100 money.
        Assert.Equal(200, Amount(CurrencyType.MONEY));
        Assert.Equal("DLLLLLL", Marks("Login7D", 7));
        // Claiming day 2 on the day of the first claim, or claiming day 1 again, only shows a
        // message; the marks and balance after reopening confirm that nothing changed.
        Play.Run("click CanvasMainMenu/Login7D/Day2/Claim");
        Assert.Contains("Tunggu besok", Text("UIManager/PopUpMessage/Message"));
        Play.Run("click CanvasMainMenu/Login7D/Day1/Claim");
        Assert.Contains("udah lu claim", Text("UIManager/PopUpMessage/Message"));
        Play.Run("click CanvasMainMenu/Login7D/Close");
        Play.Run("click CanvasMainMenu/Login7DButton");
        // Reopening rebuilds the panel from the saved state, which must still show day 1 claimed
        // and no second payment.
        Assert.Equal("DLLLLLL", Marks("Login7D", 7));
        Assert.Equal(200, Amount(CurrencyType.MONEY));

        // Next day: the 7-day panel goes on; the 28-day panel's last day, then a start again from day one.
        StartWith(null, ("DAILY_LOGIN_7D_CLAIMED_AMOUNT", 1), ("HAS_CHECK_DAILY_LOGIN_7D_TODAY", true),
            ("DAILY_LOGIN_28D_CLAIMED_AMOUNT", 27), ("CLAIMABLE_DAILY_LOGIN_28D", 26), ("HAS_CHECK_DAILY_LOGIN_28D_TODAY", true));
        // With one claim saved and the last session set to yesterday, the new day makes day 2
        // claimable while day 1 stays claimed.
        Play.Run("click CanvasMainMenu/Login7DButton");
        Assert.Equal("DCLLLLL", Marks("Login7D", 7));
        Play.Run("click CanvasMainMenu/Login28DButton");
        // The 27 claimed days in the save put claimed marks on days 1 to 27 and leave day 28 as
        // the claimable one.
        Assert.Equal(new string('D', 27) + "C", Marks("Login28D", 28));
        Play.Run("click CanvasMainMenu/Login28D/Day28/Claim");
        // A new save holds 50 gems (the energy test pays 5 and keeps 45), so a balance of 70 means
        // day 28 paid 20.
        Assert.Equal(70, Amount(CurrencyType.GEM));
        Play.Run("click CanvasMainMenu/Login28D/Close");
        Play.Run("click CanvasMainMenu/Login28DButton");
        // With all 28 days claimed, the panel starts over on the same day but with every day
        // locked, so no second claim comes before the next day.
        Assert.Equal(new string('L', 28), Marks("Login28D", 28));
        // Ends the session so that StartWith below can reopen its save folder through
        // Play.SaveDir.
        Play.Run("quit");
        // Reusing the save keeps all progress, while StartWith again writes yesterday as the last
        // session; that day change is what unlocks day 1.
        StartWith(Play.SaveDir);
        Play.Run("click CanvasMainMenu/Login28DButton");
        Assert.Equal("C" + new string('L', 27), Marks("Login28D", 28));
    }

    [Fact]
    public void StreakGivesSpecialGoalsBreaksAndRecoversOrResets()
    {
        // The streak's day rows sit under the scroll content, not directly under the panel.
        const string days = "Streak10D/Scroll/Content";
        // The cast gives the tuple the type (string, object) that the params array of StartWith
        // needs; a (string, DateTime) variable has no implicit conversion to that element type.
        var yesterday = ("DAILY_LOGIN_10D_STREAK_TIME_CLAIM", (object)Today.AddDays(-1));
        // Nine claimed days, with the last claim yesterday, keep the streak whole and leave day 10
        // as the one to claim.
        StartWith(null, ("DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT", 9), ("CLAIMABLE_DAILY_LOGIN_10D_STREAK", 8),
            ("HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY", true), ("CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK", 0), yesterday);
        Play.Run("click CanvasMainMenu/Streak10DButton");
        Assert.Equal("DDDDDDDDDC", Marks(days, 10));
        // On opening, the content sits at y 900 (checked to one decimal place) while day 10 is the
        // claimable day.
        Assert.Equal(900, ((RectTransform)Play.Find("CanvasMainMenu/" + days).transform).anchoredPosition.y, 1);
        // Special goal index 0 is still unclaimed, so day 10 offers gems.
        Assert.Contains("Day10/Rewards/Reward(Clone)/Name \"Gem\"", Play.Show());
        Play.Run("click CanvasMainMenu/" + days + "/Day10/Claim");
        // The new save's 50 gems plus day 10's 100 give 150.
        Assert.Equal(150, Amount(CurrencyType.GEM));
        // After the claim, day 10 shows the next special goal, a premium coupon.
        Assert.Contains("Day10/Rewards/Reward(Clone)/Name \"Premium Coupon\"", Play.Show());
        // The claimed goal's id is saved so that goal is not offered again.
        Assert.Equal(new[] { 0 }, ES3.Load<int[]>("SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_IDS"));
        // The saved claim date is now today, which is the date the next-day check compares
        // against.
        Assert.Equal(Today, ES3.Load<DateTime>(CanvasDailyLoginStreak10D.DAILY_LOGIN_10D_STREAK_TIME_CLAIM));
        // The new streak's first day waits for the next day's start, also when the panel is reopened.
        Assert.Equal(new string('L', 10), Marks(days, 10));
        Play.Run("click CanvasMainMenu/Streak10D/Close");
        Play.Run("click CanvasMainMenu/Streak10DButton");
        Assert.Equal(new string('L', 10), Marks(days, 10));
        Play.Run("quit");
        // The restart writes yesterday as the last session, and that day change makes day 1
        // claimable.
        StartWith(Play.SaveDir);
        Play.Run("click CanvasMainMenu/Streak10DButton");
        Assert.Equal("C" + new string('L', 9), Marks(days, 10));

        // All goals claimed: the default one.
        StartWith(null, ("DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT", 9), ("CLAIMABLE_DAILY_LOGIN_10D_STREAK", 8), ("CUR_FINAL_REWARD_INDEX_10D_LOGIN_STREAK", 1),
            ("SPECIAL_REWARD_DAILY_LOGIN_10D_STREAK_CLAIMED_IDS", new[] { 0 }), yesterday);
        // Index 1, with id 0 already claimed, leaves no special goal, so day 10 pays the default
        // reward.
        Play.Run("click CanvasMainMenu/Streak10DButton");
        Play.Run("click CanvasMainMenu/" + days + "/Day10/Claim");
        // The default day-10 reward is premium coupons, counted under GACHA_COUPON_PREMIUM.
        Assert.Equal(2, Amount(CurrencyType.GACHA_COUPON_PREMIUM));
        // After the claim, day 10 shows the default 30X reward again.
        Assert.Contains("Day10/Rewards/Reward(Clone)/Amount \"30X\"", Play.Show());

        // Each choice runs on its own new save, so the two branches cannot affect each other.
        foreach (var choice in new[] { "PayGem", "Reset" })
        {
            // Three days are claimed and the last claim was three days ago. The days in between
            // were missed, so day 4 shows as broken rather than claimable.
            StartWith(null, ("DAILY_LOGIN_10D_STREAK_CLAIMED_AMOUNT", 3), ("CLAIMABLE_DAILY_LOGIN_10D_STREAK", 2),
                ("HAS_CHECK_DAILY_LOGIN_10D_STREAK_TODAY", true), ("DAILY_LOGIN_10D_STREAK_TIME_CLAIM", Today.AddDays(-3)));
            Play.Run("click CanvasMainMenu/Streak10DButton");
            Assert.Equal("DDDBLLLLLL", Marks(days, 10));
            // Clicking the broken day opens the recovery dialog instead of claiming.
            Play.Run("click CanvasMainMenu/" + days + "/Day4/Claim");
            Assert.Equal("Recover Streak\n25 <sprite name=GEM>", Text("CanvasMainMenu/Streak10D/Recover/Price"));
            Play.Run("click CanvasMainMenu/Streak10D/Recover/" + choice);
            Assert.False(Play.Find("CanvasMainMenu/Streak10D/Recover").activeSelf);
            // Paying keeps the streak and claims day 4; resetting drops the streak and makes day 1
            // claimable.
            Assert.Equal(choice == "PayGem" ? "DDDDLLLLLL" : "CLLLLLLLLL", Marks(days, 10));
            // Paying leaves 50 − 25 = 25 gems; a reset costs nothing and leaves 50.
            Assert.Equal(choice == "PayGem" ? 25 : 50, Amount(CurrencyType.GEM));
        }
    }

    [Fact]
    public void CountdownsTickAndADateChangeRaisesEventsAndResetsDailyFlags()
    {
        Play.Start();
        Play.Run("wait 3");
        // Kept for the month and year targets; the day and week targets use Today.
        var now = DateTime.Now;
        // The weekly target is the next Sunday at midnight. DayOfWeek is 0 on Sunday, so on a
        // Wednesday (3) it adds 4 days and on a Sunday it adds 7, never 0.
        var targets = new (string, string, DateTime)[] {
            ("DailyReset", "Reset harian dalam ", Today.AddDays(1)),
            ("WeeklyReset", "Reset mingguan dalam ", Today.AddDays(7 - (int)Today.DayOfWeek)),
            ("MonthlyReset", "Reset bulanan dalam ", new DateTime(now.Year, now.Month, 1).AddMonths(1)),
            ("YearlyReset", "Reset tahunan dalam ", new DateTime(now.Year + 1, 1, 1)) };
        foreach (var (name, label, target) in targets)
        {
            // Clearing the text means the check below passes only if the countdown wrote it again
            // during the wait.
            Play.Find("CanvasMainMenu/" + name).GetComponent<TMP_Text>().text = "";
            Play.Run("wait 1");
            // Seconds are truncated and the text may have been written up to a frame earlier, so
            // left − 1 through left + 1 are all accepted.
            long left = (long)(target - DateTime.Now).TotalSeconds;
            Assert.Contains(Text("CanvasMainMenu/" + name), new[] { left - 1, left, left + 1 }.Select(s => label + UtilityCode.GetTimeTextChar(s)));
        }

        // Opening the 7-day panel sets the checked-today flag, which the day change must clear.
        Play.Run("click CanvasMainMenu/Login7DButton");
        Assert.True(ES3.Load<bool>("HAS_CHECK_DAILY_LOGIN_7D_TODAY"));
        int day = 0, week = 0, month = 0, year = 0, resetDay = 0;
        var rt = RealTimeManager.I;
        rt.onDayChangeRT.AddListener(() => day++); rt.onWeekChangeRT.AddListener(() => week++);
        rt.onMonthChangeRT.AddListener(() => month++); rt.onYearChangeRT.AddListener(() => year++);
        GameManager.I.onResetDay.AddListener(() => resetDay++);
        // The private field is looked up by name through reflection. If the field is renamed,
        // GetField gives null and SetValue throws.
        var lastChecked = typeof(RealTimeManager).GetField("lastCheckedDate", BindingFlags.NonPublic | BindingFlags.Instance);
        // An older last-checked date makes the next check see a day change.
        lastChecked.SetValue(rt, Today.AddDays(-1));
        Play.Run("wait 1");
        // Exactly one day event and one reset-day event fire during that second, not one per
        // check.
        Assert.Equal((1, 1), (day, resetDay));
        // The week, month and year events fire only when today starts such a period. On a Sunday
        // that is 1 March, the tuple is (1, 1, 0).
        Assert.Equal((Today.DayOfWeek == DayOfWeek.Sunday ? 1 : 0, Today.Day == 1 ? 1 : 0, Today.DayOfYear == 1 ? 1 : 0), (week, month, year));
        Assert.False(ES3.Load<bool>("HAS_CHECK_DAILY_LOGIN_7D_TODAY"));
        Assert.Contains("AutoPopup/Text \"Hari baru!", Play.Show());
        Play.Run("wait 1");
        // Another second adds no day event, so the stored date has moved to today.
        Assert.Equal(1, day);

        // Going back thirteen months crosses every kind of boundary at once.
        lastChecked.SetValue(rt, Today.AddMonths(-13));
        // Day is not cleared, so it goes from 1 to 2, and each other counter must read 1: one
        // event per change, however many periods were skipped.
        week = month = year = 0;
        Play.Run("wait 1");
        Assert.Equal((2, 1, 1, 1), (day, week, month, year));
    }

    [Fact]
    public void EnergyRechargesOnlineAndOfflineAndRefillsByGemsOrAd()
    {
        Play.Start();
        Play.Run("wait 3");
        Play.Run("click CanvasMainMenu/Energy");
        // A new save starts full at 5 energy, so no next-energy countdown is shown.
        Assert.Equal(5, EnergyManager.I.Energy);
        Assert.DoesNotContain("NextEnergy", Play.Show());

        // Energy is 1 and the exit was 130 seconds ago. At 60 seconds per point, two points come
        // back (1 + 2 = 3) and 10 seconds carry over.
        StartWith(null, ("ENERGY", 1L), ("RECHARGE_ENERGY_TIME", 0L), ("EXIT_TIME", DateTime.Now.AddSeconds(-130)));
        Assert.Equal(3, EnergyManager.I.Energy);
        Play.Run("click CanvasMainMenu/Energy");
        // The price is 5 gems per missing point: 2 missing cost 10 here, and 1 missing costs 5
        // below.
        Assert.Equal("10 <sprite name=GEM>", Text("UIManager/RechargeEnergy/Price"));
        // The 10 carried seconds plus the three-second startup wait give about 13; the range
        // allows for slower starts.
        Assert.InRange(EnergyManager.I.RechargeTime, 10, 25);
        Play.Run("wait 1");
        // The text counts down to the next point as 00:ss; with 14 seconds elapsed it reads 00:46.
        Assert.Equal($"00:{60 - EnergyManager.I.RechargeTime:D2}", Text("UIManager/RechargeEnergy/NextEnergy"));
        // Sixty seconds cover the rest of the recharge and add one point.
        Play.Run("wait 60");
        Assert.Equal(4, EnergyManager.I.Energy);
        Play.Run("click UIManager/RechargeEnergy/Close");
        Play.Run("click CanvasMainMenu/Energy");
        Assert.Equal("5 <sprite name=GEM>", Text("UIManager/RechargeEnergy/Price"));
        Play.Run("click UIManager/RechargeEnergy/PayGem");
        // Paying refills to 5 and takes 5 of the new save's 50 gems.
        Assert.Equal((5L, 45L), (EnergyManager.I.Energy, Amount(CurrencyType.GEM)));
        Assert.DoesNotContain("NextEnergy", Play.Show());

        // Energy and gems are set directly. 45 − 40 leaves 5 gems, short of the 15 that three
        // missing points cost.
        EnergyManager.I.Energy = 2;
        CurrencyManager.I.IncreaseCurrency(CurrencyType.GEM, -40);
        Play.Run("click UIManager/RechargeEnergy/Close");
        Play.Run("click CanvasMainMenu/Energy");
        Play.Run("click UIManager/RechargeEnergy/PayGem");
        Assert.Contains("Not Enough Gem", Text("UIManager/PopUpMessage/Message"));
        // A refused payment neither charges gems nor refills energy.
        Assert.Equal((2L, 5L), (EnergyManager.I.Energy, Amount(CurrencyType.GEM)));
        Play.Run("click UIManager/RechargeEnergy/WatchAd");
        // The ad refills to full with no gem cost.
        Assert.Equal(5, EnergyManager.I.Energy);

        // The HUD shows a recharge at once.
        EnergyManager.I.Energy = 2;
        // Energy is 2 again, and the test goes into gameplay to watch the HUD.
        Play.Run("click UIManager/RechargeEnergy/Close");
        Play.Run("click CanvasMainMenu/Play");
        Play.Run("wait 2");
        Assert.Contains("CurrencyBar/ENERGY \"2\"", Play.Show());
        // About 61 seconds give one recharge, and the HUD bar shows 3 without any panel being
        // reopened.
        Play.Run("wait 61");
        Assert.Contains("CurrencyBar/ENERGY \"3\"", Play.Show());
    }

    [Fact]
    public void FreeGemAdGivesEachMilestoneInTurnAndKeepsItsPlace()
    {
        const string ad = "UIManager/PremiumShop/FreeGemAdContent/FreeGemAd/";
        // Waits first, so the helper works both right after Play.Start and after a restart on the
        // same save.
        void OpenTab()
        {
            Play.Run("wait 3");
            Play.Run("click CanvasMainMenu/Play");
            Play.Run("wait 2");
            Play.Run("click CanvasHUD/Shop");
            Play.Run("click UIManager/PremiumShop/FreeGemTab");
        }
        Play.Start();
        OpenTab();
        var canvas = Play.Find(ad).GetComponent<CanvasFreeGemAd>();
        // The fourth milestone is the 50-gem one.
        Assert.Equal("50 <sprite name=GEM>", Text(ad + "Point4/Gems"));
        // Before any ad is watched, the next reward is 10 and the bar is empty.
        Assert.Equal(("10", 0f), (Text(ad + "CurReward"), canvas.barGemProgression.fillAmount));
        Play.Run("click " + ad + "WatchAd");
        // 50 + 10 = 60.
        Assert.Equal(60, Amount(CurrencyType.GEM));
        // One ad reached the first milestone: the bar is at 0.34 and the last point keeps its
        // special colour.
        Assert.Equal(("20", 0.34f), (Text(ad + "CurReward"), canvas.barGemProgression.fillAmount));
        Assert.Equal(new Color[] { canvas.hasReachedColor, canvas.hasNotReachedColor, canvas.hasNotReachedColor, canvas.rewardSpecialColor },
            canvas.milestonePointsGemProgression.Select(p => p.color));
        Play.Run("quit");

        // Restarting on the same folder keeps the count of ads watched.
        Play.Start(Play.SaveDir);
        OpenTab();
        canvas = Play.Find(ad).GetComponent<CanvasFreeGemAd>();
        Assert.Equal("20", Text(ad + "CurReward"));
        // Three more ads pay 20, 30 and 50, so 60 + 100 = 160. The 30 follows from the total and
        // the two known rewards.
        for (int i = 0; i < 3; i++) Play.Run("click " + ad + "WatchAd");
        Assert.Equal(160, Amount(CurrencyType.GEM));
        // After the fourth milestone the cycle starts over: the next reward is 10 and the saved
        // count is back to 0.
        Assert.Equal(("10", 0), (Text(ad + "CurReward"), ES3.Load<int>("WATCH_FREE_GEM_AD_AMOUNT")));
        // The first three points return to the not-reached colour for the new cycle.
        Assert.All(canvas.milestonePointsGemProgression.Take(3), p => Assert.Equal((Color)canvas.hasNotReachedColor, p.color));
    }
}
