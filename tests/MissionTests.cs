// [missions] jobs: progress from game events, lists and claims with challenge rotation, reward chain and big rewards,
// saved state; the loop and cap rules.
using System.Linq;
using System.Threading.Tasks;
using CyneTro;
using UnityEngine;
using Xunit;
using static CyneTro.MissionGroupType;

/// <summary>
/// Drives gacha pulls and shop purchases in gameplay and checks missions through MissionManager's
/// per-group dictionaries and the mission canvas. Pull and ClaimDailyPull are the shared setup.
/// Pull resets drawnGems and adds GachaTests.DrawnGems after each pull, so gem totals asserted
/// later are a fixed base plus whatever the pulls drew. State flattens each group's progress, loop
/// count and claim state, plus the current challenge keys, into strings used both to check progress
/// and to compare before and after a restart. Card looks up a mission card by id and returns its
/// path for click commands.
/// </summary>
public class MissionTests
{
    const string M = "CanvasHUD/CanvasMission/", G = "CanvasHUD/CanvasGacha/";
    static MissionManager Mm => MissionManager.I;
    /// <summary>
    /// Dictionary keys carry the MISSION_ prefix, and callers pass the bare part.
    /// </summary>
    static MissionData Data(MissionGroupType g, string id) => Mm.GetMissionDataDict(g)["MISSION_" + id];
    static long Amount(CurrencyType t) => CurrencyManager.I.GetCurValAmount(t);
    /// <summary>
    /// Single throws when the id has no card or more than one, so each lookup also checks the card
    /// is listed exactly once.
    /// </summary>
    static string Card(string id) => Host.PathOf(Play.Find(M + "List").GetComponentsInChildren<UIMissionCard>().Single(c => c.baseItemData.id == "MISSION_" + id).gameObject);
    /// <summary>
    /// Groups come in a fixed order followed by the sorted challenge keys, so two calls compare
    /// element by element.
    /// </summary>
    static string[] State() => new[] { DAILY, WEEKLY, CHALLENGE, ACHIEVEMENT }.SelectMany(g => Mm.GetMissionDataDict(g).Values
        .Select(d => $"{g} {d.id} {d.curProgressValue} {d.loopAmount} {d.rewardClaimState}")).Concat(Mm.curChallengeMissionDataDicts.Keys.OrderBy(k => k)).ToArray();

    /// <summary>
    /// Static, so the gems drawn by the latest Pull are visible to the test body.
    /// </summary>
    static long drawnGems;

    static void Pull(int times)
    {
        drawnGems = 0;
        Play.Run("click CanvasHUD/Gacha");
        // The skip-animation toggle is flipped once before the loop. Each pull still waits 2 s and
        // then exits the animation UI.
        Play.Run("toggle " + G + "SkipAnimation");
        for (int i = 0; i < times; i++) { Play.Run("click " + G + "Content/GACHA_1X"); Play.Run("wait 2"); drawnGems += GachaTests.DrawnGems; Play.Run("click CanvasHUD/GachaAnimationUI/Exit"); }
        Play.Run("click " + G + "Close");
    }

    /// <summary>Pulls, opens the missions and claims the daily pull mission (10 daily points).</summary>
    static void ClaimDailyPull(int pulls)
    {
        WorldTests.ToGameplay();
        Pull(pulls);
        Play.Run("click CanvasHUD/Missions");
        Play.Run("click " + M + "Tabs/Daily");
        Play.Run("click " + Card("GACHA") + "/Claim");
    }

    [Fact]
    public void SpendingAndPullingMoveEveryMissionOfTheirTypeInEveryGroup()
    {
        WorldTests.ToGameplay();
        Pull(1);
        GameplayScene.Player.transform.position = new Vector3(8, 0, -8);
        Play.Run("wait 0.1");
        Play.Run("key E");
        Play.Run("wait 0.1");
        Play.Run("click CanvasHUD/CanvasEqShop/List/AreaRow(Clone)/Item2/Buy");
        // Keeps group, id and progress of the first nine entries. The one pull spent 5 gems and
        // the shop item 50 money, and every GACHA and SPEND mission in each group that has one
        // moved by that amount.
        Assert.Equal(new[] { "DAILY MISSION_SPEND_GEM 5", "DAILY MISSION_GACHA 1", "WEEKLY MISSION_SPEND_MONEY 50", "WEEKLY MISSION_GACHA 1", "CHALLENGE MISSION_SPEND_GEM 5",
            "CHALLENGE MISSION_SPEND_MONEY 50", "CHALLENGE MISSION_GACHA 1", "CHALLENGE MISSION_GACHA_MORE 1", "ACHIEVEMENT MISSION_SPEND_GEM 5" },
            State().Take(9).Select(s => string.Join(' ', s.Split(' ').Take(3))));
    }

