// [helpers] UI helpers, files and links, items: the loading indicator's dots on the boot fade's events, the owned-item
// record and the save button (Boot); the "Lainnya" popup with its tabs, sub-menus, pet cards (sort, focus, drag),
// community link and the Gameplay scene's load and unload buttons (Menu); the bag-space bars, the screenshot button
// and the new-area cutscene (Gameplay).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyneTro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using static Build;

static class UiHelpers
{
    public const string CommunityLink = "https://example.com/komunitas";

    /// <summary>Assets, once per game start: the item database SingletonDatabase holds gets every pet and equipment.</summary>
    public static void AddContent(Content c)
    {
        foreach (var so in c.petDb.baseItemList.Values.Concat(c.equipmentDb.baseItemList.Values)) c.itemDb.baseItemList[so.id] = so;
    }

    /// <summary>Boot scene parts.</summary>
    public static void BuildBoot(UIManager ui, Content c)
    {
        // The loading indicator shows, with its running dots, while the boot fade covers the screen.
        var loading = ui.loadingSceneIndicatorUI;
        loading.GetComponentInChildren<TextMeshProUGUI>(true).text = "Loading";
        loading.GetComponentInChildren<TextMeshProUGUI>(true).gameObject.AddComponent<LoadingTextUI>();
        var fade = Object.FindObjectOfType<CanvasFadeSceneManager>(true).animFadeInOutUtility;
        Wire(fade.onFinishFadeIn, loading, "SetActive", true);
        Wire(fade.onFinishFadeOut, loading, "SetActive", false);

        var save = Object.FindObjectOfType<SaveManager>(true);
        var owned = Add<BaseDataManager>("ItemDataManager");
        owned.KEY_SAVE = "OWNED_ITEMS";
        owned.baseData = new List<BaseData> { new BaseData(c.defaultWeapon) };
        Wire(save.onLoad, owned, "LoadGame", null);
        Wire(save.onLoad, owned, "LoadSo", null);

        var saveBtn = Button(BootScene.SettingCanvas.transform, "Save", "Simpan");
        var saveUtil = saveBtn.gameObject.AddComponent<SaveUtility>();
        Wire(saveBtn.onClick, saveUtil, "OnSaveClick", null);
        Wire(saveUtil.onSaveClick, ui.canvasPopupAutoDissapear.text, "set_text", "Game tersimpan.");
        Wire(saveUtil.onSaveClick, ui.canvasPopupAutoDissapear.gameObject, "SetActive", true);
    }

