/*
 * Declares the enumerations shared by the game's UI, missions, shop, gacha and save code, grouped
 * in three namespaces. Most are plain lists of states or categories. Where members carry explicit
 * numbers, those numbers are part of the meaning. Where they do not, each member takes its
 * position counting from zero, so inserting one in the middle renumbers every member after it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    public enum ActionType
    {
        CUSTOM = 0,
        SHOOT = 1,
        SPAWN_DUKUN = 2,
        SPAWN_LABU = 3,
    }

    public enum ChestUnlockState
    {
        LOCKED,
        ON_UNLOCKING,
        UNLOCKED,
    }

    /// <summary>
    /// Values are explicit and grouped in ranges, with gaps at 6 to 100 and 106 to 999, so a new
    /// currency can go into a range without shifting existing ones.
    /// </summary>
    public enum CurrencyType
    {
        MONEY = 0,
        GEM = 1,
        ENERGY = 2,
        STAR = 3,
        PLAYER_LV_XP = 4,
        MONEY_BAG = 5,
        PASS_POINT = 101,
        MISSION_POINT_DAILY = 102,
        MISSION_POINT_WEEKLY = 103,
        MISSION_POINT_CHALLENGE = 104,
        MISSION_POINT_ACHIEVEMENT = 105,
        GACHA_COUPON_BASIC = 1000,
        GACHA_COUPON_PREMIUM = 1001,
    }

    public enum DailyLoginType
    {
        DAILY_LOGIN_7D,
        DAILY_LOGIN_28D,
        DAILY_LOGIN_STREAK_10D,
    }

    public enum DecorObjType
    {
        HUMAN = 0,
        VEHICLE = 1,
        INVINCIBLE_HUMAN = 2,
    }

    public enum DialogueAlternativeType
    {
        DEFAULT = 0,
        LOOP = 1,
        COMPLETE_QUEST = 2,
    }

    public enum EnemyType
    {
        EASY = 0,
        MEDIUM = 1,
        HARD = 2,
        BOSS = 3,
    }

    public enum EntityType
    {
        GHOST = 0,
        DUKUN = 1,
    }

    public enum EquipmentSortType
    {
        RARITY = 0,
        LEVEL = 1,
    }

    public enum EquipmentType
    {
        WEAPON = 0,
        BAG = 1,
        AURA = 2,
        PET = 3,
        MOUNT = 4,
    }

    /// <summary>
    /// Each value equals its pull count; GachaButton casts it to int and multiplies the unit price
    /// by it.
    /// </summary>
    public enum GachaAmount
    {
        GACHA_1X = 1,
        GACHA_10X = 10,
        GACHA_100X = 100,
    }

    public enum GachaResultState
    {
        OPENING_REWARD,
        OPENED_REWARD,
        SHOW_FULL_REWARD,
    }

    public enum GameSpeedType
    {
        SPEED1 = 0,
        SPEED2 = 1,
        SPEED3 = 2,
    }

    public enum GraphicSettingType
    {
        VERY_LOW,
        LOW,
        MEDIUM,
        HIGH,
        VERY_HI,
    }

    public enum InputType
    {
        KEYBOARD = 0,
        MOBILE_JOYSTICK = 1,
        MOBILE_DPAD = 2,
    }

    public enum ItemOwnedFilterType
    {
        ALL = 0,
        OWNED = 1,
        NOT_OWNED = 2,
    }

    public enum ItemShopState
    {
        UNLOCKED,
        LOCKED_EXCLUSIVE,
        LOCKED_STANDARD_BUY,
        LOCKED_IAP_BUY,
        LOCKED_IAP_BUNDLE_BUY,
    }

    public enum ItemShopStockType
    {
        ONE_TIME,
        UNLIMITED,
        HAS_STOCK,
        UPGRADEABLE,
    }

    public enum ItemType
    {
        CURRENCY = 0,
        CONSUMABLE = 1,
        SKIN = 2,
        CHARACTER = 3,
        BODY_COLOR = 4,
    }

    public enum MissionGroupType
    {
        CHALLENGE = 0,
        DAILY = 1,
        WEEKLY = 2,
        ACHIEVEMENT = 3,
    }

    public enum MissionState
    {
        UNAVAILABLE,
        AVAILABLE,
        ON_GOING,
        FINISHED,
        CLAIMED,
    }

    public enum MissionType
    {
        COLLECT_SKIN_FACE = 0,
        COLLECT_SKIN_BODY = 1,
        COLLECT_EMPLOYEE = 2,
        COLLECT_ROOM_THEME = 3,
        COMBINE_ANY_ITEMS = 4,
        USE_COMBINE_DUPLICATOR = 5,
        USE_COMBINE_SPLIT = 6,
        USE_COMBINE_RECHARGE = 7,
        SUBMIT_COMBINED_ITEMS = 8,
        SPEND_MONEY = 9,
        SPEND_GEM = 10,
        SPEND_ENERGY = 11,
        SPEND_GOLDEN_KEBAB = 12,
        UNLOCK_ROOM_AMOUNT = 13,
        UPGRADE_ANY_ROOM_LV = 14,
        UPGRADE_ROOM_LV_AMOUNT_1 = 15,
        UPGRADE_ROOM_LV_AMOUNT_X = 16,
        UPGRADE_ANY_EMPLOYEE_LV = 17,
        UPGRADE_EMPLOYEE_LV_AMOUNT_1 = 18,
        UPGRADE_EMPLOYEE_LV_AMOUNT_X = 19,
        GET_EMPLOYEE_SKILL = 20,
        INCREASE_ACCOUNT_LEVEL = 21,
        SLEEP = 22,
        USE_REVENUE_BOOST = 23,
        WATCH_RWD_ADS = 24,
        PERFORM_BASIC_GACHA = 25,
        PERFORM_PREMIUM_GACHA = 26,
        RUN_UNTIL_TIRED = 27,
    }

    public enum ObjectUnlockState
    {
        LOCKED,
        UNLOCKED,
        SELECTED,
    }

    public enum PetMergeType
    {
        BABY,
        TEEN,
        ADULT,
    }

    public enum PremiumContentType
    {
        PREMIUM = 0,
        GEM = 1,
        ITEM = 2,
        GEM_FREE_AD = 3,
    }

    public enum QuestState
    {
        UNAVAILABLE,
        AVAILABLE,
        ON_GOING,
        IS_DONE,
        IS_COMPLETED,
    }

    /// <summary>
    /// Values rise from BASIC at 0 to GOD at 5, so comparing the numbers orders the rarities.
    /// </summary>
    public enum RarityType
    {
        BASIC = 0,
        UNCOMMON = 1,
        RARE = 2,
        EPIC = 3,
        LEGENDARY = 4,
        GOD = 5,
    }

    public enum RealTimeResetType
    {
        DAILY = 0,
        WEEKLY = 1,
        MONTHLY = 2,
        YEARLY = 3,
    }

    /// <summary>
    /// Read by the mission chest and mission card UIs: LOCKED turns into CLAIMABLE once progress
    /// reaches the requirement, and claiming sets ALREADY_CLAIMED. With no explicit values, LOCKED
    /// is 0 and is also the default of an unset field.
    /// </summary>
    public enum RewardClaimState
    {
        LOCKED,
        CLAIMABLE,
        ALREADY_CLAIMED,
    }

    public enum SceneTransitionType
    {
        LOAD,
        UNLOAD,
        SWITCH,
    }

    /// <summary>
    /// Has the same two members and numbers as SortDescend, so a cast between the two keeps the
    /// meaning.
    /// </summary>
    public enum SortAscending
    {
        ASCENDING = 0,
        DESCENDING = 1,
    }

    public enum SortDescend
    {
        ASCENDING = 0,
        DESCENDING = 1,
    }

    public enum SortType
    {
        RARITY = 0,
        VALUE = 1,
    }

    public enum TabGroupType
    {
        BUTTON = 0,
        TRIGGER = 1,
    }

    /// <summary>
    /// NONE comes first and so is 0, the default of an uninitialized field of this type.
    /// </summary>
    public enum TutorialEnum
    {
        NONE,
        LEVEL_SELECT,
        MAP_MENU_BTN,
        MAP_NEXT,
        SELECT_GHOST,
        GAMEPLAY_PLACE_GHOST,
        RAGE_MOMENT,
        REMOVE_GHOST,
    }

    public enum UnlockWayType
    {
        PAY = 0,
        SPECIAL = 1,
        IAP = 2,
    }
}

namespace ES3Internal
{
    public enum ES3FileMode
    {
        Read,
        Write,
        Append,
    }

    /// <summary>
    /// Backed by byte, so every marker must fit in 0 to 255. The scalar and string kinds take 0 to
    /// 15, the container kinds start at 128, and Object and Terminator take the top two values.
    /// </summary>
    internal enum ES3SpecialByte : byte
    {
        Null = 0,
        Bool = 1,
        Byte = 2,
        Sbyte = 3,
        Char = 4,
        Decimal = 5,
        Double = 6,
        Float = 7,
        Int = 8,
        Uint = 9,
        Long = 10,
        Ulong = 11,
        Short = 12,
        Ushort = 13,
        String = 14,
        ByteArray = 15,

        Collection = 128,
        Dictionary = 129,
        CollectionItem = 130,

        Object = 254,
        Terminator = 255,
    }
}

namespace FIMSpace.Basics
{
    /// <summary>
    /// Members match the names of Unity's MonoBehaviour update callbacks and take the values 0, 1
    /// and 2 by position.
    /// </summary>
    public enum EFUpdateClock
    {
        Update, LateUpdate, FixedUpdate
    }
}
