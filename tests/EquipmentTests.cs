// [equipment] jobs: the equipment shop's rows per area, buy, preview, equip, stats and player models.
using CyneTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EquipmentTests
{
    /// <summary>
    /// Row is the first area row; Row2, with #2, names the second sibling of the same name.
    /// </summary>
    const string Row = "CanvasHUD/CanvasEqShop/List/AreaRow(Clone)/";
    const string Row2 = "CanvasHUD/CanvasEqShop/List/AreaRow(Clone)#2/";
    static long Money => CurrencyManager.I.GetCurValAmount(CurrencyType.MONEY);
    static bool Shown(string id) => Play.Find("Player/" + id).activeSelf;
    static string Icon(string path) => Play.Find("CanvasHUD/CanvasEqShop/" + path).GetComponent<Image>().sprite.name;

    /// <summary>
    /// The teleport moves the player to where E opens the shop. The short waits let the game react
    /// before the key is pressed and before the test reads the shop.
    /// </summary>
    static void OpenShop()
    {
        WorldTests.ToGameplay();
        GameplayScene.Player.transform.position = new Vector3(8, 0, -8);
        Play.Run("wait 0.1");
        Play.Run("key E");
        Play.Run("wait 0.1");
    }

    [Fact]
    public void ShopBuysPreviewsAndEquipsAWeapon()
    {
        OpenShop();
        var shown = Play.Show();
        Assert.Contains(Row + "Title \"Desa 1\"", shown);
        Assert.Contains(Row + "Item1/Equipped", shown);
        // On the first row, item 2 costs 50 and can be bought. The second row's title is masked
        // and its items are locked.
        Assert.Contains(Row + "Item2 \"<sprite name=MONEY> x50\"", shown);
        Assert.Contains(Row + "Item2/Buy", shown);
        Assert.Contains(Row2 + "Title \"?????\"", shown);
        Assert.Contains(Row2 + "Item2 \"<sprite name=MONEY> x600\"", shown);
        Assert.Contains(Row2 + "Item2/Locked", shown);
        Play.Run("click " + Row + "Item2/Buy");
        // A new save's 100 money minus the 50 price.
        Assert.Equal(50, Money);
        shown = Play.Show();
        Assert.Contains(Row + "Item2/Equip \"Equip\"", shown);
        Assert.Contains("Preview/Name \"Golok\"", shown);
        Assert.Contains("Preview/Effect \"15\"", shown);
        // Both the preview and the row's icon show the bought weapon.
        Assert.Equal(("WEAPON_GOLOK", "WEAPON_GOLOK"), (Icon("Preview/Icon"), Icon("List/AreaRow(Clone)/Item2/Icon")));
        Play.Run("click " + Row + "Item2/Equip");
        shown = Play.Show();
        Assert.Contains(Row + "Item1/Equip \"Equip\"", shown);
        Assert.Contains(Row + "Item2/Equipped", shown);
        // Equipping swaps the player's visible weapon model.
        Assert.Equal((true, false), (Shown("WEAPON_GOLOK"), Shown("WEAPON_STICK")));
        // Damage is the base 10 plus the golok's effect of 15.
        Assert.Equal(10 + 15, GameplayManager.I.dmg);
    }

    [Fact]
    public void BagTabBuysOnlyWithTheMoneyAndLockedAreaItemsStayLocked()
    {
        OpenShop();
        Play.Run("click CanvasHUD/CanvasEqShop/BagTab");
        Assert.Contains(Row + "Item2 \"<sprite name=MONEY> x80\"", Play.Show());
        // 79 is one below the 80 price, so the buy opens the gem converter and charges nothing.
        CurrencyManager.I.SetCurrencyValue(CurrencyType.MONEY, 79);
        Play.Run("click " + Row + "Item2/Buy");
        Assert.True(UIManager.I.gemConverterUI.gameObject.activeSelf);
        Assert.Equal(79, Money);
        Assert.Contains(Row + "Item2/Buy", Play.Show());
        Play.Run("click UIManager/GemConverter/Close");
        // An item in a locked area gives a message and does not change the selection.
        Play.Run("click " + Row2 + "Item1");
        Play.Run("wait 0.1");
        Assert.Contains("\"Item Locked!\"", Play.Show());
        Assert.Equal("BAG_KARUNG", EquipmentManager.I.curSelectedEq.id);
        // One more money makes exactly 80, so the buy leaves 0.
        CurrencyManager.I.IncreaseCurrency(CurrencyType.MONEY, 1);
        Play.Run("click " + Row + "Item2/Buy");
        Play.Run("click " + Row + "Item2/Equip");
        Assert.Equal(0, Money);
        // The equipped bag's capacity of 250 shows on the money bag.
        Assert.Contains("MoneyBag/Value \"0 / 250\"", Play.Show());
        // Only the bag slot changes; the stick weapon stays shown.
        Assert.Equal((true, false, true), (Shown("BAG_KARUNG"), Shown("BAG_SMALL"), Shown("WEAPON_STICK")));
    }
}
