// [gacha] content and scene parts: one banner with its pools, CanvasGacha on the HUD, the reward detail and the
// gacha animation (cutscenes as blank timelines whose signals call what the cutscenes would, or the skip).
using System.Collections.Generic;
using System.Linq;
using CyneTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using static Build;

static class GachaScene
{
    /// <summary>
    /// Banner is set in AddContent and read by Build and BuildAnimation, so AddContent must run
    /// first, or those methods would see null.
    /// </summary>
    public static GachaSo Banner { get; private set; }

    /// <summary>Assets, once per game start (databases are filled before the managers wake).</summary>
    public static void AddContent(Content c)
    {
        // colorCode is built as "#RRGGBB" with two uppercase hex digits per channel, and alpha is
        // left out. For example, channels 170, 60, 220 give "#AA3CDC".
        foreach (var r in c.rarities.Values) r.colorCode = $"#{r.rarityColor.r:X2}{r.rarityColor.g:X2}{r.rarityColor.b:X2}";
        // Reward makes a currency item that the gacha can drop. It uses the rarity passed in and
        // copies the sprite code of the real currency of the same type, so both show the same
        // icon.
        CurrencySo Reward(string id, string name, CurrencyType type, RarityType rarity) => Content.Item<CurrencySo>(id, name, s =>
        {
            s.currencyType = type; s.itemType = ItemType.CURRENCY; s.raritySo = c.rarities[rarity]; s.gachaAble = true;
            s.currencySpriteCode = c.currencies[type].currencySpriteCode;
        });
        WeightedRarityDrop Drop(RarityType r, float rate) => new WeightedRarityDrop { rarity = r, dropRate = rate };
        Banner = Content.Item<GachaSo>("GACHA_PUSAKA", "Banner Pusaka", g =>
        {
            g.gachaActionName = Str("Tarik");
            // The drop rates add up to 100 (70 + 25 + 4.5 + 0.5), so each rate reads as a
            // percentage.
            g.dropTable = new List<WeightedRarityDrop> { Drop(RarityType.BASIC, 70), Drop(RarityType.RARE, 25), Drop(RarityType.EPIC, 4.5f), Drop(RarityType.LEGENDARY, 0.5f) };
            // There is one reward per rarity: money as BASIC, gem as RARE and the premium coupon
            // as EPIC.
            g.allRewardSos = new List<BaseItemSo> { Reward("GACHA_MONEY", "Kantong Koin", CurrencyType.MONEY, RarityType.BASIC),
                Reward("GACHA_GEM", "Kantong Permata", CurrencyType.GEM, RarityType.RARE), Reward("GACHA_COUPON", "Kupon Premium", CurrencyType.GACHA_COUPON_PREMIUM, RarityType.EPIC) };
            // The listed price is 5 gems.
            g.price = new CurrencyAndValue(c.currencies[CurrencyType.GEM], 5);
            g.allGachaAmounts = new List<GachaAmount> { GachaAmount.GACHA_1X, GachaAmount.GACHA_10X };
            // Pity thresholds are set per rarity: 10 pulls for EPIC and 50 for LEGENDARY.
            g.gachaPityDatas = new List<GachaPityData> { new GachaPityData { raritySo = c.rarities[RarityType.EPIC], pityNeeded = 10 },
                new GachaPityData { raritySo = c.rarities[RarityType.LEGENDARY], pityNeeded = 50 } };
            g.gachaColorMood = new Color32(170, 60, 220, 255);
            // EditorFindAllRewardSos is called last, after allRewardSos and the other fields have
            // been filled in.
            g.EditorFindAllRewardSos();
        });
        // Add is used here instead of the indexer, so a second registration of the same banner id
        // fails instead of replacing the first.
        c.gachaDb.baseItemList.Add(Banner.id, Banner);
    }

