// [ui] jobs: popups, currencies and prompts, redeem code, rating, pre-registration, shop tabs.
using System.Linq;
using CyneTro;
using UnityEngine;
using Xunit;

public class UiTests
{
    static void ToMenu() { Play.Start(); Play.Run("wait 3"); }
    static void ToGameplay() { ToMenu(); Play.Run("click CanvasMainMenu/Play"); Play.Run("wait 2"); }
    /// <summary>
    /// Scans the recorded play log for any entry that used this clip.
    /// </summary>
    static bool Played(AudioClip clip) => AudioSource.playLog.Any(r => r.clip == clip);
    /// <summary>
    /// Shorthand for the current amount held of one currency type.
    /// </summary>
    static long Amount(CurrencyType t) => CurrencyManager.I.GetCurValAmount(t);

    [Fact]
    public void PopupsShowRunTheirActionsOnceAndClose()
    {
        ToGameplay();
        int ok = 0, no = 0;
        // Both callbacks are counted, so each button can be checked to run only its own action,
        // and only once.
        UIManager.I.PopupMessage("Yakin?", () => ok++, () => no++);
        UIManager.I.SetButtonPopupMessage("Ya");
        Assert.Contains("\"Yakin?\"", Play.Show());
        Assert.Contains("PopUpMessage/OK \"Ya\"", Play.Show());
        Play.Run("click UIManager/PopUpMessage/No");
        Assert.Equal((0, 1), (ok, no));
        Assert.False(UIManager.I.popUpMessageCanvas.gameObject.activeSelf);
        // Clicking No closes the popup and resets the OK label set by SetButtonPopupMessage back
        // to "Okay".
        Assert.Equal("Okay", UIManager.I.popUpMessageCanvas.okayButtonText.text);
        // An earlier dialog's No action does not carry over to a later one with a plain No choice.
        UIManager.I.PopupMessage("Yakin?", () => ok++, () => no++);
        Play.Run("click UIManager/PopUpMessage/OK");
        UIManager.I.PopupMessage("Lanjut?", () => ok++, true);
        Play.Run("click UIManager/PopUpMessage/No");
        // The tally is one OK from the second dialog and one No from the first dialog; No on the
        // third dialog runs nothing.
        Assert.Equal((1, 1), (ok, no));

        UIManager.I.ShowPopUpAutoDissapear("Tersimpan");
        Assert.Contains("AutoPopup/Text \"Tersimpan\"", Play.Show());
        // The auto popup removes itself within two seconds, with no click.
        Play.Run("wait 2");
        Assert.DoesNotContain("Tersimpan", Play.Show());

        var gem = Game.Content.currencies[CurrencyType.GEM];
        UIManager.I.ShowItemRewardUI(new[] { new BaseItemData(gem, 7) });
        // A reward card shows its amount with an X suffix, so 7 gems read "7X".
        Assert.Contains("RewardCard(Clone)/Amount \"7X\"", Play.Show());
        Play.Run("click UIManager/RewardGetPopup/Items/RewardCard(Clone)/Detail");
        Assert.Contains("ItemDetail/Name \"Gem\"", Play.Show());
        UIManager.I.ShowRewardSoUI(new BaseItemSo[] { gem, Game.Content.currencies[CurrencyType.MONEY] });
        // Each of the two reward items gets its own child in the list.
        Assert.Equal(2, Play.Find("UIManager/RewardSo/Multiple/List").transform.childCount);

        Play.Run("click CanvasHUD/Shop");
        Assert.False(Play.Find("CanvasHUD/CurrencyBar").activeSelf);
        // Opening the shop hides the currency bar and stops time with timeScale 0; closing it
        // restores both.
        Assert.Equal(0f, Time.timeScale);
        Play.Run("click UIManager/PremiumShop/Close");
        Assert.True(Play.Find("CanvasHUD/CurrencyBar").activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CurrenciesShowSpendAndPromptWhenShort()
    {
        ToMenu();
        // Energy is set in the menu before Play, and the gameplay currency bar still reads 2.
        EnergyManager.I.Energy = 2;
        Play.Run("click CanvasMainMenu/Play");
        Play.Run("wait 2");
        Assert.Contains("CurrencyBar/MONEY \"100\"", Play.Show());
        Assert.Contains("CurrencyBar/ENERGY \"2\"", Play.Show());
        long spent = 0;
        CurrencyManager.I.onSpendGem.AddListener(v => spent += v);
        // The player starts with 50 gems, so buying for 30 succeeds, plays the purchase sound and
        // reports -30 to onSpendGem, leaving 20.
        Assert.True(CurrencyManager.I.CanBuy(CurrencyType.GEM, 30));
        Assert.Equal(-30, spent);
        Assert.True(Played(AudioManager.I.purchaseSfx));
        Assert.Contains("CurrencyBar/GEM \"20\"", Play.Show());
        // When short, the held amount is shown in red before the price: 20 of 30. Replace makes
        // the check hold whether or not the colour is written with an alpha part.
        Assert.Equal("<color=#FF0000>20</color>/30", CurrencyManager.I.GetPriceAndCurHave(CurrencyType.GEM, 30).Replace("FF0000FF", "FF0000"));

        // Being short on gems plays the fail sound and asks in a popup; OK opens the premium shop
        // on the gem pack panel.
        Assert.False(CurrencyManager.I.CanBuy(CurrencyType.GEM, 500));
        Assert.True(Played(AudioManager.I.failSfx));
        Play.Run("click UIManager/PopUpMessage/OK");
        Assert.Contains("PremiumShop/GemPackContent", Play.Show());
        Play.Run("click UIManager/PremiumShop/Close");

        // Being short on energy leads instead to the energy recharge panel.
        Assert.False(CurrencyManager.I.CanBuy(CurrencyType.ENERGY, 99));
        Play.Run("click UIManager/PopUpMessage/OK");
        Assert.True(Play.Find("UIManager/RechargeEnergy").activeSelf);

        // Being short on money opens the gem converter, offering 50 money for 5 gems.
        Assert.False(CurrencyManager.I.CanBuy(CurrencyType.MONEY, 150));
        Assert.Contains("GemConverter/Get \"Get 50 ", Play.Show());
        Assert.Contains("GemConverter/Price \"5 ", Play.Show());
        Play.Run("click UIManager/GemConverter/Buy");
        // Buying once gives 100 + 50 = 150 money and 20 - 5 = 15 gems; the failed 150 purchase
        // itself is not retried.
        Assert.Equal((150L, 15L), (Amount(CurrencyType.MONEY), Amount(CurrencyType.GEM)));
        Assert.False(Play.Find("UIManager/GemConverter").activeSelf);
    }

    [Fact]
    public void RedeemCodeGivesOnceAndNamesEachRefusal()
    {
        ToMenu();
        Play.Run("click CanvasMainMenu/RedeemCodeButton");
        string Redeem(string code)
        {
            Play.Run("type CanvasMainMenu/RedeemCode/Code " + code);
            Play.Run("click CanvasMainMenu/RedeemCode/Redeem");
            return Play.Show();
        }
        // A valid code gives 100 gems, so the total becomes 50 + 100 = 150.
        Assert.Contains("RewardCard(Clone)/Amount \"100X\"", Redeem("HADIAH100"));
        Assert.Equal(150, Amount(CurrencyType.GEM));
        // Reusing, expired and unknown codes each get their own message, and none of them changes
        // the gem count.
        Assert.Contains("Kode sudah dipakai.", Redeem("HADIAH100"));
        Assert.Contains("Kode sudah kadaluarsa.", Redeem("LAMA2024"));
        Assert.Contains("Kode tidak valid.", Redeem("SALAH"));
        Assert.Equal(150, Amount(CurrencyType.GEM));
    }

    [Fact]
    public void RatingRewardsOnceOpensStoreAndCloses()
    {
        ToMenu();
        Play.Run("click CanvasMainMenu/Rate");
        Play.Run("click UIManager/Rating/Rate");
        // Rating gives 20 gems on top of the starting 50.
        Assert.Equal(70, Amount(CurrencyType.GEM));
        Assert.Contains(UIManager.I.canvasRating5Star.storePageLink, Application.openedUrls);
        Assert.False(UIManager.I.canvasRating5Star.gameObject.activeSelf);
        // The rated flag is stored under the HAS_RATE_GAME key, so the Rate button no longer opens
        // the panel.
        Assert.True(ES3.Load(GameManager.I.HAS_RATE_GAME, false));
        Play.Run("click CanvasMainMenu/Rate");
        Assert.False(UIManager.I.canvasRating5Star.gameObject.activeSelf);
    }

    [Fact]
    public void PreRegistrationClaimsOnce()
    {
        ToMenu();
        Play.Run("click CanvasMainMenu/PreRegistReward");
        // The claim adds 500 money and 50 gems to the starting 100 and 50.
        Assert.Equal((600L, 100L), (Amount(CurrencyType.MONEY), Amount(CurrencyType.GEM)));
        Assert.DoesNotContain("PreRegistReward", Play.Show());
        Play.Run("quit");
        // After a restart from the same save the claim button stays hidden, so the claim is kept
        // in the save.
        Play.Start(Play.SaveDir);
        Play.Run("wait 3");
        Assert.DoesNotContain("PreRegistReward", Play.Show());
    }

    [Fact]
    public void ShopTabsShowOnePanelEachAndGemShopOpensOnGemTab()
    {
        ToGameplay();
        // Clicking the gem amount in the currency bar opens the shop directly on the Gem Pack
        // panel.
        Play.Run("click CanvasHUD/CurrencyBar/GEM");
        Assert.Contains("PremiumShop/PackName \"Gem Pack\"", Play.Show());
        foreach (var (tab, panel, title) in new[] { ("PremiumTab", "PremiumContent", "Premium Pack"), ("ItemTab", "ItemPackContent", "Equipment Pack"), ("FreeGemTab", "FreeGemAdContent", "FREE GEM"), ("GemTab", "GemPackContent", "Gem Pack") })
        {
            Play.Run("click UIManager/PremiumShop/" + tab);
            var shown = Play.Show();
            Assert.Contains($"PackName \"{title}\"", shown);
            // Exactly one of the four content panels appears in the output per tab, so switching
            // tabs hides the others.
            Assert.Single(new[] { "PremiumContent", "GemPackContent", "ItemPackContent", "FreeGemAdContent" }, p => shown.Contains("PremiumShop/" + p + "/"));
            Assert.Contains("PremiumShop/" + panel + "/", shown);
        }
        // Browsing the shop tabs must not grant VIP.
        Assert.False(GameManager.I.isVip);
    }
}
