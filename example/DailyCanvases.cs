// The [daily] parts of the scenes: day-change and offline wiring and the free gem ad track (Boot), and the
// menu's reset countdowns, energy button and 7-day, 28-day and 10-day streak login panels (Menu).
using System.Linq;
using CyneTro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Adds daily-reset, offline and free gem ad wiring to Boot and the login panels to the menu; both
/// methods rely on objects that other builders made first.
/// </summary>
static class DailyCanvases
{
    public static void BuildBoot(UIManager ui, Content c)
    {
        // FindObjectOfType with true also finds inactive objects; the managers, UIManager's popup
        // canvas and UiCanvases.PremiumShop must already exist, since a missing one gives null and
        // the calls below then throw.
        var realTime = Object.FindObjectOfType<RealTimeManager>(true);
        // Wired without a fixed argument, unlike the two day-change listeners, which pass null.
        Wire(realTime.onOfflineReward, Object.FindObjectOfType<EnergyManager>(true), "CalculateEnergyIncreaseOfflineReward");
        Wire(realTime.onDayChangeRT, Object.FindObjectOfType<GameManager>(true), "OnResetDay", null);
        var listener = realTime.gameObject.AddComponent<RealTimeDailyResetListener>();
        Wire(realTime.onDayChangeRT, listener, "OnDailyReset", null);
        // The popup text is set before the popup is activated; listeners run in the order added,
        // so the popup shows the new-day message.
        Wire(listener.onDailyReset, ui.canvasPopupAutoDissapear.text, "set_text", "Hari baru! Hadiah harian bisa diklaim lagi.");
        Wire(listener.onDailyReset, ui.canvasPopupAutoDissapear.gameObject, "SetActive", true);

        // The ad goes inside the premium shop's free gem area, so UiCanvases.Build must have run
        // first.
        var content = UiCanvases.PremiumShop.GetComponent<CanvasPremiumShop>().freeGemAdContent.transform;
        var ad = Ui<CanvasFreeGemAd>("FreeGemAd", content);
        ad.gemItemSo = c.currencies[CurrencyType.GEM];
        // The milestone arrays line up by index with the four point images made below: the third
        // pairs 30 gems with a bar fill of 0.67, and the fourth, 50 gems at fill 1, is the special
        // milestone.
        ad.gemRewardPerMilestone = new long[] { 10, 20, 30, 50 };
        ad.barGemProgressionFillAmount = new[] { 0f, 0.34f, 0.67f, 1f };
        ad.hasNotReachedColor = new Color32(120, 120, 120, 255);
        ad.hasReachedColor = new Color32(80, 200, 80, 255);
        ad.rewardSpecialColor = new Color32(255, 180, 0, 255);
        ad.curGemRewardText = Text(ad.transform, "CurReward");
        ad.barGemProgression = Ui<Image>("Bar", ad.transform);
        ad.milestonePointsGemProgression = Enumerable.Range(1, 4).Select(i =>
        {
            var point = Ui<Image>("Point" + i, ad.transform);
            Text(point.transform, "Gems");
            return point;
        }).ToArray();
        ad.specialMilestonePoints = new[] { ad.milestonePointsGemProgression[3] };
        Button(ad.transform, "WatchAd", "Tonton Iklan", ad, "OnWatchAd");
    }