    /// <summary>Gameplay scene parts, after the player, areas and HUD are built.</summary>
    public static void Build(Content c)
    {
        var hud = GameplayScene.Hud;
        var gacha = Ui<CanvasGacha>("CanvasGacha", hud, false);
        gacha.gachaSo = Banner;
        gacha.gameObject.AddComponent<DisableHUDTag>();
        gacha.gachaTitleText = Text(gacha.transform, "Title");
        gacha.gachaBannerImage = Ui<Image>("Banner", gacha.transform);
        gacha.pityText = Text(gacha.transform, "Pity");
        gacha.gachaContentGo = Ui("Content", gacha.transform);
        // One GachaButton is made for each value of the GachaAmount enum, so adding an enum value
        // adds a button. Each button is named after its value and keeps that value in gachaAmount.
        gacha.allGachaBtns = System.Enum.GetValues(typeof(GachaAmount)).Cast<GachaAmount>().Select(a =>
        {
            var b = Button(gacha.gachaContentGo.transform, a.ToString(), "");
            var g = b.gameObject.AddComponent<GachaButton>();
            g.gachaAmount = a; g.buttonImage = b.GetComponent<Image>();
            // Passing true to GetComponentInChildren also finds inactive children. This picks up
            // the label text made by the Button helper.
            g.gachaAmountText = b.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            g.priceText = Text(b.transform, "Price");
            return g;
        }).ToArray();
        gacha.skipAnimToggle = Ui<Toggle>("SkipAnimation", gacha.transform);
        Text(gacha.skipAnimToggle.transform, "Label", "Skip");
        // The toggle's onValueChanged is wired to SetSkipAnimation on CanvasGacha.
        Wire(gacha.skipAnimToggle.onValueChanged, gacha, "SetSkipAnimation");
        Button(gacha.transform, "RewardDetail", "Hadiah", gacha, "OnOpenGachaRewardDetail");
        // Close only deactivates the canvas and resets nothing.
        Button(gacha.transform, "Close", "Close", gacha.gameObject, "SetActive", false);

        // The detail canvas is a child of the gacha canvas, so it is hidden whenever the gacha
        // canvas is hidden.
        var detail = Ui<CanvasGachaRewardDetail>("CanvasGachaRewardDetail", gacha.transform, false);
        detail.dropRateText = Text(detail.transform, "DropRate");
        detail.itemParent = Ui<ParentItemList>("Items", detail.transform).transform;
        detail.itemPrefab = UiCanvases.RewardCard();
        Button(detail.transform, "Close", "Close", detail.gameObject, "SetActive", false);
        gacha.canvasGachaRewardDetail = detail;

        // The HUD button has two listeners: this one activates the canvas, and the next line calls
        // Init with the banner.
        var open = Button(hud, "Gacha", "Gacha", gacha.gameObject, "SetActive", true);
        Wire(open.onClick, gacha, "Init", Banner);
        open.gameObject.AddComponent<HUDTag>();
        // BuildAnimation runs once, here. Every onStartGacha afterwards activates that same
        // animation object.
        Wire(gacha.onStartGacha, BuildAnimation(gacha).gameObject, "SetActive", true);
    }

    static GachaResultCard Card(Transform parent)
    {
        var card = Ui<GachaResultCard>("GachaResultCard", parent);
        card.rewardIcon = Ui<Image>("Icon", card.transform);
        card.rewardFrame = Ui<Image>("Frame", card.transform);
        card.rewardBlocker = Ui<Image>("Blocker", card.transform);
        // Each result card has a fade duration of 0.5.
        card.fadeDur = 0.5f;
        card.cashBackGo = Ui("CashBack", card.transform, false);
        card.cashBackText = Text(card.cashBackGo.transform, "Text");
        return card;
    }

