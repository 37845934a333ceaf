// [missions] scene parts: the progress utilities joined to the game's events (Boot), and CanvasMission on the HUD with its
// group tabs, the mission card prefab, the daily and weekly reward chains and the challenge and achievement big rewards.
using System.Linq;
using CyneTro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class MissionScene
{
    /// <summary>Boot scene parts: one MissionProgressionUtility per mission, joined to the event that moves it.</summary>
    public static void BuildBoot(UIManager ui, Content c)
    {
        // The managers are found including inactive ones, so they must already exist in Boot.
        var missions = Object.FindObjectOfType<MissionManager>(true).transform;
        var currencies = Object.FindObjectOfType<CurrencyManager>(true);
        var gacha = Object.FindObjectOfType<GachaManager>(true);
        // Progress makes a utility named after the mission id under MissionManager and looks up
        // its MissionSo. An id that is missing, or an entry that is not a MissionSo, fails here.
        MissionProgressionUtility Progress(string id)
        {
            var p = Add<MissionProgressionUtility>(id, missions);
            p.missionSo = (MissionSo)c.missionDb.baseItemList[id];
            return p;
        }
        Wire(currencies.onSpendGem, Progress("MISSION_SPEND_GEM"), "OnUpdateMissionProgress");
        Wire(currencies.onSpendMoney, Progress("MISSION_SPEND_MONEY"), "OnUpdateMissionProgress");
        // Every gacha start adds exactly 1 to both gacha missions, whether the pull was single or
        // multiple.
        Wire(gacha.onStartGacha, Progress("MISSION_GACHA"), "OnUpdateMissionProgress", 1L);
        Wire(gacha.onStartGacha, Progress("MISSION_GACHA_MORE"), "OnUpdateMissionProgress", 1L);
    }

    /// <summary>Gameplay scene parts: CanvasMission opened from a HUD button.</summary>
    public static void Build(Content c)
    {
        var m = Ui<CanvasMission>("CanvasMission", GameplayScene.Hud, false);
        m.gameObject.AddComponent<DisableHUDTag>();
        Text(m.transform, "Title", "Misi");
        m.itemParent = Ui("List", m.transform).transform;
        // Card builds the mission card prefab once, through Host.Asset.
        m.itemPrefab = Card();
        m.resetDailyText = Reset(m.transform, "ResetDaily", "Reset harian: ", RealTimeResetType.DAILY);
        m.resetWeeklyText = Reset(m.transform, "ResetWeekly", "Reset mingguan: ", RealTimeResetType.WEEKLY);
        // The daily chain has milestones at 10 and 20 daily points. The weekly chain has
        // milestones at 10 and 30 weekly points.
        m.missionBigRewardChainDaily = Chain(m.transform, "DailyChain", c, CurrencyType.MISSION_POINT_DAILY, MissionGroupType.DAILY,
            (10, new BaseItemData(c.currencies[CurrencyType.GEM], 10)), (20, new BaseItemData(c.currencies[CurrencyType.GACHA_COUPON_PREMIUM], 1)));
        m.missionBigRewardChainWeekly = Chain(m.transform, "WeeklyChain", c, CurrencyType.MISSION_POINT_WEEKLY, MissionGroupType.WEEKLY,
            (10, new BaseItemData(c.currencies[CurrencyType.MONEY], 200)), (30, new BaseItemData(c.currencies[CurrencyType.GEM], 30)));
        // Each big reward is claimable at 10 points of its currency. The challenge reward gives
        // two items and the achievement reward gives one.
        m.challengeBigRewardUI = BigReward(m.transform, "ChallengeBigReward", "Kumpulkan [X] poin tantangan", c, CurrencyType.MISSION_POINT_CHALLENGE, 10,
            new BaseItemData(c.currencies[CurrencyType.GEM], 50), new BaseItemData(c.currencies[CurrencyType.GACHA_COUPON_PREMIUM], 1));
        m.achievementBigRewardUI = BigReward(m.transform, "AchievementBigReward", "Kumpulkan [X] poin prestasi", c, CurrencyType.MISSION_POINT_ACHIEVEMENT, 10,
            new BaseItemData(c.currencies[CurrencyType.GEM], 100));
        Button(m.transform, "Close", "Close", m.gameObject, "SetActive", false);

        // Last child: its OnEnable taps the first tab once everything else in the canvas is awake.
        var tabs = Ui<TabgroupButton>("Tabs", m.transform);
        // Tabs are made in this order from (name, label, method) tuples, and each calls its
        // handler on CanvasMission, so the first listed tab is the one the note above refers to.
        tabs.buttons = new[] { ("Challenge", "Tantangan", "OnChallengeMissionClick"), ("Daily", "Harian", "OnDailyMissionClick"),
            ("Weekly", "Mingguan", "OnWeeklyMissionClick"), ("Achievement", "Prestasi", "OnAchievementMissionClick") }
            .Select(t => Button(tabs.transform, t.Item1, t.Item2, m, t.Item3)).ToList();
        // The selection marker is a RectTransform that starts inactive.
        tabs.iconSelected = (RectTransform)Ui("Selected", tabs.transform, false).transform;
        Text(tabs.iconSelected, "Text", "^");

        // The HUD button only activates the canvas. The tab group then takes care of selecting the
        // first tab.
        var open = Button(GameplayScene.Hud, "Missions", "Misi", m.gameObject, "SetActive", true);
        open.gameObject.AddComponent<HUDTag>();
    }

    static GameObject Reset(Transform parent, string name, string label, RealTimeResetType type)
    {
        // The reset text has a label from Str and counts down to the given reset type.
        var text = Text(parent, name).gameObject.AddComponent<RealtimeResetText>();
        text.defaultTextLoc = Str(label);
        text.realTimeResetType = type;
        return text.gameObject;
    }

    /// <summary>
    /// Reward builds a card with a name, an amount and an icon. Pass active false to start it
    /// hidden.
    /// </summary>
    static RewardItemCardUI Reward(Transform parent, string name, bool active = true)
    {
        var r = Ui<RewardItemCardUI>(name, parent, active);
        r.itemNameText = Text(r.transform, "Name");
        r.itemAmountText = Text(r.transform, "Amount");
        r.itemIcon = Ui<Image>("Icon", r.transform);
        return r;
    }

    /// <summary>The mission card prefab: description, progress and slider, one reward or a list of them, Do, Claim or Claimed.</summary>
    static UIMissionCard Card() => Host.Asset(() =>
    {
        var card = Ui<UIMissionCard>("MissionCard");
        // A BaseCanvasItemList on the card itself holds the list of several rewards next to the
        // single rewardUI.
        var list = card.gameObject.AddComponent<BaseCanvasItemList>();
        card.missionDescText = Text(card.transform, "Description");
        card.missionProgressText = Text(card.transform, "Progress");
        card.missionProgressSlider = Ui<Slider>("Slider", card.transform);
        card.rewardUI = Reward(card.transform, "Reward");
        list.itemParent = Ui("Rewards", card.transform).transform;
        list.itemPrefab = UiCanvases.RewardCard();
        card.doMissionBtn = Button(card.transform, "Do", "Kerjakan", card, "OnDoMissionBtn").gameObject;
        card.claimBtn = Button(card.transform, "Claim", "Klaim", card, "OnClaimBtn").gameObject;
        card.labelClaimed = Text(card.transform, "Claimed", "Sudah diklaim").gameObject;
        card.dimmedClaimed = Ui<Image>("Dimmed", card.transform).gameObject;
        return card;
    });

    /// <summary>A reward chain over one mission-point currency: a button per milestone with its reward preview, red dot and claimed mark.</summary>
    static UIMissionBigRewardChain Chain(Transform parent, string name, Content c, CurrencyType points, MissionGroupType group, params (long req, BaseItemData reward)[] steps)
    {
        // The chain starts inactive.
        var chain = Ui<UIMissionBigRewardChain>(name, parent, false);
        chain.curSo = c.currencies[points];
        chain.missionGroupType = group;
        chain.missionPointIcon = Ui<Image>("Icon", chain.transform);
        chain.missionPointText = Text(chain.transform, "Points");
        chain.missionBigRewardProgressSlider = Ui<Slider>("Slider", chain.transform);
        // The slider's maximum is the last milestone's requirement, so steps must be given in
        // ascending order and must not be empty, since Last throws on an empty array. For the
        // daily chain the maximum is 20.
        chain.missionBigRewardProgressSlider.maxValue = steps.Last().req;
        chain.UIMissionBigRewardChainButtons = steps.Select((s, i) =>
        {
            // Buttons are named Chest1, Chest2 and so on, labelled with their required value, and
            // keep that value and their reward.
            var b = Button(chain.transform, "Chest" + (i + 1), s.req.ToString()).gameObject.AddComponent<UIMissionBigRewardChainButton>();
            b.valueReq = s.req;
            b.rewardData = s.reward;
            b.notifRed = Text(b.transform, "RedDot", "!").gameObject;
            b.claimedGo = Text(b.transform, "Claimed", "Sudah diklaim").gameObject;
            // The reward preview on each button starts hidden.
            b.rewardItemCardUI = Reward(b.transform, "Reward", false);
            return b;
        }).ToArray();
        return chain;
    }

    /// <summary>A big reward over one mission-point currency: "[X]" in its text, progress, and a claim at reqVal giving all its rewards.</summary>
    static UIMissionChallengeBigReward BigReward(Transform parent, string name, string desc, Content c, CurrencyType points, long req, params BaseItemData[] rewards)
    {
        var big = Ui<UIMissionChallengeBigReward>(name, parent, false);
        // descTextLoc keeps the template with "[X]", while descText starts out showing that raw
        // text.
        big.descTextLoc = Str(desc);
        big.descText = Text(big.transform, "Description", desc);
        big.curSo = c.currencies[points];
        big.reqVal = req;
        big.missionPointIcon = Ui<Image>("Icon", big.transform);
        big.missionPointText = Text(big.transform, "Points");
        big.progressText = Text(big.transform, "Progress");
        big.missionBigRewardProgressSlider = Ui<Slider>("Slider", big.transform);
        big.claimableGo = Button(big.transform, "Claim", "Klaim", big, "OnClaimBtn").gameObject;
        big.allRewards = rewards.Select((r, i) =>
        {
            var ui = Reward(big.transform, "Reward" + (i + 1));
            // initOnEnable is set and baseItemData is given, so each reward card has its data to
            // show when it is enabled.
            ui.initOnEnable = true;
            ui.baseItemData = r;
            return (BaseItemUI)ui;
        }).ToArray();
        return big;
    }
}
