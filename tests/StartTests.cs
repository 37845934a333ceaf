// [start] jobs: boot to the menu, save-quit-restart, the time-cheat gate.
using System;
using CodeStage.AntiCheat.Detectors;
using CyneTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootPassesTimeCheckFadesAndOpensMenu()
    {
        // With a half-second boot, the fade overlay is still mostly opaque and the menu is not yet
        // loaded right after start.
        Play.Start(bootSeconds: 0.5f);
        Assert.True(CanvasFadeSceneManager.I.animFadeInOutUtility.canvasGroup.alpha > 0.5f);
        Assert.False(SceneManager.GetSceneByName("Menu").isLoaded);
        // After three seconds the menu is loaded and active, the time checker has removed itself
        // and the fade is fully transparent.
        Play.Run("wait 3");
        Assert.True(SceneManager.GetSceneByName("Menu").isLoaded);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Null(Play.Find("TimeCheatingDetector"));
        Assert.Equal(0f, CanvasFadeSceneManager.I.animFadeInOutUtility.canvasGroup.alpha);
        Assert.Contains("[video] OpeningVideo", Play.Show());
        // The boot path, including the opening video, must log no errors.
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void QuitSavesAndRestartRestores()
    {
        Play.Start();
        CurrencyManager.I.IncreaseCurrency(CurrencyType.MONEY, 250);
        EnergyManager.I.Energy = 2;
        SettingManager.I.ChangeGraphicQuality(GraphicSettingType.LOW);
        SaveManager.I.SaveAll();
        // The saving indicator shows right after SaveAll and must be hidden again within 0.6
        // seconds.
        Assert.True(UIManager.I.savingIndicatorUI.activeSelf);
        Play.Run("wait 0.6");
        Assert.False(UIManager.I.savingIndicatorUI.activeSelf);
        // This extra unit is added after the explicit save, so it only survives if quitting saves
        // again.
        CurrencyManager.I.IncreaseCurrency(CurrencyType.MONEY, 1);
        Play.Run("quit");
        Assert.True(Host.QuitRequested);

        // Restarting from the same save directory must restore every value changed above.
        Play.Start(Play.SaveDir);
        // 351 is the starting 100 plus 250 plus the 1 added after the save.
        Assert.Equal(351, CurrencyManager.I.GetCurVal(CurrencyType.MONEY).amount);
        Assert.Equal(2, EnergyManager.I.Energy);
        Assert.Equal(GraphicSettingType.LOW, SettingManager.I.curGraphicSettingType);
        // The LOW graphics setting is expected to map to quality level 1.
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Theory]
    [InlineData("cheat")]
    [InlineData("error")]
    public void CheatOrErrorShowsPopupWhoseOkQuits(string mode)
    {
        // The setup runs before boot: "cheat" reports online time a day ahead of the device, and
        // "error" forces the online-time failure, so both paths must end in the same popup.
        Play.Start(setup: () =>
        {
            if (mode == "cheat") TimeCheatingDetector.OnlineTimeOverride = DateTime.UtcNow.AddDays(1);
            else TimeCheatingDetector.ForcedError = TimeCheatingDetector.ErrorKind.OnlineTimeError;
        });
        Assert.Contains("Waktu perangkat tidak sesuai", Play.Show());
        // The popup blocks the boot, so the menu never loads; only its OK button leads on, and it
        // asks the host to quit.
        Assert.False(SceneManager.GetSceneByName("Menu").isLoaded);
        Play.Run("click UIManager/PopUpMessage/OK");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void UnknownResultOnlyRemovesTheChecker()
    {
        // An unknown time-check result removes the checker but shows no popup and does not load
        // the menu either.
        Play.Start(setup: () => TimeCheatingDetector.ForceUnknown = true);
        Assert.Null(Play.Find("TimeCheatingDetector"));
        Assert.False(Play.Find("UIManager/PopUpMessage").activeSelf);
        Assert.False(SceneManager.GetSceneByName("Menu").isLoaded);
    }
}