    public static void BuildMenu(Transform menu, Content c)
    {
        // One countdown text per reset period, each given its reset type and its label text.
        foreach (var (type, name, label) in new[] { (RealTimeResetType.WEEKLY, "WeeklyReset", "Reset mingguan dalam "),
                     (RealTimeResetType.MONTHLY, "MonthlyReset", "Reset bulanan dalam "), (RealTimeResetType.YEARLY, "YearlyReset", "Reset tahunan dalam ") })
        {
            var reset = Text(menu, name).gameObject.AddComponent<RealtimeResetText>();
            reset.realTimeResetType = type;
            reset.defaultTextLoc = Str(label);
        }

        var energy = Button(menu, "Energy", "Energi +");
        // Button adds no listener for the energy button; its click is wired here to the recharge
        // utility added to the same object.
        Wire(energy.onClick, energy.gameObject.AddComponent<OpenRechargeEnergyUtility>(), "OpenRechargeEnergyCanvas");

        BaseItemDatas Rewards(params (CurrencyType type, long amount)[] r) =>
            new BaseItemDatas { baseItemDatas = r.Select(x => new BaseItemData(c.currencies[x.type], x.amount)).ToArray() };
        var money = CurrencyType.MONEY; var gem = CurrencyType.GEM;

        // Day d of the 7-day login gives 100 × d money, so day 3 gives 300, while day 7 gives 50
        // gems instead.
        Panel<CanvasBaseDailyLogin>(menu, "Login7D", "Login 7 Hari", DailyLoginType.DAILY_LOGIN_7D, null,
            Enumerable.Range(1, 7).Select(d => d == 7 ? Rewards((gem, 50)) : Rewards((money, 100 * d))).ToArray());
        // Days 7, 14, 21 and 28 give 20 gems; every other day gives 50 money.
        Panel<CanvasDailyLogin28>(menu, "Login28D", "Login 28 Hari", DailyLoginType.DAILY_LOGIN_28D, null,
            Enumerable.Range(1, 28).Select(d => d % 7 == 0 ? Rewards((gem, 20)) : Rewards((money, 50))).ToArray());

        // The init action must create the ScrollRect: Panel places this panel's days in a Content
        // object under scrollRect, so without it Panel would fail.
        var streak = Panel<CanvasDailyLoginStreak10D>(menu, "Streak10D", "Streak 10 Hari", DailyLoginType.DAILY_LOGIN_STREAK_10D,
            s => s.scrollRect = Ui<ScrollRect>("Scroll", s.transform),
            Enumerable.Range(1, 10).Select(d => Rewards((money, 100))).ToArray());
        // The Content object that holds the ten day slots.
        streak.contentParent = (RectTransform)streak.dailyLoginRwdBtns[0].transform.parent;
        streak.listSpecialRewardStreakData = new[] { Rewards((gem, 100)), Rewards((CurrencyType.GACHA_COUPON_PREMIUM, 2)) }.ToList();
        streak.defaultSpecialRewardDataData = Rewards((gem, 30));
        foreach (var day in streak.dailyLoginRwdBtns)
            day.gameObject.AddComponent<DailyLoginReward10DStreak>().brokenStreakGo = Text(day.transform, "Broken", "Streak putus!").gameObject;
        // Index 9 is the tenth day, the slot marked as the special reward.
        streak.specialRewardBtn = streak.dailyLoginRwdBtns[9];
        streak.specialRewardBtn.GetComponent<DailyLoginReward10DStreak>().isSpecialReward = true;
        streak.specialRewardLabel = Text(streak.specialRewardBtn.transform, "Special", "Hadiah Spesial").gameObject;

        // The recover panel starts inactive under the streak panel and hides itself again when it
        // raises onClose.
        var recover = Ui<CanvasDailyLoginStreakRecover>("Recover", streak.transform, false);
        recover.canvasDLS10D = streak;
        recover.defaultGemPrice = 10;
        recover.increaseDayGemPrice = 5;
        recover.gemPriceText = Text(recover.transform, "Price");
        Button(recover.transform, "PayGem", "Bayar Gem", recover, "OnPayGemClick");
        Button(recover.transform, "Reset", "Mulai dari awal", recover, "OnResetStreakClick");
        Wire(recover.onClose, recover.gameObject, "SetActive", false);
        streak.canvasDailyLoginStreakRecover = recover;
    }

    /// <summary>A login panel opened from the menu: one slot a day (day text, rewards, markers, claim button).</summary>
    static T Panel<T>(Transform menu, string name, string label, DailyLoginType type, System.Action<T> init, BaseItemDatas[] rewards) where T : CanvasBaseDailyLogin
    {
        // Built inactive; the menu button added at the end opens it, and its Close button hides
        // it.
        var panel = Ui<T>(name, menu, false);
        panel.dailyLoginType = type;
        init?.Invoke(panel);
        var days = panel is CanvasDailyLoginStreak10D s ? Ui("Content", s.scrollRect.transform).transform : panel.transform;
        // One reward card prefab from Host.Asset is shared by every day's item list.
        var prefab = Host.Asset(() =>
        {
            var card = Ui<RewardItemCardUI>("Reward");
            card.itemNameText = Text(card.transform, "Name");
            card.itemAmountText = Text(card.transform, "Amount");
            return card;
        });
        panel.dailyLoginRwdBtns = rewards.Select((r, i) =>
        {
            // Days stack 100 units apart going down: day 1 at 0, day 2 at -100, day 7 at -600.
            var day = Ui<DailyLoginRewardBtn>("Day" + (i + 1), days);
            ((RectTransform)day.transform).anchoredPosition = new Vector2(0, -100 * i);
            day.canvasBaseDailyLogin = panel;
            day.dailyLoginType = type;
            day.rewardDatas = r;
            day.dayText = Text(day.transform, "Day");
            day.baseCanvasItemList = Ui<BaseCanvasItemList>("Rewards", day.transform);
            day.baseCanvasItemList.itemParent = day.baseCanvasItemList.transform;
            day.baseCanvasItemList.itemPrefab = prefab;
            day.indicatorLockedGo = Text(day.transform, "Locked", "Terkunci").gameObject;
            day.indicatorCanClaimGo = Text(day.transform, "CanClaim", "Bisa diklaim!").gameObject;
            day.indicatorClaimedGo = Text(day.transform, "Claimed", "Sudah diklaim").gameObject;
            // The claim button gets no listener here; it is handed to the slot through its button
            // field.
            day.button = Button(day.transform, "Claim", "Klaim");
            return day;
        }).ToArray();
        Button(panel.transform, "Close", "Tutup", panel.gameObject, "SetActive", false);
        Button(menu, name + "Button", label, panel.gameObject, "SetActive", true);
        return panel;
    }
}
