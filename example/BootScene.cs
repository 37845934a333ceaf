// The Boot scene as the editor would save it: everything that lives all game (managers, shared canvases, camera).
using CodeStage.AntiCheat.Detectors;
using CyneTro;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Puts every object that lasts the whole game into the scene; later steps in Build look up objects
/// made by earlier ones, so the order of steps is part of its contract.
/// </summary>
static class BootScene
{
    /// <summary>The shared settings canvas, opened from the menu.</summary>
    public static GameObject SettingCanvas { get; private set; }

    /// <summary>
    /// Each Add makes a new root object with one component, so objects are created, and wake, in
    /// the order written here. The calls at the end, DailyCanvases.BuildBoot and the rest, look up
    /// the managers, UIManager canvases and UiCanvases built above, so they must stay after them.
    /// </summary>
    public static void Build(Content c)
    {
        // MainCamera wakes before SettingManager, whose Awake applies the graphic setting to it.
        var cam = Go("MainCamera");
        // The MainCamera tag is what Camera.main and tag lookups use to find this camera.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 10, -10);
        // From (0, 10, -10), a 45 degree pitch points the view at the origin: the view ray drops
        // 10 units in height over 10 units forward.
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<CinemachineImpulseSource>();
        cam.AddComponent<MainCamera>();

        var save = Add<SaveManager>("SaveManager");
        save.autoLoad = true;
        var game = Add<GameManager>("GameManager");
        game.baseRarityDatabaseSo = c.rarityDb;
        // The same 5 is used for EnergyManager.eneryCap below and as the starting ENERGY amount in
        // Content.
        game.defaultEnergyMaxCapacity = 5;
        Add<LocalizationManager>("LocalizationManager");

        var audio = Add<AudioManager>("AudioManager");
        // Both audio sources sit on children of the AudioManager object: Music keeps the default
        // playOnAwake and loops the menu music, while Sfx stays silent until a clip is played
        // through it.
        audio.bgmAudioSource = Add<AudioSource>("Music", audio.transform);
        audio.bgmAudioSource.clip = c.menuMusic;
        audio.bgmAudioSource.loop = true;
        audio.audioSource = Add<AudioSource>("Sfx", audio.transform);
        audio.audioSource.playOnAwake = false;
        audio.buttonSfx = c.buttonSfx; audio.openPopUpSfx = c.popupSfx; audio.failSfx = c.failSfx;
        audio.purchaseSfx = c.purchaseSfx; audio.claimRewardSfx = c.claimSfx; audio.slideCanvasSfx = c.slideSfx;

        var setting = Add<SettingManager>("SettingManager");
        setting.audioMixer = new AudioMixer();
        setting.graphicSettingSoList = c.graphicSettings;

        var ui = Add<UIManager>("UIManager");
        // BuildSharedCanvases puts the Canvas on the UIManager object, and the setting canvas is
        // then parented under that same transform, so it is drawn by that canvas.
        BuildSharedCanvases(ui, c);
        BuildSettingCanvas(ui.transform, setting);

        var fade = Add<CanvasFadeSceneManager>("CanvasFadeSceneManager");
        var fadePanel = Ui<CanvasGroup>("Fade", fade.transform);
        fadePanel.gameObject.AddComponent<Image>().color = Color.black;
        var fadeUtil = fadePanel.gameObject.AddComponent<AnimFadeInOutUtility>();
        fadeUtil.doFadeInOnEnable = false;
        fadeUtil.canvasGroup = fadePanel;
        fade.animFadeInOutUtility = fadeUtil;

        Add<CurrencyManager>("CurrencyManager").currencyDatabaseSo = c.currencyDb;
        var energy = Add<EnergyManager>("EnergyManager");
        energy.eneryCap = 5; energy.rechargeTimeNeeded = 60; energy.rechargePricePerEnergy = 5;
        // UiCanvases.Build runs here, before DailyCanvases.BuildBoot, because that method places
        // the free gem ad inside UiCanvases.PremiumShop.
        UiCanvases.Build(ui, c);
        Add<RealTimeManager>("RealTimeManager");
        var time = Add<TimeManager>("TimeManager");
        Add<TutorialManager>("TutorialManager").tutorialDataBase = c.tutorialDb;
        var missions = Add<MissionManager>("MissionManager");
        missions.missionDatabaseSo = c.missionDb;
        var gacha = Add<GachaManager>("GachaManager");
        gacha.gachaDatabaseSo = c.gachaDb;
        Add<SingletonDatabase>("SingletonDatabase").databaseSo = c.itemDb;

        // Save and load listeners the scene joins (the managers that add their own do so in Start).
        Wire(save.onSave, gacha, "SaveGame", null);
        Wire(save.onSave, missions, "SaveGame", null);
        Wire(save.onSave, setting, "SaveSetting", null);
        // As with the save listeners, the null argument means each method is called with no
        // argument; gacha listens to both save and load, TimeManager only to load.
        Wire(save.onLoad, gacha, "LoadGame", null);
        Wire(save.onLoad, time, "LoadGame", null);

        var scenes = Add<MySceneManager>("MySceneManager");
        scenes.firstScene = c.sceneBoot; scenes.sceneMenu = c.sceneMenu; scenes.sceneGameplay = c.sceneGameplay;
        var loader = scenes.gameObject.AddComponent<SceneLoadUtility>();

        var checkManager = Add<CustomTimeCheatingDetectorManager>("TimeCheckManager");
        // When the time check raises onLoadGame, SwitchScene on the loader that shares
        // MySceneManager's object is called with the Menu scene, so raising that event moves the
        // game to Menu.
        Wire(checkManager.onLoadGame, loader, "SwitchScene", c.sceneMenu);
        var check = Go("TimeCheatingDetector");
        check.AddComponent<TimeCheatingDetector>();
        // TimeCheatingDetector and its custom companion share one object; the companion holds the
        // message shown when a mismatch is found.
        check.AddComponent<CustomTimeCheatingDetector>().cheatTimeDetectedMsg = Str("Waktu perangkat tidak sesuai. Game akan ditutup.");

        Add<FirebaseAnalytic>("FirebaseAnalytic");
        Add<MouseClick>("MouseClick");
        DailyCanvases.BuildBoot(ui, c);
        StoryScene.BuildBoot(ui, c);
        SceneHelpers.BuildBoot(ui, c); UiHelpers.BuildBoot(ui, c);
        MissionScene.BuildBoot(ui, c);
    }

