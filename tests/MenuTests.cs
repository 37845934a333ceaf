// [menu] jobs: play into gameplay, opening video, version and Firebase, settings, language.
using System.Collections.Generic;
using System.Reflection;
using CyneTro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Checks the menu flow from boot. It covers Play switching to Gameplay behind the fade, the
/// first-play flag, a scene restart, the Lainnya load and unload buttons, the opening video, the
/// version text, Firebase setup, and settings and language that persist. ToMenu starts a fresh
/// session and waits three seconds for the menu. Tests that restart pass Play.SaveDir, so the
/// second session reads what the first one saved. Scene state is read from SceneManager and the
/// managers' singletons, and screen text from Play.Show.
/// </summary>
public class MenuTests
{
    static void ToMenu() { Play.Start(); Play.Run("wait 3"); }


    [Fact]
    public void PlaySwitchesToGameplayAndRemembersFirstPlay()
    {
        ToMenu();
        int firstPlays = 0;
        // The first-play event fires during the click itself, before any wait.
        Object.FindObjectOfType<FirstTimePlayChecker>().onFirstTimePlaying.AddListener(() => firstPlays++);
        Assert.Equal("clicked CanvasMainMenu/Play", Play.Run("click CanvasMainMenu/Play"));
        Assert.Equal(1, firstPlays);
        Play.Run("wait 0.3");
        // At 0.3 s the fade covers more than half. After 2 s Gameplay is active, Menu is unloaded
        // and the fade is clear.
        Assert.True(CanvasFadeSceneManager.I.animFadeInOutUtility.canvasGroup.alpha > 0.5f);
        Play.Run("wait 2");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("Menu").isLoaded);
        Assert.Equal(0f, CanvasFadeSceneManager.I.animFadeInOutUtility.canvasGroup.alpha);
        // No Gameplay load is still pending. The saved flag is read with true as its default, so a
        // missing key would fail the check just as an unsaved flag would.
        Assert.False(MySceneManager.I.CheckLoadSceneAsync("Gameplay"));
        Assert.False(ES3.Load("FIRST_TIME_PLAYING", true));
        // A restart reloads only the active Gameplay scene; the Boot scene and its managers stay.
        var scenes = MySceneManager.I;
        scenes.RestartScene();
        Play.Run("wait 2");
        // The same manager instance survives without being destroyed, and exactly one
        // GameplayManager exists, so the reload did not duplicate the scene.
        Assert.True(scenes && scenes == MySceneManager.I);
        Assert.Equal(("Gameplay", 1), (SceneManager.GetActiveScene().name, Object.FindObjectsOfType<GameplayManager>().Length));

