// [helpers] jobs: UI helpers; screenshot and link; owned-item records, random rewards, item reward and save button.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyneTro;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

/// <summary>
/// Drives the game through the Play harness, which starts a session, runs text commands such as
/// wait, click, drag and key, and returns a text dump of the screen from Play.Show. The tests check
/// the menu tabs and sorted collection cards, the drag, the loading indicator, value bars, the
/// cutscene skip and fades, then the community link and the screenshot file, then owned-item
/// records, random rewards and the save button. Each test starts its own session. The third test
/// restarts with Play.Start(Play.SaveDir), so it depends on what was written there before. Paths
/// under M exist only after OpenMore, and the timed waits are what let fades and animations reach
/// the asserted states.
/// </summary>
public class HelperUiTests
{
    /// <summary>
    /// Every use appends a child path to this prefix, so it must keep its trailing slash.
    /// </summary>
    const string M = "CanvasMainMenu/CanvasLainnya/";
    /// <summary>
    /// Waits three seconds so the menu is up before clicking Lainnya. The panel then still fades
    /// in, which is why callers wait another 0.3 s.
    /// </summary>
    static void OpenMore() { Play.Start(); Play.Run("wait 3"); Play.Run("click CanvasMainMenu/Lainnya"); }
    /// <summary>
    /// Returns the card names in child order, which is the order the sort buttons leave them in.
    /// </summary>
    static string[] Cards() => Play.Find(M + "Koleksi/List").transform.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void TabsSubMenusCardsFadesLoadingDotsBarsAndCutsceneSkip()
    {
        OpenMore();
        var more = Play.Find("CanvasMainMenu/CanvasLainnya").GetComponent<CanvasGroup>();
        // Right after opening, the dump marks Close as locked. After the 0.3 s fade, the group is
        // fully opaque and interactable.
        Assert.Contains(M + "Close \"Close\" (locked)", Play.Show());
        Play.Run("wait 0.3");
        Assert.Equal((1f, true), (more.alpha, more.interactable));
        // KoleksiTab is selected by default. Switching tabs moves the SelectedIcon and drops the
        // other tab's content from the dump.
        Assert.Contains(M + "Tabs/KoleksiTab/SelectedIcon", Play.Show());
        Play.Run("click " + M + "Tabs/KomunitasTab");
        Assert.Contains(M + "Tabs/KomunitasTab/SelectedIcon", Play.Show());
        Assert.DoesNotContain(M + "Koleksi/", Play.Show());
        Play.Run("click " + M + "Tabs/KoleksiTab");
        Assert.DoesNotContain(M + "Komunitas/", Play.Show());
        Play.Run("click " + M + "Koleksi/SortRarity");
        // Sorting by rarity puts NAGA first, and sorting by value reverses the same three cards.
        Assert.Equal(new[] { "PET_NAGA", "PET_KUCING", "PET_AYAM" }, Cards());
        Play.Run("click " + M + "Koleksi/SortValue");
        Assert.Equal(new[] { "PET_AYAM", "PET_KUCING", "PET_NAGA" }, Cards());
        Play.Run("click " + M + "Koleksi/List/PET_KUCING");
        // Exactly one dump line mentions Focus, on the clicked card. So selecting moves the focus
        // rather than adding another.
        Assert.Equal(new[] { M + "Koleksi/List/PET_KUCING/Focus \"Dipilih\"" }, Play.Show().Split('\n').Where(l => l.Contains("Focus")).Select(l => l[7..]));

        // A typed finger drag on a canvas scaled by 2: moved by delta / 2 while held (the hint shows), back home on drop.
        Play.Find("CanvasMainMenu").GetComponent<Canvas>().scaleFactor = 2;
        // The listener reads DropHint's active state at the moment the drag begins.
        var card = Play.Find(M + "Koleksi/List/PET_NAGA").GetComponent<DragAndDropUI>();
        var rect = (RectTransform)card.transform;
        var home = rect.anchoredPosition;
        bool hintShown = false;
        card.onBeginDrag.AddListener(() => hintShown = Play.Find(M + "Koleksi/DropHint").activeSelf);
        // Worked example: a drag of 40, -20 divided by the scale factor 2 gives home + (20, -10)
        // as the drop point. The command's report then shows the card back at home.
        Assert.Equal($"dragged {M}Koleksi/List/PET_NAGA to {home + new Vector2(20, -10)}, now at {home}", Play.Run("drag " + M + "Koleksi/List/PET_NAGA 40 -20"));
        // The card's scale is one again after the drop.
        Assert.Equal((true, home, Vector3.one), (hintShown, rect.anchoredPosition, rect.localScale));
        Assert.DoesNotContain("Koleksi/DropHint", Play.Show());
        Play.Run("click " + M + "Close");
        Play.Run("wait 0.3");
        // Closing also fades, and the panel object is deactivated only after the wait.
        Assert.False(more.gameObject.activeSelf);

        // The loading indicator shows while the fade covers the scene switch; its dots run and are gone when it hides.
        Play.Run("click CanvasMainMenu/Play");
        // At 0.6 s after Play, the indicator shows bare text. 0.3 s later one dot has been added.
        // After the switch the text is reset and the object is inactive, so the next show starts
        // with no dots.
        Play.Run("wait 0.6");
        var loading = Play.Find("UIManager/LoadingIndicator/Text").GetComponent<TMP_Text>();
        Assert.Equal(("Loading", true), (loading.text, loading.gameObject.activeInHierarchy));
        Play.Run("wait 0.3");
        Assert.Equal("Loading.", loading.text);
        Play.Run("wait 2");
        Assert.Equal(("Loading", false), (loading.text, loading.gameObject.activeInHierarchy));

        GameplayManager.I.MoneyBag = 60;
        // A bag of 60 gives every image in barImages a fill of 0.6, compared to four decimal
        // places.
        Assert.All(Play.Find("CanvasHUD/BagSpace").GetComponent<BaseCanvasValueBar>().barImages, i => Assert.Equal(0.6f, i.fillAmount, 4));

        CurrencyManager.I.IncreaseCurrency(CurrencyType.MONEY, 400);
        // The player is moved so that key E reaches the unlock area's canvas. The 0.1 s wait lets
        // the move register before the key press.
        GameplayScene.Player.transform.position = new Vector3(0, 0, 18);
        Play.Run("wait 0.1");
        Play.Run("key E");
        Play.Run("click CanvasHUD/CanvasUnlockArea/Buy");
        var director = Play.Find("CanvasHUD/CutsceneNewArea").GetComponent<PlayableDirector>();
        // The first Skip jumps the director to between 4.5 s and 4.55 s. A second Skip jumps
        // further, and half a second later the cutscene object is off, so Skip can be pressed more
        // than once.
        Play.Run("click CanvasHUD/CutsceneNewArea/Skip");
        var skipped = director.time;
        Assert.InRange(skipped, 4.5, 4.55);
        Play.Run("click CanvasHUD/CutsceneNewArea/Skip");
        Assert.True(director.time > skipped);
        Play.Run("wait 0.5");
        Assert.False(director.gameObject.activeSelf);

        // Cross-fade and its reverse on the boot fade: the given callbacks, then the fade's own events.
        var fade = CanvasFadeSceneManager.I.animFadeInOutUtility;
        // Lower-case letters come from the callbacks passed in, upper-case letters from the fade's
        // events, so the log records their order.
        string log = "";
        fade.onFinishFadeIn.AddListener(() => log += "I");
        fade.onFinishFadeOut.AddListener(() => log += "O");
        fade.DoCrossFade(0.2f, () => log += "i", 0.2f, 0.2f, () => log += "o");
        // Worked example: the three 0.2 s durations add up to 0.6 s. So at 0.3 s only the fade-in
        // has finished and alpha is 1, and by 0.8 s everything has run and alpha is 0.
        Play.Run("wait 0.3");
        Assert.Equal(("iI", 1f), (log, fade.canvasGroup.alpha));
        Play.Run("wait 0.5");
        Assert.Equal(("iIoO", 0f), (log, fade.canvasGroup.alpha));
        // The reverse fades out first and then in, so its letters come as o then i. Each callback
        // still comes before its matching event, and the fade ends opaque and interactable.
        fade.DoCrossFadeReverse(0.2f, () => log += "o", 0.2f, 0.2f, () => log += "i");
        Play.Run("wait 0.8");
        Assert.Equal(("iIoOoOiI", 1f, true), (log, fade.canvasGroup.alpha, fade.canvasGroup.interactable));
    }

