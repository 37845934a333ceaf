// [equipment] content and scene parts: two weapons and two bags per area, the equipment shop and the player's models.
using System.Linq;
using CyneTro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class EquipmentScene
{
    /// <summary>Assets, once per game start (databases are filled before the managers wake).</summary>
    public static void AddContent(Content c)
    {
        var money = c.currencies[CurrencyType.MONEY];
        // Eq prices an item in money and registers it under its id in equipmentDb and in either
        // weaponDb or bagDb, chosen by eqType, so eqType must be set before Eq is called.
        // Registration uses indexer assignment, so registering the same id twice replaces the
        // earlier entry instead of adding a second one.
        T Eq<T>(T so, long price) where T : EquipmentSo
        {
            so.itemShop.price = new CurrencyAndValue(money, price);
            c.equipmentDb.baseItemList[so.id] = so;
            (so.eqType == EquipmentType.WEAPON ? c.weaponDb : c.bagDb).baseItemList[so.id] = so;
            return so;
        }
        // For a weapon, effectVal holds its damage. For a bag, it holds its capacity. Both lambdas
        // set eqType inside the item setup, so Eq sees it already set.
        WeaponSo Weapon(string id, string name, long dmg, long price) => Eq(Content.Item<WeaponSo>(id, name, w => { w.eqType = EquipmentType.WEAPON; w.effectVal = dmg; }), price);
        BagSo Bag(string id, string name, long cap, long price) => Eq(Content.Item<BagSo>(id, name, b => { b.eqType = EquipmentType.BAG; b.effectVal = cap; }), price);
        // Each area gets exactly two weapons and two bags, matching the two item slots of the row
        // prefab built in AreaRow. Area 0 starts with the default item at price 0 and adds one
        // item to buy.
        c.areas[0].weaponSos = new[] { Eq(c.defaultWeapon, 0), Weapon("WEAPON_GOLOK", "Golok", 15, 50) };
        c.areas[0].bagSos = new[] { Eq(c.defaultBag, 0), Bag("BAG_KARUNG", "Karung", 150, 80) };
        // Area 1 has no default item, so both of its entries in each category must be bought.
        c.areas[1].weaponSos = new[] { Weapon("WEAPON_KERIS", "Keris", 40, 300), Weapon("WEAPON_TOMBAK", "Tombak", 80, 600) };
        c.areas[1].bagSos = new[] { Bag("BAG_RANSEL", "Ransel", 300, 300), Bag("BAG_KOPER", "Koper", 500, 600) };
    }

    /// <summary>Gameplay scene parts: the equipment shop in the HUD and a model on the player for each weapon and bag.</summary>
    public static void Build(Content c)
    {
        var shop = Ui<CanvasEqShop>("CanvasEqShop", GameplayScene.Hud, false);
        shop.gameObject.AddComponent<CanvasGroup>();
        // Close calls DisableGameObject on a PopUpUITag that is added to the shop itself, so
        // closing goes through that tag.
        Button(shop.transform, "Close", "Close", shop.gameObject.AddComponent<PopUpUITag>(), "DisableGameObject");
        Button(shop.transform, "WeaponTab", "Senjata", shop, "OnChangeEqTypeWeaponClick");
        Button(shop.transform, "BagTab", "Tas", shop, "OnChangeEqTypeBagClick");
        // The area rows built from uiListEqAreaPrefab are placed under parentEqList.
        shop.parentEqList = Ui("List", shop.transform).transform;
        shop.uiListEqAreaPrefab = AreaRow();
        var preview = Ui<UIPreviewEquipment>("Preview", shop.transform);
        preview.eqNameText = Text(preview.transform, "Name");
        preview.eqValText = Text(preview.transform, "Effect");
        preview.eqIcon = Ui<Image>("Icon", preview.transform);
        // Passing true lets FindObjectOfType return an inactive manager too. The EquipmentManager
        // must already exist, and GameplayScene.Build adds it before it calls this method.
        Object.FindObjectOfType<EquipmentManager>(true).canvasEqShop = shop;

        // PlayerEquipment is added in GameplayScene.BuildPlayer, which runs before this method,
        // and at that point it holds only the default weapon and bag models.
        var models = GameplayScene.Player.GetComponent<PlayerEquipment>();
        // Models keeps the models that already exist and appends one model for each database item
        // that has none yet, comparing by eqSo reference. For example, weaponDb holds the default
        // weapon plus three more; the default already has a model, so three are appended and the
        // array ends with four entries.
        EquipmentModel[] Models(EquipmentModel[] have, BaseDatabaseSo db) => have.Concat(db.baseItemList.Values.Cast<EquipmentSo>()
            .Where(eq => have.All(m => m.eqSo != eq))
            .Select(eq => new EquipmentModel { eqSo = eq, eqModel = Go(eq.id, models.transform, false) })).ToArray();
        models.allWeaponEqModels = Models(models.allWeaponEqModels, c.weaponDb);
        models.allBagEqModels = Models(models.allBagEqModels, c.bagDb);
    }

    /// <summary>The row prefab of one area: its title and two item slots (select by tapping the slot; buy, equip).</summary>
    static UIListEquipmentArea AreaRow() => Host.Asset(() =>
    {
        var row = Ui<UIListEquipmentArea>("AreaRow");
        row.areaTitleText = Text(row.transform, "Title");
        // There are exactly two slots, which matches the two weapons and two bags given to each
        // area in AddContent.
        row.uiEquipmentBts = new[] { Slot(row.transform, "Item1"), Slot(row.transform, "Item2") };
        return row;
    });

    static UIEquipmentBtn Slot(Transform row, string name)
    {
        // The button is created with no target, because the UIEquipmentBtn it should call is only
        // added afterwards; its OnClick is then wired on the next line.
        var slot = Button(row, name, null).gameObject.AddComponent<UIEquipmentBtn>();
        Wire(slot.GetComponent<Button>().onClick, slot, "OnClick");
        slot.priceText = Text(slot.transform, "Price");
        slot.eqIcon = Ui<Image>("Icon", slot.transform);
        // The state markers (locked, selected, buy, equip, equipped) are separate child objects,
        // so the slot can switch each one on or off on its own.
        slot.lockedGo = Text(slot.transform, "Locked", "Locked").gameObject;
        slot.selectedGo = Text(slot.transform, "Selected", "Selected").gameObject;
        slot.buyBtnGo = Button(slot.transform, "Buy", "Buy", slot, "OnBuyClick").gameObject;
        slot.equipBtnGo = Button(slot.transform, "Equip", "Equip", slot, "OnEquipClick").gameObject;
        slot.equippedGo = Text(slot.transform, "Equipped", "Equipped").gameObject;
        return slot;
    }
}