        // Restarting from the save makes this a repeat play, so onNotFirstTimePlaying fires on the
        // click instead.
        Play.Start(Play.SaveDir);
        Play.Run("wait 3");
        bool later = false;
        Object.FindObjectOfType<FirstTimePlayChecker>().onNotFirstTimePlaying.AddListener(() => later = true);
        Play.Run("click CanvasMainMenu/Play");
        Assert.True(later);
        // A second tap while the first switch is still loading leaves both switches to finish.
        Play.Run("wait 0.2");
        Play.Run("click CanvasMainMenu/Play");
        Play.Run("wait 3");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LainnyaButtonsLoadTheGameplaySceneOnceBehindTheIndicatorAndUnloadIt()
    {
        const string L = "CanvasMainMenu/CanvasLainnya/";
        ToMenu();
        // Sound instance count before any Gameplay load, compared again after the unload.
        int soundInstances = FMODUnity.RuntimeManager.instanceCount;
        Play.Run("click CanvasMainMenu/Lainnya");
        Play.Run("wait 0.5");
        Play.Run("click " + L + "LoadScene");
        Play.Run("wait 0.3");
        Assert.True(CanvasFadeSceneManager.I.animFadeInOutUtility.canvasGroup.alpha > 0.5f);
        // Clicked again while the first load is still under the fade. The checks below show that
        // Menu stays active with Gameplay loaded beside it, not instead of it.
        Play.Run("click " + L + "LoadScene");
        Play.Run("wait 2");
        Assert.Equal(("Menu", true, 0f), (SceneManager.GetActiveScene().name, SceneManager.GetSceneByName("Gameplay").isLoaded,
            CanvasFadeSceneManager.I.animFadeInOutUtility.canvasGroup.alpha));
        // A click after loading has finished still leaves a single GameplayManager.
        Play.Run("click " + L + "LoadScene");
        Play.Run("wait 2");
        Assert.Single(Object.FindObjectsOfType<GameplayManager>());
        Play.Run("click " + L + "UnloadScene");
        Play.Run("wait 1");
        Assert.False(SceneManager.GetSceneByName("Gameplay").isLoaded);
        Assert.DoesNotContain("CanvasHUD/", Play.Show());
        // The unloaded scene's sound instances are released, and its currency texts no longer listen for changes.
        Assert.Equal(soundInstances, FMODUnity.RuntimeManager.instanceCount);
        // Reads UnityEventBase's private runtime listener list by reflection. A target that is a
        // destroyed CurrencyUI tests false under Unity's object check, which would mean a text
        // left subscribed.
        var listeners = (List<System.Delegate>)typeof(UnityEngine.Events.UnityEventBase).GetField("runtime", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(CurrencyManager.I.onCurValChanges);
        Assert.DoesNotContain(listeners, d => d.Target is CurrencyUI ui && !ui);
    }

    [Fact]
    public void OpeningVideoEndsIntoTheMenu()
    {
        // A 2.5 s boot leaves the opening video playing and the Play button not yet shown. Three
        // more seconds end the video and bring up the menu.
        Play.Start(bootSeconds: 2.5f);
        Assert.Contains("[video] OpeningVideo playing opening", Play.Show());
        Assert.DoesNotContain("CanvasMainMenu/Play", Play.Show());
        Play.Run("wait 3");
        Assert.DoesNotContain("[video]", Play.Show());
        Assert.Contains("[button] CanvasMainMenu/Play", Play.Show());
    }

    [Fact]
    public void VersionShowsAndFirebaseIsHeld()
    {
        ToMenu();
        Assert.Contains("CanvasMainMenu/Version \"v " + Application.version + "\"", Play.Show());
        // Reads the private app field by reflection. It polls for up to 2000 ms because the field
        // may be set after the menu appears.
        var app = typeof(FirebaseAnalytic).GetField("app", BindingFlags.NonPublic | BindingFlags.Instance);
        var analytic = Object.FindObjectOfType<FirebaseAnalytic>();
        Assert.True(System.Threading.SpinWait.SpinUntil(() => app.GetValue(analytic) != null, 2000));
    }

    [Fact]
    public void SettingsApplySaveAndRestore()
    {
        ToMenu();
        Play.Run("click CanvasMainMenu/Settings");
        // A slider value of -80 shows the muted variant and writes -80 to the mixer's Master
        // Volume. LOW graphics gives quality level 1, fog on and camera shadows off.
        Play.Run("slide UIManager/CanvasSetting/SfxVolume -80");
        Play.Run("slide UIManager/CanvasSetting/CamSensitivity 2");
        Play.Run("click UIManager/CanvasSetting/Graphic/LOW");
        Play.Run("click UIManager/CanvasSetting/Input/MOBILE_DPAD");
        Assert.Contains("SfxVolume/SfxVolumeMuted/Text", Play.Show());
        Assert.Equal(-80f, SettingManager.I.audioMixer.values["Master Volume"]);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.True(RenderSettings.fog);
        Assert.False(MainCamera.I.cam.GetUniversalAdditionalCameraData().renderShadows);
        Assert.Equal(InputType.MOBILE_DPAD, SettingManager.I.inputType);
        Play.Run("quit");

        // After the restart, both sliders, the graphic type and the input type are read back from
        // the save.
        Play.Start(Play.SaveDir);
        Play.Run("wait 3");
        Play.Run("click CanvasMainMenu/Settings");
        var shown = Play.Show();
        Assert.Contains("[slider] UIManager/CanvasSetting/SfxVolume = -80", shown);
        Assert.Contains("[slider] UIManager/CanvasSetting/CamSensitivity = 2", shown);
        Assert.Equal(GraphicSettingType.LOW, SettingManager.I.curGraphicSettingType);
        Assert.Equal(InputType.MOBILE_DPAD, SettingManager.I.inputType);
    }

    [Fact]
    public void LanguageSwitchShowsAndIsKept()
    {
        ToMenu();
        // Default-language text. Find(true) also finds an inactive LanguageSetting, and it reports
        // index 0 when Settings opens.
        Assert.Contains("\"Reset harian dalam ", Play.Show());
        int reported = -1;
        Object.FindObjectOfType<LanguageSetting>(true).onFinishLoad.AddListener(i => reported = i);
        Play.Run("click CanvasMainMenu/Settings");
        Assert.Equal(0, reported);
        Play.Run("click UIManager/CanvasSetting/Language/English");
        // One second lets the switch finish, and the English text is still shown after the
        // restart.
        Play.Run("wait 1");
        Assert.Contains("\"Daily reset in ", Play.Show());
        Play.Run("quit");

        Play.Start(Play.SaveDir);
        Play.Run("wait 3");
        Assert.Contains("\"Daily reset in ", Play.Show());
    }
}