    /// <summary>Menu scene parts: the "Lainnya" popup (fades in; tabs Koleksi and Komunitas).</summary>
    public static void BuildMenu(Transform menu, Content c)
    {
        var more = Ui<CanvasGroup>("CanvasLainnya", menu, false);
        var fade = more.gameObject.AddComponent<AnimFadeInOutUtility>();
        fade.fadeDuration = 0.3f;
        Wire(fade.onFinishFadeOut, more.gameObject, "SetActive", false);
        Button(more.transform, "Close", "Close", fade, "DoFadeOut", 0.3f);
        Button(menu, "Lainnya", "Lainnya", more.gameObject, "SetActive", true);
        // The game's scene wrapper: loads the Gameplay scene additively behind the load indicator, and unloads it.
        var scenes = more.gameObject.AddComponent<SceneLoadUtility>();
        Button(more.transform, "LoadScene", "Muat Gameplay", scenes, "LoadScene", c.sceneGameplay);
        Button(more.transform, "UnloadScene", "Lepas Gameplay", scenes, "UnloadScene", c.sceneGameplay);
        var subMenus = more.gameObject.AddComponent<CanvasSubMenuController>();
        var koleksi = Ui("Koleksi", more.transform);
        var komunitas = Ui("Komunitas", more.transform);
        subMenus.allSubMenus = new[] { koleksi, komunitas };
        subMenus.firstSubMenu = koleksi;

        var tabs = Ui<TabgroupButton>("Tabs", more.transform);
        tabs.buttons = new[] { ("KoleksiTab", "Koleksi", koleksi), ("KomunitasTab", "Komunitas", komunitas) }
            .Select(t => Button(tabs.transform, t.Item1, t.Item2, subMenus, "Init", t.Item3)).ToList();
        tabs.iconSelected = (RectTransform)Ui("SelectedIcon", tabs.transform, false).transform;
        Text(tabs.iconSelected, "Text", "▲");
        tabs.iconOffset = new Vector2(0, -40);

        // Koleksi: one card per pet (power as its value); tap to focus it, sort by rarity or value, drag and drop back.
        var list = Ui<ParentItemList>("List", koleksi.transform);
        Button(koleksi.transform, "SortRarity", "Urut Rarity", list, "SortItem", SortType.RARITY);
        Button(koleksi.transform, "SortValue", "Urut Power", list, "SortItem", SortType.VALUE);
        var hint = Text(koleksi.transform, "DropHint", "Lepas untuk mengembalikan kartu");
        hint.gameObject.SetActive(false);
        var cards = c.petDb.baseItemList.Values.Cast<PetSo>().Select((pet, i) =>
        {
            var b = Button(list.transform, pet.id, null);
            ((RectTransform)b.transform).anchoredPosition = new Vector2(-200 + 200 * i, 0);
            b.gameObject.AddComponent<CanvasGroup>();
            var card = b.gameObject.AddComponent<BaseItemUI>();
            card.initOnEnable = true;
            card.baseItemData = new BaseItemData(pet, pet.dmgX);
            card.itemNameText = Text(b.transform, "Name");
            card.itemAmountText = Text(b.transform, "Power");
            card.itemIcon = Ui<Image>("Icon", b.transform);
            card.itemFrame = Ui<Image>("Frame", b.transform);
            var item = b.gameObject.AddComponent<UIItemBtn>();
            item.focusGo = Text(b.transform, "Focus", "Dipilih").gameObject;
            item.focusGo.SetActive(false);
            var drag = b.gameObject.AddComponent<DragAndDropUI>();
            Wire(drag.onBeginDrag, hint.gameObject, "SetActive", true);
            Wire(drag.onEndDrag, hint.gameObject, "SetActive", false);
            return item;
        }).ToList();
        foreach (var tapped in cards)
            foreach (var card in cards) Wire(tapped.GetComponent<Button>().onClick, card, "OnSelected", tapped.GetComponent<BaseItemUI>().baseItemData);

        var link = komunitas.AddComponent<HttpLinkUtility>();
        Button(komunitas.transform, "Join", "Gabung Komunitas", link, "OpenLink", CommunityLink);
    }

    /// <summary>Gameplay scene parts, after everything else is built.</summary>
    public static void Build(Content c)
    {
        var hud = GameplayScene.Hud;
        // The bag's free space: a reverse fill on two images (the bar and its glow).
        var space = Ui<BaseCanvasValueBar>("BagSpace", hud);
        space.reverseFill = true; space.useMultipleBar = true;
        space.barImages = new[] { space.gameObject.AddComponent<Image>(), Ui<Image>("Glow", space.transform) };
        Wire(Object.FindObjectOfType<GameplayManager>(true).onMoneyBagChanges, space, "UpdateBar");

        var shot = Button(hud, "Screenshot", "Foto");
        shot.gameObject.AddComponent<HUDTag>();
        var screenshot = shot.gameObject.AddComponent<ScreenShotController>();
        screenshot.filePath = Path.Combine(Application.persistentDataPath, "Screenshots");
        screenshot.fileName = "screenshot";
        Wire(shot.onClick, screenshot, "TakeScreenshot", null);

        // A new area's cutscene: a blank 5-second timeline that hides itself at the end; Skip jumps once to 4.5 s.
        var cutscene = Ui("CutsceneNewArea", hud, false);
        Text(cutscene.transform, "Title", "Area baru terbuka!");
        var director = cutscene.AddComponent<PlayableDirector>();
        var timeline = TimelineAsset.Create("new_area", 5);
        var end = new UnityEvent();
        Wire(end, cutscene, "SetActive", false);
        timeline.AddSignal(4.9, end);
        director.playableAsset = timeline;
        var skip = cutscene.AddComponent<BaseCutscene>();
        skip.targetSkipDur = 4.5;
        Button(cutscene.transform, "Skip", "Lewati", skip, "OnSkipBtn");
        Wire(Object.FindObjectOfType<AreaManager>(true).canvasUnlockArea.onSuccessBuy, cutscene, "SetActive", true);
    }
}
