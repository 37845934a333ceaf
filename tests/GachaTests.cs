// [gacha] jobs: banner and pulls, cutscene or skip with the card reveal, reward detail; pity and price rules.
using System.Linq;
using CyneTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GachaTests
{
    /// <summary>
    /// G is the path of the banner canvas and A the path of the pull animation.
    /// </summary>
    const string G = "CanvasHUD/CanvasGacha/", A = "CanvasHUD/GachaAnimationUI/";
    /// <summary>
    /// A null dir starts from a new save; a folder reopens that save.
    /// </summary>
    static void OpenGacha(string dir = null) { WorldTests.ToGameplay(dir); Play.Run("click CanvasHUD/Gacha"); }
    static long Amount(CurrencyType t) => CurrencyManager.I.GetCurValAmount(t);
    /// <summary>
    /// Read live on each use. Index 0 is the EPIC counter and index 1 the LEGENDARY one, matching
    /// the 10 and 50 in the pity text.
    /// </summary>
    static GachaPityData[] Pity => GachaManager.I.GetGachaData(GachaScene.Banner).gachaPityDatas.ToArray();
    static BaseItemSo Reward(string id) => GachaScene.Banner.allRewardSos.First(r => r.id == id);
    /// <summary>
    /// Counts the gem rewards of the last pull, which are added back wherever a test checks the gem
    /// balance.
    /// </summary>
    internal static long DrawnGems => GachaManager.I.rewardDatas.Count(r => r.id == "GACHA_GEM");

    [Fact]
    public void BannerShowsPricesAndPityAndAPullDrawsCreditsAndSavesOnce()
    {
        OpenGacha();
        var shown = Play.Show();
        Assert.Contains(G + "Title \"Banner Pusaka\"", shown);
        Assert.Contains(G + "Content/GACHA_1X \"Tarik 1X\"", shown);
        Assert.Contains(G + "Content/GACHA_10X/Price \"<sprite name=GEM> x50\"", shown);
        Assert.DoesNotContain("GACHA_100X", shown);
        Assert.Contains("Pity \"Get <color=#AA3CDC>EPIC</color> in <color=yellow> 10</color>\nGet <color=#FFB400>LEGENDARY</color> in <color=yellow> 50", shown);
        // The banner image is the banner asset's own icon sprite.
        Assert.Same(GachaScene.Banner.icon, Play.Find(G + "Banner").GetComponent<Image>().sprite);
        int saves = 0, starts = 0;
        SaveManager.I.onSave.AddListener(() => saves++);
        GachaManager.I.onStartGacha.AddListener(() => starts++);
        // Balances before the pull, for the per-currency check below.
        var before = new[] { CurrencyType.MONEY, CurrencyType.GEM, CurrencyType.GACHA_COUPON_PREMIUM }.ToDictionary(t => t, Amount);
        Play.Run("click " + G + "Content/GACHA_10X");
        var rewards = GachaManager.I.rewardDatas;
        // A 10X pull gives ten rewards, one save event and one start event.
        Assert.Equal((10, 1, 1), (rewards.Count, saves, starts));
        // Each balance must equal its old value, minus 50 gems for the pull, plus one per reward
        // of that currency. With 50 gems before and 2 gem rewards, that is 50 − 50 + 2 = 2. Every
        // reward is cast to CurrencySo, which all of this banner's rewards are.
        foreach (var t in before.Keys)
            Assert.Equal(before[t] - (t == CurrencyType.GEM ? 50 : 0) + rewards.Count(r => ((CurrencySo)r.baseItemSo).currencyType == t), Amount(t));
    }

    [Fact]
    public void PricesAreUnitTimesAmountAndShortfallPromptsWithoutDraw()
    {
        OpenGacha();
        Play.Run("click " + G + "Content/GACHA_1X");
        // A 1X pull costs 5 gems, a tenth of the 10X price.
        long drawn = DrawnGems;
        // 50 − 5 = 45, plus any gem drawn; the EPIC counter is at 1.
        Assert.Equal((45L + drawn, 1), (Amount(CurrencyType.GEM), Pity[0].pityAmount));
        Play.Run("click " + G + "Content/GACHA_10X");
        // At most 46 gems remain, short of 50, so the 10X pull is refused.
        Assert.Contains("Not Enough Gem!", Play.Show());
        // A refused pull draws nothing and leaves the pity counters unchanged.
        Assert.Equal((45L + drawn, 0, 1), (Amount(CurrencyType.GEM), GachaManager.I.rewardDatas.Count, Pity[0].pityAmount));
    }

    [Fact]
    public void PityForcesItsRarityResetsAndSurvivesRestart()
    {
        OpenGacha();
        Play.Run("click " + G + "Content/GACHA_10X");
        // The tenth draw reaches pityNeeded 10, so it is the forced EPIC.
        Assert.Same(Reward("GACHA_COUPON"), GachaManager.I.rewardDatas[9].baseItemSo);
        // The forced EPIC reset its counter, while the ten draws left LEGENDARY at 9.
        Assert.Equal((0, 9), (Pity[0].pityAmount, Pity[1].pityAmount));
        Play.Run("quit");
        OpenGacha(Play.SaveDir);
        // After the restart the text shows 50 − 9 = 41 to LEGENDARY, so the counters were saved.
        Assert.Contains("EPIC</color> in <color=yellow> 10</color>\nGet <color=#FFB400>LEGENDARY</color> in <color=yellow> 41", Play.Show());
        // Adds gems for one more 1X pull, whatever the 10X pull left.
        CurrencyManager.I.IncreaseCurrency(CurrencyType.GEM, 10);
        // At 49, the next draw reaches 50 and forces a LEGENDARY.
        Pity[1].pityAmount = 49;
        Play.Run("click " + G + "Content/GACHA_1X");
        Assert.Same(Reward("GACHA_MONEY"), GachaManager.I.rewardDatas[0].baseItemSo); // empty LEGENDARY pool: basic pool
        // The forced draw still counts toward EPIC (0 to 1) and resets LEGENDARY to 0.
        Assert.Equal((1, 0), (Pity[0].pityAmount, Pity[1].pityAmount));
    }

    [Fact]
    public void PullPlaysCutscenesOrSkipsThenRevealsCardsAndExitSaves()
    {
        OpenGacha();
        Play.Run("click " + G + "Content/GACHA_1X");
        // After two seconds, the folder cutscene waits for a bookmark to be picked.
        Play.Run("wait 2");
        Assert.Contains(A + "Folder/Interact/Bookmark2 \"Pembatas 3\"", Play.Show());
        Play.Run("click " + A + "Folder/Interact/Bookmark1");
        Assert.Contains(A + "Folder/OpenFolder/Front/Bookmark1 \"Pembatas 2 terbuka\"", Play.Show());
        int saves = 0;
        // The listener is added here so that only saves from the reveal onward are counted.
        SaveManager.I.onSave.AddListener(() => saves++);
        Play.Run("wait 2.6");
        var anim = GachaAnimationUI.I;
        var card = anim.itemParent.GetComponentInChildren<GachaResultCard>();
        var item = GachaManager.I.rewardDatas[0].baseItemSo;
        // The card shows the drawn item's icon and its rarity's frame.
        Assert.Equal((item.icon, item.RaritySo.rarityFrame), (card.rewardIcon.sprite, card.rewardFrame.sprite));
        // The reveal plays the sound chosen for the item's rarity.
        Assert.Contains(AudioSource.playLog, r => r.clip == anim.GetRevealSfx(item.RaritySo.rarityType));
        // Exit is not offered until the reveal ends.
        Assert.DoesNotContain(A + "Exit", Play.Show());
        Play.Run("wait 0.5");
        // Half a second later the blocker is fully transparent and the result has been saved once.
        Assert.Equal((0f, 1), (card.rewardBlocker.color.a, saves));
        Assert.Contains(A + "Exit \"Keluar\"", Play.Show());
        Play.Run("click " + A + "Exit");
        // With skip turned on, the pull goes straight to the results.
        Play.Run("toggle " + G + "SkipAnimation");
        Assert.True(GachaManager.I.IsSkipGachaAnim);
        Play.Run("click " + G + "Content/GACHA_1X");
        Assert.True(anim.resultParentGo.activeSelf);
        Play.Run("wait 1.6");
        Assert.Contains(A + "Exit \"Keluar\"", Play.Show());
        // A 1X pull shows one card; the earlier pull's card is gone.
        Assert.Single(anim.itemParent.GetComponentsInChildren<GachaResultCard>());
        // No error was logged during the whole run.
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void RewardDetailListsRewardsByRarityAndDropRates()
    {
        OpenGacha();
        Play.Run("click " + G + "RewardDetail");
        var items = Play.Find(G + "CanvasGachaRewardDetail/Items").transform.Cast<Transform>();
        // Rewards are listed from highest rarity down: the coupon is the EPIC pity item and the
        // money comes from the basic pool.
        Assert.Equal(new[] { "GACHA_COUPON", "GACHA_GEM", "GACHA_MONEY" }, items.Select(i => i.GetComponent<BaseItemUI>().baseItemSo.id));
        // The four rates add up to 100%.
        Assert.Contains("DropRate \"<color=#C8C8C8>BASIC: 70.0%</color>\n<color=#3C78FF>RARE: 25.0%</color>\n"
            + "<color=#AA3CDC>EPIC: 4.5%</color>\n<color=#FFB400>LEGENDARY: 0.5%</color>\"", Play.Show());
    }
}
