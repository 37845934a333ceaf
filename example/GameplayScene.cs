// The Gameplay scene as the editor would save it: the player, the managers, two areas with enemies and shops, the HUD.
using CyneTro;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GameplayScene
{
    /// <summary>
    /// Layer 8 is used both as the enemy prefab's layer and, as 1 &lt;&lt; 8 = 256, in
    /// PlayerAttack.enemyMask, so the two must stay in step.
    /// </summary>
    public const int EnemyLayer = 8;
    /// <summary>Scene objects the other builders (equipment, pets, gacha, story) join to.</summary>
    public static GameObject Player { get; private set; }
    public static Transform Hud { get; private set; }
    public static AreaObj[] Areas { get; private set; }

    public static void Build(Content c)
    {
        // The managers are added first, because later builders find them with FindObjectOfType.
        var gameplay = Add<GameplayManager>("GameplayManager");
        gameplay.baseDmg = 10; gameplay.baseMoneyBagCap = 100; gameplay.movementSpeed = 5; gameplay.playerLv = 1;
        gameplay.attackCdNeeded = 0.5f; gameplay.autoClickCdNeeded = 0.5f; gameplay.convertMoneyBagSfx = Clip("coins");
        var equipment = Add<EquipmentManager>("EquipmentManager");
        // The equipment databases are only useful once EquipmentScene.AddContent has filled them.
        equipment.databaseEqSo = c.equipmentDb; equipment.databaseEqWeaponSo = c.weaponDb; equipment.databaseEqBagSo = c.bagDb;
        equipment.defaultWeaponSo = c.defaultWeapon; equipment.defaultBagSo = c.defaultBag;
        var pets = Add<PetManager>("PetManager");
        pets.databasePetSo = c.petDb; pets.databasePetMergeSo = c.petMergeDb; pets.databasePetGachaSo = c.petGachaDb;
        var enemies = Add<EnemyManager>("EnemyManager");
        enemies.databaseEnemySo = c.enemyDb; enemies.databaseEnemyDifficultySo = c.difficultyDb;
        var areas = Add<AreaManager>("AreaManager");
        areas.databaseAreaSo = c.areaDb; areas.defaultAreaSo = c.areas[0];
        // This single InteractObjUtility serves the coin shop, the equipment shop and the area
        // gate of every area. Each pet shop gets its own.
        var shops = Add<InteractObjUtility>("InteractObjUtility");

        var canvas = Ui<Canvas>("CanvasHUD");
        // Hud is set before any builder that reads GameplayScene.Hud runs.
        Hud = canvas.transform;
        Text(canvas.transform, "Title", "Gameplay");
        UiCanvases.BuildHud(canvas.transform, c);
        BuildHud(canvas.transform, gameplay);
        // The unlock-area pop-up is built on the HUD and handed to the AreaManager.
        areas.canvasUnlockArea = BuildUnlockArea(canvas.transform);

        // The player must exist before EquipmentScene.Build, which extends its PlayerEquipment,
        // and before the builders that join to it.
        Player = BuildPlayer(c);
        // Exactly two areas are built, so c.areas needs at least two entries. The NPC, chest and
        // signboard go into area 0 only.
        Areas = new[] { BuildArea(c, 0, shops), BuildArea(c, 1, shops) };
        var npc = Go("NPC", Areas[0].transform);
        npc.transform.position = new Vector3(4, 0, 0);
        // The sphere collider is a trigger with radius 2, which sets how close the player must be
        // to interact.
        npc.AddComponent<SphereCollider>().isTrigger = true;
        npc.GetComponent<SphereCollider>().radius = 2;
        var talk = npc.AddComponent<BaseInteractableObj>();
        talk.objName = Str("Pak Lurah"); talk.interactOnce = false;
        // The NPC has a dialogue group with zero matrices.
        npc.AddComponent<DialogueController>().dialogueGroupSo = So<DialogueGroupSo>("EmptyDialogue", d => d.dialogueMatrices = new DialogueMatrix[0]);
        // onInteract goes to NPCInteractable.OnInteract.
        Wire(talk.onInteract, npc.AddComponent<NPCInteractable>(), "OnInteract");

        var chest = Go("Chest", Areas[0].transform);
        chest.transform.position = new Vector3(-4, 0, 4);
        chest.AddComponent<SphereCollider>().isTrigger = true;
        chest.GetComponent<SphereCollider>().radius = 2;
        var open = chest.AddComponent<BaseInteractableObj>();
        open.objName = Str("Peti");
        var loot = chest.AddComponent<ItemRewardUtility>();
        // The chest's interactOnce is not set here, unlike the NPC and the shops. Its reward is 10
        // gems.
        loot.rewardDatas = new[] { new BaseItemData(c.currencies[CurrencyType.GEM], 10) };
        Wire(open.onInteract, loot, "OnClaimReward");

        var sign = Go("Signboard", Areas[0].transform);
        sign.transform.position = new Vector3(0, 1, 0);
        sign.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        // Clicking the signboard's 2×2×2 box calls ShakeCam with 2.
        Wire(sign.AddComponent<ClickableObj>().onClick, sign.AddComponent<ShakeCamUtility>(), "ShakeCam", 2f);
        // These builders run after the player, areas and HUD exist. Missions come last.
        EquipmentScene.Build(c); PetScene.Build(c); GachaScene.Build(c); StoryScene.Build(c);
        SceneHelpers.Build(c); UiHelpers.Build(c);
        MissionScene.Build(c);
    }

    static GameObject BuildPlayer(Content c)
    {
        var p = Go("Player");
        p.tag = "Player";
        p.transform.position = new Vector3(0, 0, -3);
        var cc = p.AddComponent<CharacterController>();
        cc.center = new Vector3(0, 1, 0);
        var anim = p.AddComponent<Animator>();
        anim.AddState("Idle", 1); anim.AddState("Attack", 0.5f); anim.AddState("Talk", 1);
        p.AddComponent<PlayerManager>();
        p.AddComponent<PlayerMovement>().rotateSpeed = 720;
        p.AddComponent<PlayerFindEnemy>();
        var attack = p.AddComponent<PlayerAttack>();
        attack.hitboxPoint = Go("Hitbox", p.transform).transform;
        // The hitbox point sits 1 up and 1 in front of the player, and attacks reach a radius of
        // 1.5 around it.
        attack.hitboxPoint.localPosition = new Vector3(0, 1, 1);
        attack.radius = 1.5f;
        // The mask has only the enemy layer set (1 << 8).
        attack.enemyMask = 1 << EnemyLayer;
        attack.previewHitBoxPrefab = Host.Asset(() => Go("HitboxPreview"));
        attack.currentEvent = EventReference.Find("event:/Player/Slash");
        var interact = p.AddComponent<PlayerInteract>();
        interact.interactKeyCode = KeyCode.E;
        interact.interactSfx = Clip("interact");
        // The prompt canvas is a child of the player, so it moves with the player.
        var prompt = Ui<Canvas>("InteractPrompt", p.transform);
        interact.canvasInteractGo = prompt.gameObject;
        interact.interactBtnText = Text(prompt.transform, "Name");
        Button(prompt.transform, "Interact", "Interact", interact, "OnInteract");
        var models = p.AddComponent<PlayerEquipment>();
        // The player starts with only the default weapon and bag models. EquipmentScene.Build
        // appends the others.
        models.allWeaponEqModels = new[] { new EquipmentModel { eqSo = c.defaultWeapon, eqModel = Go(c.defaultWeapon.id, p.transform) } };
        models.allBagEqModels = new[] { new EquipmentModel { eqSo = c.defaultBag, eqModel = Go(c.defaultBag.id, p.transform) } };
        var pet = p.AddComponent<PlayerPet>();
        pet.petParent = Go("Pets", p.transform).transform;
        pet.petObjPrefab = Host.Asset(() => Go("PetFollower"));
        p.AddComponent<BaseCharAnimator>();
        return p;
    }

    static AreaObj BuildArea(Content c, int index, InteractObjUtility shops)
    {
        var so = c.areas[index];
        var area = Add<AreaObj>("Area" + (index + 1));
        area.areaSo = so;
        // Areas are 40 apart along z: area 0 at z 0 and area 1 at z 40. Each trigger box is 30
        // deep, so area 0 covers z −15..15 and area 1 covers z 25..55, and the two never overlap.
        area.transform.position = new Vector3(0, 0, index * 40);
        var trigger = Go("ActivationTrigger", area.transform);
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true; box.size = new Vector3(30, 4, 30);
        trigger.AddComponent<AreaActivationTrigger>();
        // The decoration starts inactive and is listed in objsEnableOnActivate.
        var decor = Go("AreaLights", area.transform, false);
        area.objsEnableOnActivate = new[] { decor };
        // The easy spawner is 6 in front of the area's origin and the boss spawner 12.
        Spawner(area, "EnemySpawner", c.difficulties[EnemyType.EASY], new Vector3(0, 0, 6));
        Spawner(area, "BossSpawner", c.difficulties[EnemyType.BOSS], new Vector3(0, 0, 12));

        // Shop makes an interactable with a trigger of radius 2 that can be used any number of
        // times, at a position local to the area.
        BaseInteractableObj Shop(string name, string label, Vector3 at)
        {
            var g = Go(name, area.transform);
            g.transform.localPosition = at;
            var range = g.AddComponent<SphereCollider>();
            range.isTrigger = true; range.radius = 2;
            var obj = g.AddComponent<BaseInteractableObj>();
            obj.objName = Str(label); obj.interactOnce = false;
            return obj;
        }
        Wire(Shop("CoinShop", "Tukar Uang", new Vector3(-8, 0, -8)).onInteract, shops, "OnIntShopCoin");
        Wire(Shop("EquipmentShop", "Toko Senjata", new Vector3(8, 0, -8)).onInteract, shops, "OnIntShopEquipment");
        var petShop = Shop("PetShop", "Toko Pet", new Vector3(8, 0, 8));
        // Each pet shop has its own InteractObjUtility on the same object.
        Wire(petShop.onInteract, petShop.gameObject.AddComponent<InteractObjUtility>(), "OnIntShopPet");
        // A gate is added only when a next area exists, so with two areas only area 0 gets one. It
        // sits at local z 18, and its label names the next area.
        if (index + 1 < c.areas.Count)
        {
            var gate = Shop("AreaGate", "Buka " + c.areas[index + 1].nameText.stringText, new Vector3(0, 0, 18));
            var unlock = gate.gameObject.AddComponent<IntObjShopArea>();
            unlock.areaSo = c.areas[index + 1];
            // Interacting goes from the gate to IntObjShopArea.OnInteract, whose own onInteract
            // then calls the shared OnIntShopArea.
            Wire(gate.onInteract, unlock, "OnInteract");
            Wire(unlock.onInteract, shops, "OnIntShopArea");
        }
        return area;
    }

    static void Spawner(AreaObj area, string name, EnemyDifficultySo difficulty, Vector3 at)
    {
        var s = Add<EnemySpawner>(name, area.transform);
        s.transform.localPosition = at;
        s.enemyDifficultySo = difficulty;
        // Spawned enemies are placed under the spawner itself.
        s.enemyParent = s.transform;
        s.deadVfx = Go("DeadVfx", s.transform).AddComponent<ParticleSystem>();
    }

    /// <summary>The enemy prefab of one EnemySo: health, collider on the enemy layer, HP bar, radar and its drop.</summary>
    public static EnemyController EnemyPrefab(EnemySo so, Content c) => Host.Asset(() =>
    {
        var e = Go("Enemy_" + so.id);
        // The layer matches PlayerAttack.enemyMask.
        e.layer = EnemyLayer;
        var body = e.AddComponent<SphereCollider>();
        body.center = new Vector3(0, 1, 0); body.radius = 0.5f;
        var health = e.AddComponent<BaseHealth>();
        health.hitVfxParticle = Go("HitVfx", e.transform).AddComponent<ParticleSystem>();
        health.hitEventSfxRef = EventReference.Find("event:/Enemy/Hit");
        health.deadEventSfxRef = EventReference.Find("event:/Enemy/Dead");
        var enemy = e.AddComponent<EnemyController>();
        enemy.enemySo = so; enemy.baseHealth = health;
        var canvas = Ui<Canvas>("Canvas", e.transform);
        enemy.canvasEnemy = canvas.gameObject;
        enemy.enemyNameText = Text(canvas.transform, "Name");
        enemy.enemyDifText = Text(canvas.transform, "Difficulty");
        enemy.enemyDifBg = Ui<Image>("DifficultyBg", canvas.transform);
        enemy.enemyDifIcon = Ui<Image>("DifficultyIcon", canvas.transform);
        var bar = Ui<BaseCanvasValueBar>("HpBar", canvas.transform);
        bar.barImage = bar.gameObject.AddComponent<Image>();
        bar.valueText = Text(bar.transform, "Value");
        // Each health change updates the HP bar through UpdateBar.
        Wire(health.onChangeHealthFltFlt, bar, "UpdateBar");
        var radar = Go("Radar", e.transform);
        var range = radar.AddComponent<SphereCollider>();
        // The radar trigger has radius 5: entering it shows the enemy's canvas and leaving it
        // hides it.
        range.isTrigger = true; range.radius = 5;
        var player = radar.AddComponent<RadarPlayerRange>();
        Wire(player.onPlayerInRange, enemy, "EnableCanvas", true);
        Wire(player.onPlayerOutRange, enemy, "EnableCanvas", false);
        var drop = e.AddComponent<GiveRandomReward>();
        // The money bag always drops (weight 100) in an amount that scales with hp, and gems drop
        // with weight 30 in 1..4. For example, hp 20 gives 5..10 and hp 40 gives 10..20.
        drop.allItemSoDropRates = new[] { new WeightedItemSoDropRate(c.currencies[CurrencyType.MONEY_BAG], 100, new Vector2(5 * (float)so.hp / 20, 10 * (float)so.hp / 20)),
            new WeightedItemSoDropRate(c.currencies[CurrencyType.GEM], 30, new Vector2(1, 4)) };
        // The drop is given when health reaches onDead.
        Wire(health.onDead, drop, "GiveReward");
        return enemy;
    });

    static void BuildHud(Transform hud, GameplayManager gameplay)
    {
        var bag = Ui<BaseCanvasValueBar>("MoneyBag", hud);
        bag.gameObject.AddComponent<HUDTag>();
        bag.barImage = bag.gameObject.AddComponent<Image>();
        bag.valueText = Text(bag.transform, "Value");
        Wire(gameplay.onMoneyBagChanges, bag, "UpdateBar");
        Button(hud, "Attack", "Attack", gameplay, "OnClick").gameObject.AddComponent<HUDTag>();
        var auto = Button(hud, "AutoBattle", "Auto", null);
        auto.gameObject.AddComponent<HUDTag>();
        var autoBtn = auto.gameObject.AddComponent<AutoBattleBtn>();
        autoBtn.activateGO = Ui("On", auto.transform, false);
        Text(autoBtn.activateGO.transform, "Text", "ON");
        Wire(auto.onClick, autoBtn, "OnClick");
        // GameManager is found including inactive objects, so it must already exist.
        Button(hud, "Pause", "Pause", Object.FindObjectOfType<GameManager>(true), "PauseGame").gameObject.AddComponent<HUDTag>();

        var speed = Ui<CanvasGameSpeed>("CanvasGameSpeed", hud);
        speed.curSpeedText = Text(speed.transform, "CurSpeed");
        speed.canvasGameSpeedBtnList = Ui("SpeedList", speed.transform, false);
        var toggle = Button(speed.transform, "SpeedButton", "Speed");
        toggle.gameObject.AddComponent<SpeedMultiplierButton>().canvasSpeedMultiplier = speed.canvasGameSpeedBtnList;
        // There is one button per GameSpeedType, labelled with the enum value plus one, so a value
        // of 0 reads "x1". Only SPEED1 starts unlocked; the others are locked but marked
        // bypassWithSuperBundle.
        foreach (GameSpeedType t in System.Enum.GetValues(typeof(GameSpeedType)))
        {
            var b = Button(speed.canvasGameSpeedBtnList.transform, t.ToString(), "x" + ((int)t + 1)).gameObject.AddComponent<GameSpeedButton>();
            b.gameSpeedType = t;
            b.isUnlocked = t == GameSpeedType.SPEED1;
            b.bypassWithSuperBundle = t != GameSpeedType.SPEED1;
            // The lock marker starts active exactly when the button is locked.
            b.lockGo = Ui("Lock", b.transform, !b.isUnlocked);
            Text(b.lockGo.transform, "Text", "Locked");
        }
    }

    static CanvasUnlockArea BuildUnlockArea(Transform hud)
    {
        var u = Ui<CanvasUnlockArea>("CanvasUnlockArea", hud, false);
        u.gameObject.AddComponent<CanvasGroup>();
        var tag = u.gameObject.AddComponent<PopUpUITag>();
        u.areaNameText = Text(u.transform, "AreaName");
        u.lvReqText = Text(u.transform, "LvReq");
        u.priceText = Text(u.transform, "Price");
        u.areaIcon = Ui<Image>("Icon", u.transform);
        Button(u.transform, "Buy", "Buy", u, "OnBuy");
        Button(u.transform, "Close", "Close", tag, "DisableGameObject");
        // A successful buy closes the pop-up through the same tag as the Close button.
        Wire(u.onSuccessBuy, tag, "DisableGameObject");
        return u;
    }
}
