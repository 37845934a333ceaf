// [pet] content and scene parts: three pets of different rarities, the BABY/TEEN/ADULT merge tiers, one pet
// gacha per area, the pet gacha and pet list canvases and the HUD button that opens the list.
using CyneTro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class PetScene
{
    /// <summary>Assets, once per game start (databases are filled before the managers wake).</summary>
    public static void AddContent(Content c)
    {
        // Builds one pet asset; every pet is marked gachaAble and its rarity asset is looked up in
        // c.rarities, so c.rarities must already hold an entry for each rarity used here.
        PetSo Pet(string id, string name, RarityType rarity, long dmgX) =>
            Content.Item<PetSo>(id, name, p => { p.dmgX = dmgX; p.raritySo = c.rarities[rarity]; p.gachaAble = true; });
        var ayam = Pet("PET_AYAM", "Ayam", RarityType.BASIC, 2);
        var kucing = Pet("PET_KUCING", "Kucing", RarityType.RARE, 3);
        var naga = Pet("PET_NAGA", "Naga", RarityType.LEGENDARY, 5);
        // Each pet is stored under its own id as the key, so the three ids must differ.
        foreach (var p in new[] { ayam, kucing, naga }) c.petDb.baseItemList.Add(p.id, p);

        // Pairs each merge tier with its damage multiplier (BABY 1, TEEN 2, ADULT 3); the L suffix
        // makes each value a long.
        foreach (var (type, dmgX) in new[] { (PetMergeType.BABY, 1L), (PetMergeType.TEEN, 2L), (PetMergeType.ADULT, 3L) })
        {
            // The id is "MERGE_" plus the enum name, e.g. "MERGE_TEEN"; the display name comes
            // from the nested conditional, so any tier other than BABY or TEEN would be named
            // "Adult".
            var m = Content.Item<PetMergeSo>("MERGE_" + type, type == PetMergeType.BABY ? "Baby" : type == PetMergeType.TEEN ? "Teen" : "Adult",
                s => { s.petMergeType = type; s.duplicatedAmountNeeded = 2; s.dmgX = dmgX; });
            c.petMergeDb.baseItemList.Add(m.id, m);
        }

        // Creates one pet gacha per area, in area order; n is the 1-based area number used in ids,
        // names and prices.
        for (int i = 0; i < c.areas.Count; i++)
        {
            int n = i + 1;
            // Weights for (ayam, kucing, naga): the first area gives 70/25/5 and every later area
            // gives 40/40/20. Both sets add up to 100.
            var rates = n == 1 ? new[] { (ayam, 70f), (kucing, 25f), (naga, 5f) } : new[] { (ayam, 40f), (kucing, 40f), (naga, 20f) };
            // For the second area (i = 1, n = 2) this gives the id "PET_GACHA_2" and the name
            // "Telur Pet 2".
            var gacha = Content.Item<PetGachaSo>("PET_GACHA_" + n, "Telur Pet " + n, g =>
            {
                // Turns each (pet, weight) pair into a WeightedItemSoDropRate, keeping the order
                // of the rates array.
                g.itemDropRates = System.Array.ConvertAll(rates, r => new WeightedItemSoDropRate(r.Item1, r.Item2, Vector2.one));
                // The price grows with the area number: 20 × n money, so 20 in area 1 and 60 in
                // area 3.
                g.itemShop.price = new CurrencyAndValue(c.currencies[CurrencyType.MONEY], 20 * n);
            });
            c.petGachaDb.baseItemList.Add(gacha.id, gacha);
            // The same asset is both registered in petGachaDb and assigned to its area, so each
            // area points at its own gacha.
            c.areas[i].petGachaSo = gacha;
        }
    }

    /// <summary>Gameplay scene parts, after the player, areas and HUD are built.</summary>
    public static void Build(Content c)
    {
        // Passing true makes the search include inactive objects. If the scene has no PetManager,
        // the call returns null and the next line throws a NullReferenceException.
        var pets = Object.FindObjectOfType<PetManager>(true);
        pets.canvasPetGacha = BuildGacha();
        pets.canvasPetList = BuildList();
        // The HUD button calls OnOpenCanvasPetList on the manager; the HUDTag is added to the
        // button's game object.
        Button(GameplayScene.Hud, "Pets", "Pets", pets, "OnOpenCanvasPetList").gameObject.AddComponent<HUDTag>();
    }

    /// <summary>
    /// Creates an inactive canvas under the HUD with a CanvasGroup. The PopUpUITag goes on the
    /// popup's own object, so the Close button's DisableGameObject acts on that popup.
    /// </summary>
    static T Popup<T>(string name) where T : Component
    {
        var p = Ui<T>(name, GameplayScene.Hud, false);
        p.gameObject.AddComponent<CanvasGroup>();
        Button(p.transform, "Close", "Close", p.gameObject.AddComponent<PopUpUITag>(), "DisableGameObject");
        return p;
    }

    /// <summary>
    /// Creates the gacha popup: a title, a parent for the drop-rate rows, the row prefab and two
    /// buttons.
    /// </summary>
    static CanvasPetGacha BuildGacha()
    {
        var g = Popup<CanvasPetGacha>("CanvasPetGacha");
        Text(g.transform, "Title", "Gacha Pet");
        g.parentRewardList = Ui("Rates", g.transform).transform;
        // Builds the drop-rate row prefab once; its frame, icon and rate text are children of the
        // row.
        g.uiItemPetDropRatePrefab = Host.Asset(() =>
        {
            var row = Ui<UIItemPetDropRate>("PetRate");
            row.frame = Ui<Image>("Frame", row.transform);
            row.petIcon = Ui<Image>("Icon", row.transform);
            row.dropRateText = Text(row.transform, "Rate");
            return row;
        });
        // The button gets no label; instead a "Price" text is made inside it and that text becomes
        // priceText. The 10x button on the next line follows the same pattern.
        g.priceText = Text(Button(g.transform, "Gacha1x", null, g, "OnGacha1x").transform, "Price");
        g.price10xText = Text(Button(g.transform, "Gacha10x", null, g, "OnGacha10x").transform, "Price");
        return g;
    }

    /// <summary>
    /// Creates the pet list popup. The detail panel, merge panel and the equip/unequip toggling are
    /// all set up here.
    /// </summary>
    static CanvasPetList BuildList()
    {
        var l = Popup<CanvasPetList>("CanvasPetList");
        l.totalPetEffectText = Text(l.transform, "Total");
        l.parentPetList = Ui("List", l.transform).transform;
        // The pet button prefab is created without a parent. Its selected and equipped markers
        // start inactive, and clicking it calls OnSelectedClick on the PetBtn.
        l.petBtnPrefab = Host.Asset(() =>
        {
            var b = Button(null, "PetBtn", null).gameObject.AddComponent<PetBtn>();
            b.effectText = Text(b.transform, "Effect");
            b.petIcon = Ui<Image>("Icon", b.transform);
            b.labelImg = Ui<Image>("Label", b.transform);
            b.selectedGo = Ui("Selected", b.transform, false);
            Text(b.selectedGo.transform, "Text", "Selected");
            b.equippedGo = Ui("Equipped", b.transform, false);
            Text(b.equippedGo.transform, "Text", "Equipped");
            Wire(b.GetComponent<Button>().onClick, b, "OnSelectedClick");
            return b;
        });
        // The "Pilih pet" placeholder starts active, while the Detail panel starts inactive.
        l.noPetSelectedGo = Ui("NoPet", l.transform);
        Text(l.noPetSelectedGo.transform, "Text", "Pilih pet");

        var d = Ui("Detail", l.transform, false);
        l.petSelectedGo = d;
        l.petNameText = Text(d.transform, "Name");
        l.petMergeText = Text(d.transform, "Tier");
        l.petEffectText = Text(d.transform, "Effect");
        l.petRarityText = Text(d.transform, "Rarity");
        l.petIcon = Ui<Image>("Icon", d.transform);
        l.petRarityFrame = Ui<Image>("RarityFrame", d.transform);
        var equip = Button(d.transform, "Equip", "Equip", l, "OnEquipBtn");
        var unequip = Button(d.transform, "Unequip", "Unequip", l, "OnUnequipBtn");
        l.equipBtn = equip.gameObject; l.unequipBtn = unequip.gameObject;
        // Both buttons toggle the pair. After Equip is clicked, equipBtn is hidden (false) and
        // unequipBtn is shown (true); clicking Unequip reverses this.
        foreach (var (b, equipped) in new[] { (equip, true), (unequip, false) })
        {
            Wire(b.onClick, l.equipBtn, "SetActive", !equipped);
            Wire(b.onClick, l.unequipBtn, "SetActive", equipped);
        }

        // The merge panel starts hidden. The Merge button first calls UpdateMergePetEffect and
        // then shows the panel.
        var merge = Ui("MergePanel", d.transform, false);
        var open = Button(d.transform, "Merge", "Merge", l, "UpdateMergePetEffect");
        Wire(open.onClick, merge, "SetActive", true);
        l.mergeText = Text(merge.transform, "Text");
        var confirm = Button(merge.transform, "Confirm", "Merge!", l, "OnMergeBtn");
        // These refresh listeners are added after the OnMergeBtn listener that Button attached, so
        // confirming a merge also refreshes the merge text and the total effect.
        Wire(confirm.onClick, l, "UpdateMergePetEffect", null);
        Wire(confirm.onClick, l, "UpdateTotalPetEffect", null);
        // This Close button hides only the merge panel; the pet list stays open.
        Button(merge.transform, "Close", "Close", merge, "SetActive", false);
        return l;
    }
}
