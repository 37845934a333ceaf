// The example's assets: plain placeholder values, the fewest that let each job show its rules.
using System.Collections.Generic;
using System.Linq;
using CyneTro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using static Build;

/// <summary>
/// Builds all assets in the constructor; BootScene.Build and the other builders read the fields
/// filled here.
/// </summary>
class Content
{
    public readonly Dictionary<RarityType, RaritySo> rarities = new Dictionary<RarityType, RaritySo>();
    public readonly Dictionary<CurrencyType, CurrencySo> currencies = new Dictionary<CurrencyType, CurrencySo>();
    public readonly List<AreaSo> areas = new List<AreaSo>();
    public readonly Dictionary<EnemyType, EnemyDifficultySo> difficulties = new Dictionary<EnemyType, EnemyDifficultySo>();
    /// <summary>
    /// All set in World, which the constructor calls after the shared databases are made.
    /// </summary>
    public BaseDatabaseSo areaDb, enemyDb, difficultyDb, equipmentDb, weaponDb, bagDb, petDb, petMergeDb, petGachaDb;
    public WeaponSo defaultWeapon;
    public BagSo defaultBag;
    public BaseDatabaseSo rarityDb, currencyDb, gachaDb, missionDb, tutorialDb, itemDb;
    public SceneSO sceneBoot, sceneMenu, sceneGameplay;
    public BaseSoList graphicSettings;
    public UnityEngine.Video.VideoClip openingVideo = UnityEngine.Video.VideoClip.Create("opening", 3);
    public AudioClip buttonSfx, popupSfx, failSfx, purchaseSfx, claimSfx, slideSfx, menuMusic;

    /// <summary>
    /// Keys each item by its id through ToDictionary, so two items with the same id throw
    /// ArgumentException, and an empty list gives an empty database.
    /// </summary>
    public static BaseDatabaseSo Db(string name, IEnumerable<BaseSo> items) =>
        So<BaseDatabaseSo>(name, d => d.baseItemList = items.ToDictionary(i => i.id, i => i));

    /// <summary>
    /// Every item gets the id as both asset name and id, the display name as both name and
    /// description text, and a sprite named after the id; init runs last and can override any of
    /// these.
    /// </summary>
    public static T Item<T>(string id, string name, System.Action<T> init = null) where T : BaseSo => So<T>(id, s =>
    {
        s.id = id; s.nameText = Str(name); s.descText = Str(name); s.icon = Sprite(id);
        init?.Invoke(s);
    });