    static GachaAnimationUI BuildAnimation(CanvasGacha gacha)
    {
        // The animation object sits under the HUD, not under the gacha canvas, so it stays visible
        // on its own while the gacha canvas is hidden.
        var anim = Ui<GachaAnimationUI>("GachaAnimationUI", GameplayScene.Hud, false);
        var t = anim.transform;
        anim.playableDirector = anim.gameObject.AddComponent<PlayableDirector>();
        // With playOnAwake off, activating the object does not start a timeline by itself.
        anim.playableDirector.playOnAwake = false;
        anim.videoGachaGo = Ui("Video", t, false);
        anim.floatingFolderGo = Ui("FloatingFolder", t);
        anim.gachaFolderParentGo = Ui("Folder", t, false);
        anim.gachaInteractGo = Ui("Interact", anim.gachaFolderParentGo.transform, false);
        Text(anim.gachaInteractGo.transform, "Hint", "Pilih satu pembatas buku");
        anim.openFolderGo = Ui("OpenFolder", anim.gachaFolderParentGo.transform, false);
        anim.bookmarkBackParent2 = Ui("Back", anim.openFolderGo.transform).transform;
        anim.bookmarkFrontParent = Ui("Front", anim.openFolderGo.transform).transform;
        // There are three bookmarks. The interaction button for index i calls OnClickBookmark with
        // i, and the back and front parents each get a child with the matching name "Bookmark" +
        // i.
        for (int i = 0; i < 3; i++)
        {
            Button(anim.gachaInteractGo.transform, "Bookmark" + i, "Pembatas " + (i + 1), anim, "OnClickBookmark", i);
            Ui("Bookmark" + i, anim.bookmarkBackParent2);
            Text(anim.bookmarkFrontParent, "Bookmark" + i, "Pembatas " + (i + 1) + " terbuka");
        }
        anim.resultParentGo = Ui("Result", t, false);
        anim.itemParent = Ui("Cards", anim.resultParentGo.transform).transform;
        anim.result1xGo = Ui("Result1x", anim.resultParentGo.transform, false);
        anim.result1x = Card(anim.result1xGo.transform);
        anim.result10xGo = Ui("Result10x", anim.resultParentGo.transform, false);
        // The result card prefab is built without a parent, while result1x is a card placed in the
        // scene under Result1x.
        anim.gachaResultCardPrefab = Host.Asset(() => Card(null));
        anim.revealRewardSfxBasic = Clip("reveal_basic"); anim.revealRewardSfxUncommon = Clip("reveal_uncommon");
        anim.revealRewardSfxRare = Clip("reveal_rare"); anim.revealRewardSfxEpic = Clip("reveal_epic", 1); anim.revealRewardSfxLegend = Clip("reveal_legend", 1);
        // Exit hides the animation, and its second listener calls Init with the banner again, so
        // the gacha canvas is refreshed when the player returns to it.
        var exit = Button(t, "Exit", "Keluar", anim.gameObject, "SetActive", false);
        Wire(exit.onClick, gacha, "Init", Banner);
        anim.exitButton = exit.gameObject.AddComponent<CanvasGroup>();

        // Signal makes a new UnityEvent that calls the named method on the animation and places it
        // on the timeline at the given time, one event per signal.
        void Signal(TimelineAsset timeline, double at, string method)
        {
            var ev = new UnityEvent();
            Wire(ev, anim, method);
            timeline.AddSignal(at, ev);
        }
        // Cutscene 1 shows the folder at 0.5 and the bookmark choice at 1.5. Cutscene 2 shows the
        // result area at 1 and fills in the result at 1.5, so each later signal depends on the
        // object shown by the earlier one.
        anim.cutscene1 = TimelineAsset.Create("cutscene1", 2);
        Signal(anim.cutscene1, 0.5, "ShowGachaFolderParent");
        Signal(anim.cutscene1, 1.5, "ShowGachaInteract");
        anim.cutscene2 = TimelineAsset.Create("cutscene2", 2);
        Signal(anim.cutscene2, 1, "ShowGachaResultParent");
        Signal(anim.cutscene2, 1.5, "OnShowGachaResult");
        return anim;
    }
}