    [Fact]
    public void TabsListCardsClaimsGiveTheLoopRewardAndChallengesRotate()
    {
        // Three pulls show 15/5 on the daily gem card, past its target and still claimable.
        // Claiming the pull mission gives 10 daily points.
        ClaimDailyPull(3);
        var shown = Play.Show();
        Assert.Contains(Card("SPEND_GEM") + "/Description \"Spend 5 gems\"", shown);
        Assert.Contains(Card("SPEND_GEM") + "/Progress \"15/5\"", shown);
        Assert.Contains(Card("SPEND_GEM") + "/Claim \"Klaim\"", shown);
        Assert.Contains(Card("GACHA") + "/Reward/Amount \"10X\"", shown);
        Assert.Contains(Card("GACHA") + "/Claimed \"Sudah diklaim\"", shown);
        Assert.Equal((10L, RewardClaimState.ALREADY_CLAIMED), (Amount(CurrencyType.MISSION_POINT_DAILY), Data(DAILY, "GACHA").rewardClaimState));
        Play.Run("click " + M + "Tabs/Weekly");
        Assert.Contains(Card("SPEND_MONEY") + "/Do \"Kerjakan\"", Play.Show());
        // The pull challenge at its last loop (req 3 reaches its max 3): never drawn again, so the other three are current.
        Data(CHALLENGE, "GACHA").loopAmount = 2;
        Mm.curChallengeMissionDataDicts.Clear();
        Mm.Set3ChallengeMission();
        Play.Run("click " + M + "Tabs/Challenge");
        Assert.Equal(3, Play.Find(M + "List").transform.childCount);
        Assert.Contains(Card("GACHA_MORE") + "/Rewards/RewardCard(Clone)#2/Amount \"10X\"", Play.Show());
        Play.Run("click " + Card("GACHA_MORE") + "/Claim");
        // Claiming moves each challenge to loop 1. The gem requirement grows from 5 to 10 and its
        // progress resets to 0, while the set stays at three without the pull challenge.
        Play.Run("click " + Card("SPEND_GEM") + "/Claim");
        Assert.Equal((45L + drawnGems, 15L), (Amount(CurrencyType.GEM), Amount(CurrencyType.MISSION_POINT_CHALLENGE)));
        shown = Play.Show();
        Assert.Contains(Card("SPEND_GEM") + "/Description \"Spend 10 gems\"", shown);
        Assert.Contains(Card("SPEND_GEM") + "/Progress \"0/10\"", shown);
        Assert.Contains(Card("GACHA_MORE") + "/Do", shown);
        Assert.Equal((1, 1, 3), (Data(CHALLENGE, "SPEND_GEM").loopAmount, Data(CHALLENGE, "GACHA_MORE").loopAmount, Mm.curChallengeMissionDataDicts.Count));
        Assert.DoesNotContain("MISSION_GACHA", Mm.curChallengeMissionDataDicts.Keys);

        // Not infinite, the gem challenge ends after this loop: its claim has nothing left to draw, so its card goes,
        // and the set stays at the two left instead of redrawing for ever.
        Data(CHALLENGE, "SPEND_GEM").missionGroupTypeData.isInfiniteLoop = false;
        // Progress is set straight to the target. Switching tabs away and back rebuilds the cards,
        // so the Claim button appears.
        Data(CHALLENGE, "SPEND_GEM").curProgressValue = 10;
        Play.Run("click " + M + "Tabs/Daily");
        Play.Run("click " + M + "Tabs/Challenge");
        // Runs in a task with a 5 s limit, so a redraw that never ends fails the test instead of
        // hanging it.
        Assert.True(Task.Run(() => Play.Run("click " + Card("SPEND_GEM") + "/Claim")).Wait(5000));
        Assert.Equal((2, 2), (Mm.curChallengeMissionDataDicts.Count, Play.Find(M + "List").transform.childCount));
        Mm.curChallengeMissionDataDicts.Clear();
        Assert.True(Task.Run(Mm.Set3ChallengeMission).Wait(5000));
        // Drawing from scratch gives only the two still available: GACHA is at its last loop and
        // SPEND_GEM has finished.
        Assert.Equal(new[] { "MISSION_GACHA_MORE", "MISSION_SPEND_MONEY" }, Mm.curChallengeMissionDataDicts.Keys.OrderBy(k => k));
    }