    /// <summary>
    /// Adds the Canvas straight onto the UIManager object; the popup and both indicators are built
    /// inactive under it and assigned to UIManager fields.
    /// </summary>
    static void BuildSharedCanvases(UIManager ui, Content c)
    {
        var canvas = ui.gameObject.AddComponent<Canvas>();
        var popup = Ui<PopUpMessage>("PopUpMessage", ui.transform, false);
        popup.gameObject.AddComponent<CanvasGroup>();
        var tag = popup.gameObject.AddComponent<PopUpUITag>();
        popup.message = Text(popup.transform, "Message");
        // Each popup button gets two persistent listeners, the popup's own handler added by Button
        // and then the tag's DisableGameObject; persistent calls run in the order added, so the
        // handler runs before the popup is hidden.
        var ok = Button(popup.transform, "OK", "Okay", popup, "OnOkayClose", null);
        Wire(ok.onClick, tag, "DisableGameObject", null);
        var no = Button(popup.transform, "No", "Tidak", popup, "OnNoClose", null);
        Wire(no.onClick, tag, "DisableGameObject", null);
        popup.okayButtonText = ok.GetComponentInChildren<TextMeshProUGUI>(true);
        popup.noButtonText = no.GetComponentInChildren<TextMeshProUGUI>(true);
        popup.noButton = no.gameObject;
        ui.popUpMessageCanvas = popup;

        ui.savingIndicatorUI = Ui("SavingIndicator", ui.transform, false);
        Text(ui.savingIndicatorUI.transform, "Text", "Saving...");
        ui.loadingSceneIndicatorUI = Ui("LoadingIndicator", ui.transform, false);
        Text(ui.loadingSceneIndicatorUI.transform, "Text", "Loading...");
        // Content fills rarities for every RarityType, so each lookup here succeeds; a missing key
        // would throw KeyNotFoundException. BASIC supplies the common frame.
        ui.frameCommon = c.rarities[RarityType.BASIC].rarityFrame; ui.frameUncommon = c.rarities[RarityType.UNCOMMON].rarityFrame;
        ui.frameRare = c.rarities[RarityType.RARE].rarityFrame; ui.frameEpic = c.rarities[RarityType.EPIC].rarityFrame;
        ui.frameLegendary = c.rarities[RarityType.LEGENDARY].rarityFrame; ui.frameGod = c.rarities[RarityType.GOD].rarityFrame;
    }