    public Content()
    {
        // Locales are added Indonesian first, then English, the order of the index arguments 0 and
        // 1 on the language buttons in BootScene.
        LocalizationSettings.AddLocale("id", "Bahasa Indonesia");
        LocalizationSettings.AddLocale("en", "English");
        LocalizationSettings.AddEntry("id", "Menu", "daily_reset", "Reset harian dalam ");
        LocalizationSettings.AddEntry("en", "Menu", "daily_reset", "Daily reset in ");
        // Six colours, read by the rarity's integer value, so the first enum value takes the grey
        // and the sixth the red; a RarityType whose value is six or more would throw
        // IndexOutOfRangeException.
        var colors = new[] { new Color32(200, 200, 200, 255), new Color32(80, 200, 80, 255), new Color32(60, 120, 255, 255),
                             new Color32(170, 60, 220, 255), new Color32(255, 180, 0, 255), new Color32(255, 40, 40, 255) };
        foreach (RarityType r in System.Enum.GetValues(typeof(RarityType)))
            rarities[r] = Item<RaritySo>("RARITY_" + r, r.ToString(), s => { s.rarityType = r; s.rarityColor = colors[(int)r]; s.rarityFrame = Sprite("frame_" + r); });
        rarityDb = Db("RarityDatabase", rarities.Values);

        // Registers one currency under its type: start becomes the default value, gemPer1 goes
        // with fromGem, and every currency uses the BASIC rarity, so rarities must be filled
        // first.
        void Cur(CurrencyType type, string name, long start, bool fromGem = false, float gemPer1 = 0) =>
            currencies[type] = Item<CurrencySo>(type.ToString(), name, c =>
            {
                // The sprite code is a TextMeshPro sprite tag: MONEY gives <sprite name=MONEY>.
                c.currencyType = type; c.defaultValue = start; c.currencySpriteCode = "<sprite name=" + type + ">";
                c.insufficientMsg = Str(name + " tidak cukup!"); c.canBeConvertFromGem = fromGem; c.gemPricePer1 = gemPer1;
                c.itemType = ItemType.CURRENCY; c.raritySo = rarities[RarityType.BASIC];
            });
        // Only MONEY is marked convertible from gems; GEM starts at 50 and ENERGY at 5, the same
        // value as the energy cap set in BootScene.
        Cur(CurrencyType.MONEY, "Money", 100, true, 0.1f);
        Cur(CurrencyType.GEM, "Gem", 50);
        Cur(CurrencyType.ENERGY, "Energy", 5);
        Cur(CurrencyType.MONEY_BAG, "Money Bag", 0);
        Cur(CurrencyType.MISSION_POINT_DAILY, "Daily Point", 0);
        Cur(CurrencyType.MISSION_POINT_WEEKLY, "Weekly Point", 0);
        Cur(CurrencyType.MISSION_POINT_CHALLENGE, "Challenge Point", 0);
        Cur(CurrencyType.MISSION_POINT_ACHIEVEMENT, "Achievement Point", 0);
        Cur(CurrencyType.GACHA_COUPON_BASIC, "Basic Coupon", 0);
        Cur(CurrencyType.GACHA_COUPON_PREMIUM, "Premium Coupon", 0);
        currencyDb = Db("CurrencyDatabase", currencies.Values);

        sceneBoot = Item<SceneSO>("Boot", "Boot");
        sceneMenu = Item<SceneSO>("Menu", "Menu");
        sceneGameplay = Item<SceneSO>("Gameplay", "Gameplay");

        // One setting per GraphicSettingType, with index i as both setting and quality index; fog
        // turns on from i = 1, shadow from 2 and post-processing from 3, so the first setting has
        // none of them and the fourth has all three.
        graphicSettings = So<BaseSoList>("GraphicSettings", l => l.baseSos = System.Enum.GetValues(typeof(GraphicSettingType)).Cast<GraphicSettingType>()
            .Select((t, i) => (BaseSo)Item<GraphicSettingSo>("GRAPHIC_" + t, t.ToString(), g =>
            {
                g.graphicSettingType = t; g.graphicSettingIndex = i; g.qualitySettingIndex = i;
                g.useShadow = i >= 2; g.usePostProcessing = i >= 3; g.useFog = i >= 1;
            })).ToList());

        missionDb = Db("MissionDatabase", Missions());
        gachaDb = Db("GachaDatabase", new BaseSo[0]);
        tutorialDb = Db("TutorialDatabase", new BaseSo[0]);
        // The item database holds only the currencies.
        itemDb = Db("ItemDatabase", currencies.Values);

        // World runs before the scenes' AddContent calls, so they see the areas, enemies, default
        // weapon and bag already made.
        World();
        EquipmentScene.AddContent(this); PetScene.AddContent(this); GachaScene.AddContent(this); StoryScene.AddContent(this);
        SceneHelpers.AddContent(this); UiHelpers.AddContent(this);
        buttonSfx = Clip("button"); popupSfx = Clip("popup"); failSfx = Clip("fail"); purchaseSfx = Clip("purchase");
        // Sound effects keep the default half-second length; the menu music is 60 seconds long.
        claimSfx = Clip("claim"); slideSfx = Clip("slide"); menuMusic = Clip("menu_music", 60);
    }

    /// <summary>Two areas with a normal enemy and a boss each, the default weapon and bag.</summary>
    void World()
    {
        // Easy enemies get a respawn delay of 3, bosses one of 10.
        difficulties[EnemyType.EASY] = Item<EnemyDifficultySo>("DIFFICULTY_EASY", "Easy", d => { d.enemyType = EnemyType.EASY; d.colorMood = new Color32(80, 200, 80, 255); d.respawnDelay = 3; });
        difficulties[EnemyType.BOSS] = Item<EnemyDifficultySo>("DIFFICULTY_BOSS", "Boss", d => { d.enemyType = EnemyType.BOSS; d.colorMood = new Color32(255, 40, 40, 255); d.respawnDelay = 10; });
        difficultyDb = Db("EnemyDifficultyDatabase", difficulties.Values);
        var enemies = new List<EnemySo>();
        // Besides returning the enemy, adds it to enemies for the enemy database and builds its
        // object through GameplayScene.EnemyPrefab once its fields are set.
        EnemySo Enemy(string id, string name, long hp, EnemyType type)
        {
            var e = Item<EnemySo>(id, name, x => { x.hp = hp; x.enemyDifficultySo = difficulties[type]; });
            e.enemyObj = GameplayScene.EnemyPrefab(e, this);
            enemies.Add(e);
            return e;
        }
        defaultWeapon = Item<WeaponSo>("WEAPON_STICK", "Tongkat", w => { w.eqType = EquipmentType.WEAPON; w.effectVal = 5; });
        defaultBag = Item<BagSo>("BAG_SMALL", "Tas Kecil", b => { b.eqType = EquipmentType.BAG; b.effectVal = 50; });
        for (int i = 1; i <= 2; i++)
        {
            int n = i;
            areas.Add(Item<AreaSo>("AREA_" + n, "Desa " + n, a =>
            {
                // Area 1 has base enemy HP 20, a money price of 0 and the default weapon and bag;
                // area 2 has base HP 40, a price of 500 money and no weapon or bag. Both need
                // level 1.
                a.baseEnemyHp = 20 * n; a.lvReq = 1;
                a.moneyPrice = new CurrencyAndValue(currencies[CurrencyType.MONEY], n == 1 ? 0 : 500);
                // Each area adds a normal enemy and a boss, both with the area's HP, so the enemy
                // database ends up holding four enemies.
                a.enemySos = new[] { Enemy("ENEMY_" + n, "Pocong " + n, 20 * n, EnemyType.EASY), Enemy("BOSS_" + n, "Genderuwo " + n, 20 * n, EnemyType.BOSS) };
                a.weaponSos = n == 1 ? new WeaponSo[] { defaultWeapon } : new WeaponSo[0];
                a.bagSos = n == 1 ? new BagSo[] { defaultBag } : new BagSo[0];
            }));
        }
        areaDb = Db("AreaDatabase", areas);
        enemyDb = Db("EnemyDatabase", enemies);
        weaponDb = Db("WeaponDatabase", new BaseSo[] { defaultWeapon });
        bagDb = Db("BagDatabase", new BaseSo[] { defaultBag });
        equipmentDb = Db("EquipmentDatabase", new BaseSo[] { defaultWeapon, defaultBag });
        petDb = Db("PetDatabase", new BaseSo[0]);
        petMergeDb = Db("PetMergeDatabase", new BaseSo[0]);
        petGachaDb = Db("PetGachaDatabase", new BaseSo[0]);
    }