    [Fact]
    public void ChainButtonsAndBigRewardsClaimAtTheirPoints()
    {
        // One pull plus the claim gives 10 points, which is enough for Chest1 only, so only Chest1
        // shows a red dot. Two clicks pay once, because a claimed chest ignores further clicks.
        ClaimDailyPull(1);
        var shown = Play.Show();
        Assert.Contains(M + "DailyChain/Points \"10\"", shown);
        Assert.Contains(M + "DailyChain/Chest1/RedDot \"!\"", shown);
        Assert.DoesNotContain("Chest2/RedDot", shown);
        Play.Run("click " + M + "DailyChain/Chest1");
        Play.Run("click " + M + "DailyChain/Chest1");
        Assert.Equal(55 + drawnGems, Amount(CurrencyType.GEM));
        Assert.Contains(M + "DailyChain/Chest1/Claimed", Play.Show());
        Assert.Contains(M + "DailyChain/Chest1/Reward/Amount \"10X\"", Play.Show());
        // The claim is saved: after a restart the chest starts claimed and pays nothing more.
        Play.Run("quit");
        WorldTests.ToGameplay(Play.SaveDir);
        Play.Run("click CanvasHUD/Missions");
        Play.Run("click " + M + "Tabs/Daily");
        Assert.Contains(M + "DailyChain/Chest1/Claimed", Play.Show());
        Play.Run("click " + M + "DailyChain/Chest1");
        Assert.Equal(55 + drawnGems, Amount(CurrencyType.GEM));
        Play.Run("click " + M + "Tabs/Challenge");
        Assert.Contains(M + "ChallengeBigReward/Description \"Kumpulkan 10 poin tantangan\"", Play.Show());
        Assert.DoesNotContain(M + "ChallengeBigReward/Claim", Play.Show());
        // Ten points meet the 10 in the description. The claim spends them all, pays 50 gems (105
        // - 55) and one premium coupon, and hides the button again.
        CurrencyManager.I.IncreaseCurrency(CurrencyType.MISSION_POINT_CHALLENGE, 10);
        Assert.Contains(M + "ChallengeBigReward/Progress \"10/10\"", Play.Show());
        long coupons = Amount(CurrencyType.GACHA_COUPON_PREMIUM);
        Play.Run("click " + M + "ChallengeBigReward/Claim");
        Assert.Equal((0L, 105L + drawnGems, coupons + 1), (Amount(CurrencyType.MISSION_POINT_CHALLENGE), Amount(CurrencyType.GEM), Amount(CurrencyType.GACHA_COUPON_PREMIUM)));
        Assert.DoesNotContain(M + "ChallengeBigReward/Claim", Play.Show());
    }

    [Fact]
    public void ProgressLoopsClaimsAndCurrentChallengesSurviveRestart()
    {
        ClaimDailyPull(1);
        Play.Run("click " + M + "Tabs/Challenge");
        // Claims the first challenge card whose Claim button is active, so the saved state
        // includes a claimed loop.
        Play.Run("click " + Host.PathOf(Play.Find(M + "List").GetComponentsInChildren<UIMissionCard>().First(c => c.claimBtn.activeSelf).claimBtn));
        var before = State();
        Play.Run("quit");
        Play.Start(Play.SaveDir);
        Assert.Equal(before, State());
    }

    [Fact]
    public void RequirementsGrowPerLoopUpToTheMaxAndAFiniteMissionEndsThere()
    {
        // No wait after Start: the mission data is already in the dictionaries.
        Play.Start();
        var gem = Data(CHALLENGE, "SPEND_GEM").missionGroupTypeData;
        // Worked example: the requirement goes 5, 10, 15 by loop and stays at 15 from loop 3 on,
        // and the reward goes 5, 10 and then stays at 10. The gem challenge is still available at
        // loop 9, while the pull challenge is available for loops 0 and 1 only.
        Assert.Equal(new long[] { 5, 10, 15, 15 }, Enumerable.Range(0, 4).Select(i => gem.FinalReqValue(i)));
        Assert.Equal(new long[] { 5, 10, 10 }, Enumerable.Range(0, 3).Select(i => gem.FinalRewardValue(i).amount));
        Assert.True(gem.IsQuestAvailable(9));
        var pull = Data(CHALLENGE, "GACHA").missionGroupTypeData;
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => pull.IsQuestAvailable(i)));
    }
}