    /// <summary>
    /// Builds the inactive settings panel, records it in SettingCanvas and gives it a Close button
    /// that calls SetActive(false) on the panel.
    /// </summary>
    static void BuildSettingCanvas(Transform parent, SettingManager setting)
    {
        var panel = Ui("CanvasSetting", parent, false);
        SettingCanvas = panel;
        var audio = panel.AddComponent<AudioSetting>();
        // Each volume slider is wired both ways: moving it calls the AudioSetting handler, and the
        // onLoad event sets the slider's value through its property setter. The range -80 to 0
        // matches mixer volumes in decibels, 0 being full volume.
        Slider VolumeSlider(string name, string onChange, UnityEngine.Events.UnityEvent<float> onLoad, out GameObject mute)
        {
            var s = Ui<Slider>(name, panel.transform);
            s.minValue = -80; s.maxValue = 0;
            Wire(s.onValueChanged, audio, onChange);
            Wire(onLoad, s, "set_value");
            mute = Ui(name + "Muted", s.transform);
            Text(mute.transform, "Text", "Muted");
            return s;
        }
        VolumeSlider("SfxVolume", "OnSfxVolSliderChange", audio.onLoadSfxVol, out audio.sfxMuteGo);
        VolumeSlider("MusicVolume", "OnMusicVolSliderChange", audio.onLoadMusicVol, out audio.musicMuteGo);

        var cam = panel.AddComponent<CamSetting>();
        cam.camSensitivitySlider = Ui<Slider>("CamSensitivity", panel.transform);
        cam.camSensitivitySlider.minValue = 0.1f; cam.camSensitivitySlider.maxValue = 3;

        var graphic = Ui("Graphic", panel.transform);
        // One button per enum value, labelled with its name and passing the value as the argument,
        // so a new GraphicSettingType or InputType gets a button without any change here.
        foreach (GraphicSettingType t in System.Enum.GetValues(typeof(GraphicSettingType)))
            Button(graphic.transform, t.ToString(), t.ToString(), setting, "ChangeGraphicQuality", t);
        var input = Ui("Input", panel.transform);
        foreach (InputType t in System.Enum.GetValues(typeof(InputType)))
            Button(input.transform, t.ToString(), t.ToString(), setting, "ChangeMobileInput", t);
        var language = panel.AddComponent<LanguageSetting>();
        var languages = Ui("Language", panel.transform);
        // Index 0 is Indonesian and 1 is English, the same order in which Content registers the
        // locales.
        Button(languages.transform, "Indonesia", "Bahasa Indonesia", language, "ChangeLanguage", 0);
        Button(languages.transform, "English", "English", language, "ChangeLanguage", 1);
        Button(panel.transform, "Close", "Close", panel, "SetActive", false);
    }
}
