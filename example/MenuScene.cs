// The Menu scene as the editor would save it: the opening video, then the main menu canvas.
using CyneTro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.Video;
using static Build;

static class MenuScene
{
    public static void Build(Content c)
    {
        var menuManager = Add<MainMenuManager>("MenuManager");
        var loader = menuManager.gameObject.AddComponent<SceneLoadUtility>();
        var firstPlay = menuManager.gameObject.AddComponent<FirstTimePlayChecker>();
        // Both listeners run on onFinishLoadGameplay: first SwitchScene to the gameplay scene,
        // then StartGame with null.
        Wire(menuManager.onFinishLoadGameplay, loader, "SwitchScene", c.sceneGameplay);
        Wire(menuManager.onFinishLoadGameplay, firstPlay, "StartGame", null);

        // The main menu is a root canvas that starts inactive until the opening video finishes.
        var menu = Ui<Canvas>("CanvasMainMenu", null, false);
        Text(menu.transform, "Title", "Main Menu");
        Text(menu.transform, "Version").gameObject.AddComponent<VersionText>();
        var reset = Text(menu.transform, "DailyReset").gameObject.AddComponent<RealtimeResetText>();
        reset.realTimeResetType = RealTimeResetType.DAILY;
        // The plain text is the default, and the localized string comes from table "Menu" with key
        // "daily_reset".
        reset.defaultTextLoc = new StringTextLoc("Daily reset in ") { stringTextLoc = new LocalizedString("Menu", "daily_reset") };
        Button(menu.transform, "Play", "Play", menuManager, "Play");
        // Settings activates BootScene.SettingCanvas, so the Boot scene's canvas must already be
        // built.
        Button(menu.transform, "Settings", "Settings", BootScene.SettingCanvas, "SetActive", true);
        UiCanvases.BuildMenu(menu.transform, c);
        DailyCanvases.BuildMenu(menu.transform, c);
        StoryScene.BuildMenu(menu.transform, c);
        UiHelpers.BuildMenu(menu.transform, c);

        var video = Ui<VideoPlayer>("OpeningVideo");
        video.clip = c.openingVideo;
        var opening = video.gameObject.AddComponent<SceneOpeningController>();
        opening.videoPlayer = video;
        // When the video finishes, it is hidden and the menu is shown.
        Wire(opening.onFinishVideoPlayer, video.gameObject, "SetActive", false);
        Wire(opening.onFinishVideoPlayer, menu.gameObject, "SetActive", true);
    }
}