    [Fact]
    public void CommunityLinkOpensAndScreenshotWritesTheScreenAsAnRgbPng()
    {
        OpenMore();
        Play.Run("wait 0.3");
        Play.Run("click " + M + "Tabs/KomunitasTab");
        Play.Run("click " + M + "Komunitas/Join");
        // The harness records every opened URL, and Join's link must be the latest one.
        Assert.Equal(UiHelpers.CommunityLink, Application.openedUrls.Last());
        Play.Run("click CanvasMainMenu/Play");
        // The screenshot is taken in gameplay after the 2 s switch. It is written under the save
        // directory as Screenshots/screenshot.png.
        Play.Run("wait 2");
        Play.Run("click CanvasHUD/Screenshot");
        var png = File.ReadAllBytes(Path.Combine(Play.SaveDir, "Screenshots", "screenshot.png"));
        // Reads a big-endian 32-bit integer, the byte order PNG uses for its header fields.
        int Int(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
        // The file's first eight bytes must match this fixed header.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
        // In the PNG header chunk, offsets 16 and 20 hold the width and height, and byte 25 holds
        // the colour type; 2 means RGB without alpha. So the capture is the whole 1920 by 1080
        // screen.
        Assert.Equal((1920, 1080, 2), (Int(16), Int(20), (int)png[25]));
    }

    [Fact]
    public void OwnedItemsRecordOnceAndRelinkByIdRewardsRollEachEntryAndSaveButtonSaves()
    {
        Play.Start();
        Play.Run("wait 3");
        var owned = BaseDataManager.Instance;
        var pets = Game.Content.petDb.baseItemList;
        // A fresh save owns only the starting weapon.
        Assert.Equal("WEAPON_STICK", owned.baseData.Single().id);
        owned.GetNewItem((BaseItemSo)pets["PET_AYAM"], false);
        // Getting the same pet twice records it once, so the count goes from 1 to 2, not 3.
        owned.GetNewItem((BaseItemSo)pets["PET_AYAM"], false);
        Assert.Equal(2, owned.baseData.Count);
        // AlreadyHaveItem is true for the recorded AYAM and false for NAGA, which was never owned.
        Assert.Equal((true, false), (owned.AlreadyHaveItem((BaseItemSo)pets["PET_AYAM"]), owned.AlreadyHaveItem((BaseItemSo)pets["PET_NAGA"])));

        int saves = 0;
        // onSave fires once per Save click, and saving also raises the popup text.
        SaveManager.I.onSave.AddListener(() => saves++);
        Play.Run("click CanvasMainMenu/Settings");
        Play.Run("click UIManager/CanvasSetting/Save");
        Assert.Equal(1, saves);
        Assert.Contains("AutoPopup/Text \"Game tersimpan.\"", Play.Show());

        var c = Game.Content.currencies;
        // All three entries share the amount range 3 to 3, and only the middle entry has weight 0.
        var rates = new[] { new WeightedItemSoDropRate(c[CurrencyType.GEM], 100, new Vector2(3, 3)),
            new WeightedItemSoDropRate(c[CurrencyType.MONEY], 0, new Vector2(3, 3)), new WeightedItemSoDropRate(c[CurrencyType.ENERGY], 100, new Vector2(3, 3)) };
        // Each entry is rolled on its own: weight 100 drops and weight 0 does not. This helper
        // returns amount 1, while GiveRandomReward on the same table gives the range's 3.
        Assert.Equal(new[] { ("GEM", 1L), ("ENERGY", 1L) }, UtilityCode.GetRandomItemRewards(rates).Select(d => (d.id, d.amount)));
        var drop = Game.Content.areas[0].enemySos[0].enemyObj.GetComponent<GiveRandomReward>();
        Assert.Equal(new[] { ("GEM", 3L), ("ENERGY", 3L) }, drop.GetItemRewards(rates).Select(d => (d.id, d.amount)));
        // The enemy's own table: the money bag on every kill, a few gems on some kills only.
        var kills = Enumerable.Range(0, 100).Select(_ => drop.GetItemRewards(drop.allItemSoDropRates).Select(d => d.id).ToArray()).ToList();
        Assert.All(kills, k => Assert.Equal("MONEY_BAG", k[0]));
        Assert.Contains(kills, k => k.Length == 1);
        Assert.Contains(kills, k => k.Length == 2 && k[1] == "GEM");

        // Only ids are saved under the manager's key. After a restart from that directory, each id
        // is linked again to its asset in saved order: the pet from the pet list and the gem from
        // the currency table.
        ES3.Save(owned.KEY_SAVE, new List<BaseData> { new BaseData { id = "PET_NAGA" }, new BaseData { id = "GEM" } });
        Play.Run("quit");
        Play.Start(Play.SaveDir);
        Assert.Equal(new BaseSo[] { Game.Content.petDb.baseItemList["PET_NAGA"], Game.Content.currencies[CurrencyType.GEM] },
            BaseDataManager.Instance.baseData.Select(d => d.baseItemSo));
    }
}