    /// <summary>Four missions: spending gems (daily, achievement, a capped challenge), spending money (weekly, challenge),
    /// pulling the gacha (daily, weekly, a challenge that ends at its max) and a challenge with several rewards.</summary>
    IEnumerable<BaseSo> Missions()
    {
        const MissionGroupType DAILY = MissionGroupType.DAILY, WEEKLY = MissionGroupType.WEEKLY, CHALLENGE = MissionGroupType.CHALLENGE;
        MissionSo Mission(string id, string desc, MissionType type, bool minus, params MissionGroupTypeData[] groups) =>
            Item<MissionSo>(id, desc, m => { m.missionType = type; m.minusValue = minus; m.missionGroupTypeData = groups.ToList(); });
        // By default a reward has no increment, and maxRewardVal is 50000.
        IncrementRewardData Reward(CurrencyType type, long amount, long inc = 0, long max = 50000) =>
            new IncrementRewardData { rewardData = new BaseItemData(currencies[type], amount), incRewardVal = inc, maxRewardVal = max };
        // The flags follow the numbers: Group(CHALLENGE, 5, ..., inc: 5, max: 15) sets
        // incrementReq and hasMaxReqValue, with values 5 and 15, while Group(DAILY, 5, ...) leaves
        // both false. isInfiniteLoop stays true unless infinite is passed as false.
        MissionGroupTypeData Group(MissionGroupType g, long req, IncrementRewardData reward, long inc = 0, long max = 0, bool infinite = true) => new MissionGroupTypeData
        {
            missionGroupType = g, baseReqValue = req, incrementReq = inc > 0, incReqValue = inc, hasMaxReqValue = max > 0, maxReqValue = max,
            isInfiniteLoop = infinite, rewardData = reward,
        };
        yield return Mission("MISSION_SPEND_GEM", "Spend [X] gems", MissionType.SPEND_GEM, true,
            Group(DAILY, 5, Reward(CurrencyType.MISSION_POINT_DAILY, 10)),
            Group(MissionGroupType.ACHIEVEMENT, 10, Reward(CurrencyType.MISSION_POINT_ACHIEVEMENT, 10)),
            Group(CHALLENGE, 5, Reward(CurrencyType.MISSION_POINT_CHALLENGE, 5, 5, 10), inc: 5, max: 15));
        yield return Mission("MISSION_SPEND_MONEY", "Spend [X] money", MissionType.SPEND_MONEY, true,
            Group(WEEKLY, 50, Reward(CurrencyType.MISSION_POINT_WEEKLY, 10)),
            Group(CHALLENGE, 50, Reward(CurrencyType.MISSION_POINT_CHALLENGE, 5)));
        yield return Mission("MISSION_GACHA", "Pull the gacha [X] times", MissionType.PERFORM_BASIC_GACHA, false,
            Group(DAILY, 1, Reward(CurrencyType.MISSION_POINT_DAILY, 10)),
            Group(WEEKLY, 2, Reward(CurrencyType.MISSION_POINT_WEEKLY, 20)),
            Group(CHALLENGE, 1, Reward(CurrencyType.MISSION_POINT_CHALLENGE, 5), inc: 1, max: 3, infinite: false));
        // The single reward passed is empty; useMultipleReward and rewardDatas carry the two real
        // rewards, 10 gems and 10 challenge points.
        var several = Group(CHALLENGE, 3, new IncrementRewardData());
        several.useMultipleReward = true;
        several.rewardDatas = new[] { Reward(CurrencyType.GEM, 10), Reward(CurrencyType.MISSION_POINT_CHALLENGE, 10) };
        yield return Mission("MISSION_GACHA_MORE", "Pull the gacha [X] more times", MissionType.PERFORM_BASIC_GACHA, false, several);
    }
}
