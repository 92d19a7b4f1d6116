/*
 * Holds the game's fixed tuning values, resource paths, lookup tables and small enums in one
 * place; apart from static initialization it has no logic. Most of the path arrays are indexed by
 * a plain integer, and their lengths differ, so a caller has to keep its index inside the length
 * of the array it reads. The nested MoneyType class builds its MoneyTypeInfo entries when it first
 * initializes. Each constructor asks the ItemModel singleton for an icon, and several entries bind
 * counters to the GuildModel singleton at that moment, so both singletons must be reachable before
 * MoneyType is first touched. MoneySet comes after those fields in textual order, so it sees them
 * already built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only const and static members plus nested types, with no instance state, so members are
/// read as Constant.X without creating an object.
/// </summary>
public class Constant
{
    public const  int             DefRideId             = 1;
    public const int         DefWingTypeIdx           = 1;
    public const  string      UI_STATE_KEY             = "uiState";
    /// <summary>
    /// MAP_POS_SCALE and MAP_POS_SCALE_RATIO are reciprocals (0.0001 × 10000 = 1), so a value
    /// scaled by one and then the other returns to its start: 12345 × 0.0001 = 1.2345, and 1.2345 ×
    /// 10000 = 12345. Change both together.
    /// </summary>
    public const  float       MAP_POS_SCALE            = 0.0001f;
    public const  float       MAP_POS_SCALE_RATIO      = 10000f;
    public const  float       MAP_CELL_HW              = 0.2f;
    /// <summary>
    /// One frame at 60 per second is 1 / 60f ≈ 0.01667 seconds, which matches ANIMATION_FRAME_RATE.
    /// The f suffix makes the division floating-point; 1 / 60 in integers would be 0.
    /// </summary>
    public const  float       FRAME_TIME               = 1 / 60f;
    public const  int         MIN_TRUN_ANGLE           = 15;
    public const  int         ANIMATION_FRAME_RATE     = 60;
    public const  int         ReliveItemId             = 1019;
    public const  int         ReliveItemCost           = 1;
    public const  float       PvPExpToTime             = 1.5f;
    public const  int         PvPExpWarningCount       = 86400;

    /// <summary>
    /// Each field pairs an item id, taken from ItemId or written as a raw number, with a second
    /// integer passed as propId. Entries built with only these two arguments get ShowAddBtn false
    /// and ItemCount null.
    /// </summary>
    public static class  MoneyType
    {
        /// <summary>
        /// Initialization runs no later than the first read of any MoneyType field. If an ItemModel
        /// or GuildModel call here throws, the failure surfaces as a TypeInitializationException,
        /// and MoneyType stays unusable for the rest of the run.
        /// </summary>
        public static readonly MoneyTypeInfo GoldCoin = new MoneyTypeInfo(ItemId.GoldCoin, 1016);

        public static readonly MoneyTypeInfo Diamond = new MoneyTypeInfo(ItemId.Diamond, 1014);

        public static readonly MoneyTypeInfo BindDiamond = new MoneyTypeInfo(ItemId.BindDiamond, 1015);


        /// <summary>
        /// The method group is bound to the GuildModel object that Instance returns during
        /// initialization. If that singleton were later replaced, this delegate would still call
        /// the old object. GuildBuild and RadianceGuild below work the same way.
        /// </summary>
        public static readonly MoneyTypeInfo GuildFund =
            new MoneyTypeInfo(ItemId.GuildFund, 0, false, Singleton<GuildModel>.Instance.GetGuildFund);

        public static readonly MoneyTypeInfo GuildBuild =
            new MoneyTypeInfo(ItemId.GuildBuild, 0, false, Singleton<GuildModel>.Instance.GetGuildBuildValue);

        public static readonly MoneyTypeInfo RadianceGuild =
            new MoneyTypeInfo(ItemId.Radiance_Guild, 0, false, Singleton<GuildModel>.Instance.GetGuildRadiance);

        public static readonly MoneyTypeInfo RadianceSelf = new MoneyTypeInfo(ItemId.Radiance_Self, 0);

        public static readonly MoneyTypeInfo Contribute = new MoneyTypeInfo(ItemId.Contribute, 1130);

        public static readonly MoneyTypeInfo PVPScore = new MoneyTypeInfo(ItemId.PVPScore, 1398);

        public static readonly MoneyTypeInfo PetExp = new MoneyTypeInfo(ItemId.PetExp, 1406);

        public static readonly MoneyTypeInfo PetFood = new MoneyTypeInfo(ItemId.PetFood, 1421);

        public static readonly MoneyTypeInfo PVEScore = new MoneyTypeInfo(ItemId.PVEScore, 1397);

        public static readonly MoneyTypeInfo PassiveSkillExp = new MoneyTypeInfo(ItemId.PassiveSkillExp, 1402);

        public static readonly MoneyTypeInfo PVEScoreTop = new MoneyTypeInfo(ItemId.PVEScoreTop, 1400);

        public static readonly MoneyTypeInfo PVPScoreTop = new MoneyTypeInfo(ItemId.PVPScoreTop, 1401);

        public static readonly MoneyTypeInfo AncientMoney = new MoneyTypeInfo(ItemId.AncientMoney, 0);

        public static readonly MoneyTypeInfo PetElement_1 = new MoneyTypeInfo(ItemId.PetElement_1, 0);
        public static readonly MoneyTypeInfo PetElement_2 = new MoneyTypeInfo(ItemId.PetElement_2, 0);
        public static readonly MoneyTypeInfo PetElement_3 = new MoneyTypeInfo(ItemId.PetElement_3, 0);
        public static readonly MoneyTypeInfo PetElement_4 = new MoneyTypeInfo(ItemId.PetElement_4, 0);

        public static readonly MoneyTypeInfo GodMoonKey = new MoneyTypeInfo(ItemId.GodMoonKey, 0);

        public static readonly MoneyTypeInfo TotoroTreasureKey = new MoneyTypeInfo(ItemId.TotoroTreasureKey, 0);

        public static readonly MoneyTypeInfo SageMoney = new MoneyTypeInfo(ItemId.SageMoney, 0);

        public static readonly MoneyTypeInfo TaoTaoCoin = new MoneyTypeInfo(ItemId.TaoTaoCoin, 0);

        public static readonly MoneyTypeInfo MagicBoxCoin = new MoneyTypeInfo(ItemId.MagicBoxCoin, 0);

        public static readonly MoneyTypeInfo SeasonSupply = new MoneyTypeInfo(ItemId.SeasonSupply, 1463);

        public static readonly MoneyTypeInfo QksScore         = new MoneyTypeInfo(ItemId.QksScore, 1479);
        public static readonly MoneyTypeInfo QksZongZi        = new MoneyTypeInfo(ItemId.QksZongZi, 0);
        /// <summary>
        /// The literal 9006 equals ItemId.QksItem_1. The same pattern holds for 9005, 24840, 24841
        /// and 9008 below, so an edit to one of those ItemId constants has to be repeated here by
        /// hand.
        /// </summary>
        public static readonly MoneyTypeInfo QksItem_1        = new MoneyTypeInfo(9006, 0);
        
        public static readonly MoneyTypeInfo CandyHouseCoin   = new MoneyTypeInfo(9005, 1303);
        public static readonly MoneyTypeInfo AoKeLaCoin   = new MoneyTypeInfo(24840, 1488);
        /// <summary>
        /// Of all MoneyType entries, this is the only one that passes showAdd as true, so it is the
        /// only ShowAddBtn that is true. It also carries a GuildModel counter.
        /// </summary>
        public static readonly MoneyTypeInfo GuildAoKeLaCoin  =new MoneyTypeInfo(24841, 0, true, Singleton<GuildModel>.Instance.GetGuildAoKeLaScore);
        public static readonly MoneyTypeInfo FragmentInlayPerforator = new MoneyTypeInfo(ItemId.FragmentInlayPerforator, 0);
        public static readonly MoneyTypeInfo FragmentInlayDetacher = new MoneyTypeInfo(ItemId.FragmentInlayDetacher, 0);
        public static readonly MoneyTypeInfo ChallengerScore = new MoneyTypeInfo(ItemId.ChallengerScore, 1494);
        public static readonly MoneyTypeInfo ChallengerMoney = new MoneyTypeInfo(ItemId.ChallengerMoney, 1495);
        
        public static readonly MoneyTypeInfo LuckyBingoCoin = new MoneyTypeInfo(ItemId.LuckyBingoCoin, 0);
        public static readonly MoneyTypeInfo LuckyBingoScore = new MoneyTypeInfo(ItemId.LuckyBingoScore, 1508);

        public static readonly MoneyTypeInfo Voucher = new MoneyTypeInfo(ItemId.Voucher, 1519);
        public static readonly MoneyTypeInfo ChampionshipPoints = new MoneyTypeInfo(ItemId.ChampionshipPoints, 1525);
        public static readonly MoneyTypeInfo WingSkillPoints = new MoneyTypeInfo(ItemId.WingSkillPoints, 1526);
        public static readonly MoneyTypeInfo SeasonAchievementPoint = new MoneyTypeInfo(ItemId.SeasonAchievementPoint, 1543);
        public static readonly MoneyTypeInfo SeasonAchievementScore = new MoneyTypeInfo(ItemId.SeasonAchievementScore, 1544);

        public static readonly MoneyTypeInfo LibraActCoin  = new MoneyTypeInfo(9008, 0);
        
        /// <summary>
        /// MoneyTypeInfo does not override Equals or GetHashCode, so this set matches by reference.
        /// Contains(MoneyType.GoldCoin) is true, but a newly built MoneyTypeInfo with the same ids
        /// is not found. TaoTaoCoin, MagicBoxCoin, FragmentInlayPerforator, FragmentInlayDetacher
        /// and ChallengerScore are declared above but are not members.
        /// </summary>
        public static HashSet<MoneyTypeInfo> MoneySet = new HashSet<MoneyTypeInfo>()
        {
            GoldCoin,
            Diamond,
            BindDiamond,
            GuildFund,
            GuildBuild,
            RadianceGuild,
            RadianceSelf,
            Contribute,
            PVPScore,
            PetExp,
            PetFood,
            PVEScore,
            PassiveSkillExp,
            PVEScoreTop,
            PVPScoreTop,
            AncientMoney,
            PetElement_1,
            PetElement_2,
            PetElement_3,
            PetElement_4,
            GodMoonKey,
            TotoroTreasureKey,
            SageMoney,
            SeasonSupply,
            QksScore,
            QksZongZi,
            CandyHouseCoin,
            QksItem_1,
            AoKeLaCoin,
            GuildAoKeLaCoin,//公会奥克拉分数放在 货币 屏蔽货种道具展示
            ChallengerMoney,
            LuckyBingoCoin,
            LuckyBingoScore,
            Voucher,
            ChampionshipPoints,
            WingSkillPoints,
            SeasonAchievementPoint,
            SeasonAchievementScore,
            LibraActCoin
        };
    }
    
    /// <summary>
    /// The positions are listed in a fixed order, and Ring and Ring2 are separate entries.
    /// </summary>
    public static List<EnumEquipPos> PriorityAutoEquip
        = new List<EnumEquipPos>()
    {
        EnumEquipPos.Necklace, EnumEquipPos.Ring,    EnumEquipPos.Ring2,
        EnumEquipPos.DragonClaw, EnumEquipPos.WenShi,       
    };

    /// <summary>
    /// Nine appearance types in declaration order. Readonly fixes only the list reference, so items
    /// can still be added or removed at runtime.
    /// </summary>
    public static readonly List<EnumApprType> List_Fashion_Type = new List<EnumApprType>()
    {
        EnumApprType.Weapon,
        EnumApprType.TotalBody,
        EnumApprType.Helm,
        EnumApprType.Chest,
        EnumApprType.Pants,
        EnumApprType.Hand,
        EnumApprType.Boots,
        EnumApprType.Effect,
        EnumApprType.Back
    };

    /// <summary>
    /// BAG_PAGE_MIN_CELL_COUNT (36) is six times Bag_LINE_COUNT (6). BAG_CELL_COUNT (510) splits as
    /// 14 × 36 + 6.
    /// </summary>
    public const int BAG_CELL_COUNT = 510;         //背包所有格子的数量
    public const int BAG_PAGE_MIN_CELL_COUNT = 36; //背包数量开启的最小单位
    public const int Bag_LINE_COUNT = 6;

    public const int TEAM_MAX_MEB_COUNT = 5;
    /// <summary>
    /// Five base attribute codes in fixed order. Readonly fixes only the array reference, so
    /// individual elements can still be overwritten.
    /// </summary>
    public static readonly PropCode[] attrPropCodes = new PropCode[]
    {
        PropCode.Attr_Str,
        PropCode.Attr_Vit,
        PropCode.Attr_Int,
        PropCode.Attr_Spi,
        PropCode.Attr_Agi
    };

    //BattlePassRewardType 用于 PC_STATIC.passport_reward 配置

    public static readonly PropCode[] factionPropCodes = new PropCode[]
    {
        PropCode.Attr_Faction1,
        PropCode.Attr_Faction2
    };

    /// <summary>
    /// These are Unity Euler angles in degrees: 20 about X, 148 about Y and 0 about Z. The pet
    /// angle holds the same values in a separate field, so either one can be changed alone.
    /// </summary>
    public static readonly Vector3 defaultLEulerAngle = new Vector3(20f, 148f, 00f);
    public static readonly Vector3 defaultPetLEulerAngle = new Vector3(20f, 148f, 00f);

    /// <summary>
    /// Five scale vectors at indices 0 to 4. Index 0 is Vector3.one, and indices 3 and 4 hold the
    /// same (0.6, 0.5, 0.5). An index of 5 or more throws IndexOutOfRangeException.
    /// </summary>
    public static readonly Vector3[] DragonClawSize =
        new Vector3[] {Vector3.one, new Vector3(0.8f, 0.8f, 0.8f), new Vector3(0.7f, 0.6f, 0.6f), new Vector3(0.6f, 0.5f, 0.5f), new Vector3(0.6f, 0.5f, 0.5f)};

    /// <summary>
    /// Eight hex colour strings at indices 0 to 7. Other quality tables in this class have
    /// different lengths; QUALITY_FRAME, for example, has nine entries.
    /// </summary>
    public static readonly string[] QUALIRY_COLOR = { "#FFFFFF", "#EAE6D0", "#3DEE34", 
        "#87CFF5", "#BE79FF", "#FF8B00", "#FF6699", "#FF0033" };

    /// <summary>
    /// Eleven colours, where entries 6 to 10 repeat entries 1 to 5. Index 7 gives "#0088FF", just
    /// like index 2.
    /// </summary>
    public static readonly string[] DROP_COLOR =
    {
        "#FFFFFF", "#28FF00", "#0088FF", "#C100FF", "#FFE800", "#60BABA", "#28FF00", "#0088FF", "#C100FF", "#FFE800",
        "#60BABA",
    };

    /// <summary>
    /// Nine entries. Index 2 gives item_p1, and each step up adds one until index 6 gives item_p5;
    /// indices 7 and 8 repeat item_p5. Index 5, for example, yields item_p4.
    /// </summary>
    public static readonly string[] QUALITY_FRAME = { "", "", "ui://Common/item_p1", "ui://Common/item_p2","ui://Common/item_p3",
        "ui://Common/item_p4","ui://Common/item_p5","ui://Common/item_p5","ui://Common/item_p5" };
        
    /// <summary>
    /// Same nine-entry layout as QUALITY_FRAME, with indices 6 to 8 sharing pingzhi_fs.
    /// </summary>
    public static readonly string[] QUALITY_FRAME2 = { "", "", "ui://Common/pingzhi_lvs", 
        "ui://Common/pingzhi_ls","ui://Common/pingzhi_zs","ui://Common/pingzhi_cs","ui://Common/pingzhi_fs","ui://Common/pingzhi_fs","ui://Common/pingzhi_fs" };
        
    /// <summary>
    /// Six entries. pingzhi_lvs sits at index 2 here, as it does in QUALITY_FRAME2, but only this
    /// table has a path at index 1, and it stops at index 5.
    /// </summary>
    public static readonly string[] QUALITY_FRAME3 = { "", "ui://Common/pingzhi_hs", "ui://Common/pingzhi_lvs",
        "ui://Common/pingzhi_ls","ui://Common/pingzhi_zs","ui://Common/pingzhi_cs"};

    /// <summary>
    /// Eleven entries at indices 0 to 10, with a distinct path from index 2 upward. This is the
    /// longest quality table, so an index that is valid here can overflow the others.
    /// </summary>
    public static readonly string[] QUALITY_FONT = { "", "", "ui://Common/zbpj_d", "ui://Common/zbpj_c",
    "ui://Common/zbpj_b","ui://Common/zbpj_a_m","ui://Common/zbpj_a","ui://Common/zbpj_a_p",
    "ui://Common/zbpj_s_m","ui://Common/zbpj_s","ui://Common/zbpj_s_p" };
        
    /// <summary>
    /// Seven entries at indices 0 to 6, with paths from index 1 onward.
    /// </summary>
    public static readonly string[] QUALITY_PETFONT = { "", "ui://Common/icon_changjian", "ui://Common/icon_putong",
        "ui://Common/icon_xiyou","ui://Common/icon_shishi","ui://Common/icon_shenhua","ui://Common/icon_chuangshi" };
    /// <summary>
    /// Index n from 1 to 6 yields frame_pn; index 4, for example, gives frame_p4.
    /// </summary>
    public static readonly string[] QUALITY_PETFRAME = { "", "ui://Common/frame_p1", "ui://Common/frame_p2",
        "ui://Common/frame_p3","ui://Common/frame_p4","ui://Common/frame_p5","ui://Common/frame_p6" };
        
    /// <summary>
    /// Seven entries. Indices 2 to 4 run item_jbd_1 to item_jbd_3, and indices 5 and 6 switch to
    /// differently named assets.
    /// </summary>
    public static readonly string[] QUALITY_EQUIPBG = { "", "", "ui://Common/item_jbd_1", "ui://Common/item_jbd_2",
    "ui://Common/item_jbd_3","ui://Common/djk_gold","ui://Common/djk_diamond" };
        
    /// <summary>
    /// Paths are offset by one from the index: index 1 gives pzk_p2, and index 6 gives pzk_p7.
    /// </summary>
    public static readonly string[] QUALITY_WING_EQUIP = { "", "ui://Wing/pzk_p2", "ui://Wing/pzk_p3","ui://Wing/pzk_p4",
        "ui://Wing/pzk_p5","ui://Wing/pzk_p6","ui://Wing/pzk_p7" };
    
    /// <summary>
    /// Fourteen entries, with a path at index 0, unlike the rune tables below. Valid indices run 0
    /// to 13.
    /// </summary>
    public static readonly string[] Rune_CircleIcon =
    {
        "ui://p478cjkgl8vd6z",
        "ui://p478cjkgl8vd6r",
        "ui://p478cjkgl8vd6s",
        "ui://p478cjkgl8vd6t",
        "ui://p478cjkgl8vd6u",
        "ui://p478cjkgl8vd6v",
        "ui://p478cjkgl8vd6w",
        "ui://p478cjkgl8vd6x",
        "ui://p478cjkgl8vd6y",
        "ui://p478cjkgg8ot7k",
        "ui://p478cjkgg8ot7l",
        "ui://p478cjkgg8ot7m",
        "ui://p478cjkgg8ot7n",
        "ui://p478cjkgg8ot7o",
    };
    
    /// <summary>
    /// Eleven entries, with paths at indices 1 to 10.
    /// </summary>
    public static readonly string[] Rune_Icon =
    {
        "",
        "ui://p478cjkglxgv5f",
        "ui://p478cjkglxgv5g",
        "ui://p478cjkglxgv5h",
        "ui://p478cjkglxgv5i",
        "ui://p478cjkglxgv5e",
        "ui://p478cjkglxgv5j",
        "ui://p478cjkglxgv5k",
        "ui://p478cjkglxgv5l",
        "ui://p478cjkglxgv5m",
        "ui://p478cjkglxgv5n",
    };
        
    /// <summary>
    /// Same shape as Rune_Icon, with eleven entries and paths at indices 1 to 10, so one index
    /// range fits both tables.
    /// </summary>
    public static readonly string[] RuneLevel_Icon =
    {
        "",
        "ui://e60mssaadaf76h",
        "ui://e60mssaadaf76i",
        "ui://e60mssaadaf76j",
        "ui://e60mssaadaf76k",
        "ui://e60mssaadaf76l",
        "ui://e60mssaadaf76m",
        "ui://e60mssaadaf76n",
        "ui://e60mssaadaf76o",
        "ui://e60mssaadaf76p",
        "ui://e60mssaadaf76q",
    };
        
    /// <summary>
    /// Six entries, with paths at indices 1 to 5.
    /// </summary>
    public static readonly string[] RuneQuality_Icon =
    {
        "",
        "ui://p478cjkgmk4x62",
        "ui://p478cjkgmk4x63",
        "ui://p478cjkgmk4x64",
        "ui://p478cjkgmk4x65",
        "ui://p478cjkgmk4x66",

    };

    /// <summary>
    /// Five entries, all of them paths, at indices 0 to 4.
    /// </summary>
    public static readonly string[] LevelIcon = new[]
    {
        "ui://kkph8kybm60e1p",
        "ui://kkph8kybm60e1q",
        "ui://kkph8kybm60e1r",
        "ui://kkph8kybm60e1n",
        "ui://kkph8kybm60e1o"
    };

    /// <summary>
    /// Seven entries; index n from 1 to 6 gives icon_ds_n.
    /// </summary>
    public static readonly string[] GoldEquipRefine_Quality = new[]
    {
        "","ui://GoldEquipFeed/icon_ds_1","ui://GoldEquipFeed/icon_ds_2","ui://GoldEquipFeed/icon_ds_3","ui://GoldEquipFeed/icon_ds_4","ui://GoldEquipFeed/icon_ds_5","ui://GoldEquipFeed/icon_ds_6",
    };

    /// <summary>
    /// Ten entries at indices 0 to 9. Several paths repeat (indices 1 and 2, 5 and 7, 6 and 9), so
    /// different indices can show the same icon.
    /// </summary>
    public static readonly string[] MonsteIcon =
    {
        "",//怪物为空
        "ui://m3zcvw7my9f973",//已攻击（白）
        "ui://m3zcvw7my9f973",//可攻击（白）
        "ui://m3zcvw7my9f974",//可攻击（绿）
        "ui://m3zcvw7my9f976",//1>=0
        "ui://m3zcvw7my9f977",//等宠（黄）
        "ui://m3zcvw7my9f975",//可击杀（红人宠）
        "ui://m3zcvw7my9f977",//等写（黄色）
        "",//怪物没红黄状态
        "ui://m3zcvw7my9f975",//可击杀（红怪物）
    };
    public static readonly string MapIcon="ui://CommonMap/{0}";

    public static readonly string WorldChars      ="MapWorldPointCom";//定点传送

    public static readonly string PetIcon = "ui://CommonHeadPet/{0}";

    public static readonly string HeadPvPIcon      = "ui://CommonHeadBar/pvp_dr"; //pk 主动攻击
    public static readonly string HeadGuideIcon    = "ui://CommonHeadBar/pvp_gh"; //公会
    public static readonly string HeadFriendIcon   = "ui://CommonHeadBar/pvp_py"; //好友
    public static readonly string HeadAttackerIcon = "ui://CommonHeadBar/icon_gj"; //挑战方
    public static readonly string HeadDefenderIcon = "ui://CommonHeadBar/icon_fy"; //防守方

    /// <summary>
    /// Scene ids in this class are strings, so dictionary and list lookups must use the string
    /// form, such as "52", not the integer 52.
    /// </summary>
    public const string SelectRoleScene = "52";       //选角场景ID

    /// <summary>
    /// Nineteen scene ids, each mapped to an integer. Most map to 500; "1" and "3" map to 460, "2"
    /// to 550 and "164" to 200. The select-role scene "52" is not a key, so the indexer throws
    /// KeyNotFoundException for it, while TryGetValue returns false.
    /// </summary>
    public static readonly Dictionary<string, int> SkyBoxScene = new Dictionary<string, int>()
    {
        { "1", 460 },
        { "2", 550 },
        { "3", 460 },
        { "101", 500 },
        { "102", 500 },
        { "103", 500 },
        { "104", 500 },
        { "105", 500 },
        { "106", 500 },
        { "110", 500 },
        { "152", 500 },
        { "155", 500 },
        { "162", 500 },
        { "164", 200 },
        { "169", 500 },
        { "3000", 500 },
        { "3500", 500 },
        { "3501", 500 },
        { "3502", 500 }
    };

    /// <summary>
    /// Built from the SelectRoleScene constant instead of a repeated literal, so the two stay equal
    /// if that id changes.
    /// </summary>
    public static readonly List<string> DefaultShadowScene = new List<string>()
    {
        SelectRoleScene
    };

    /// <summary>
    /// Both ids, "162" and "3501", are also keys in SkyBoxScene.
    /// </summary>
    public static readonly List<string> ForceFogScene = new List<string>()
    {
        "162",
        "3501"
    };

    public const  string      DoAction                 = "DoAction";

    /// <summary>
    /// Seven entries, one per listed duty. None maps to "nil", and President through PreMember map
    /// in order to keys ending 0 to 5.
    /// </summary>
    public static readonly Dictionary<NewGuildDutyEnum, string> GuildEnumDutyString = new Dictionary<NewGuildDutyEnum, string>()
    {
        { NewGuildDutyEnum.None, "nil" },
        { NewGuildDutyEnum.President, "GuildDutyName_0" },
        { NewGuildDutyEnum.VicePresident, "GuildDutyName_1" },
        { NewGuildDutyEnum.Elders, "GuildDutyName_2" },
        { NewGuildDutyEnum.Protector, "GuildDutyName_3" },
        { NewGuildDutyEnum.Member, "GuildDutyName_4" },
        { NewGuildDutyEnum.PreMember, "GuildDutyName_5" },
    };

    // 职业图标
    public static readonly Dictionary<EnumJob,string> JobIconText = new Dictionary<EnumJob, string>()
    {
        { EnumJob.Berserker,"ui://CommonJobIcon/cj_kuangzhanshi"},
        { EnumJob.Dragon,"ui://CommonJobIcon/cj_longqishi"},
        { EnumJob.Valkyrie,"ui://CommonJobIcon/cj_shengsheshou"},
        { EnumJob.Elementalist,"ui://CommonJobIcon/cj_mfs"},
        { EnumJob.Shadow,"ui://CommonJobIcon/cj_anying"},
    };

    // 需要加载变身外观的资源类型外观列表
    public static readonly List<EnumApprType> TransfigurationAppr = new List<EnumApprType>()
    {
        EnumApprType.ChangeToDragon
    };

    // 变身的外观id对应模型资源路径
    public static readonly Dictionary<EnumApprType, string> TransfigurationModePath = new Dictionary<EnumApprType, string>()
    {
        { EnumApprType.ChangeToDragon, "Prefab/Armor/Dragon/dragonTra.prefab"}
    };

    // 变身的职业对应动画状态机路径
    public static readonly Dictionary<EnumJob, string> TransfigurationControllerPath = new Dictionary<EnumJob, string>()
    {
        { EnumJob.ChangeToDragon, "AnimCtrl/Player/Dragon_Tra.controller"}
    };

    // 变身的外观id对应武器类型
    public static readonly Dictionary<EnumJob, EnumWeaponType> TransfigurationWeaponId = new Dictionary<EnumJob, EnumWeaponType>()
    {
        { EnumJob.ChangeToDragon, EnumWeaponType.Dragon}
    };

    public const int GUILDACTIVITY_DONATION_MAX = 600; // 公会捐赠活动捐赠阈值

    public const  float       PickUp_Range             = 3;

    public const  float       PickUp_RangeV3             = 5;

    public const  float       Gather_Range             = 3;

    public const  float       NPCFindPathIgnoreDis     = 1.7f;

    public const  float       NPCInteractiveDis        = 2.8f;
    
    public const  int         TxtChatRowHeight         = 60;

    public const string CommonMonsterHead = "ui://Main/zjm_gwfl"; // 共有怪头像

    /// <summary>
    /// It has no instance fields; its members are read as Constant.TagName.Map and so on.
    /// </summary>
    public struct TagName
    {
        public const string Map      = "Map";
        public const string Char     = "Char";
        public const string SceneRoot = "SceneRoot";
        public const string Transmit = "Transmit";
        public const string Hero     = "Hero";
    }

    /// <summary>
    /// BaseProp and BaseSubProp each hold a single pair: 592 to 100 and 625 to 10000. The indexer
    /// throws KeyNotFoundException for any other key.
    /// </summary>
    public static readonly Dictionary<int, int> BaseProp = new Dictionary<int, int>()
    {
        { 592, 100 },
    };

    public static readonly Dictionary<int, int> BaseSubProp = new Dictionary<int, int>()
    {
        { 625, 10000 }
    };

    /// <summary>
    /// Only const strings. Extend6 to Extend8 and Clip1 to Clip5 follow numbered patterns, and the
    /// struct performs no lookup of its own.
    /// </summary>
    public struct LayerName
    {
        public const string Default       = "Default";
        public const string Building      = "Building";
        public const string Water         = "Water";
        public const string UI            = "UI";
        public const string Ground        = "Ground";
        public const string Char          = "Char";
        public const string Tree          = "Tree";
        public const string UIModel       = "UIModel";
        public const string Sky           = "Sky";
        public const string NoShow        = "NoShow";
        public const string Collider      = "Collider";
        public const string Hero          = "Hero";
        public const string Grass         = "Grass";
        //预制层级拓展
        public const string Extend6       = "Extend6";
        public const string Extend7       = "Extend7";
        public const string Extend8       = "Extend8";
        public const string Terrain       = "Terrain";
        //--建筑系统--
        public const string Clip1         = "Clip1";
        public const string Clip2         = "Clip2";
        public const string Clip3         = "Clip3";
        public const string Clip4         = "Clip4";
        public const string Clip5         = "Clip5";
    }

    /// <summary>
    /// Three task states map to effect prefabs. Any other TaskState value is not a key and throws
    /// with the indexer.
    /// </summary>
    public static readonly Dictionary<TaskState, string> TaskStateEffect = new Dictionary<TaskState, string>()
    {
        { TaskState.Accept, "Prefab/Effect/UI/fx_TaskReception.prefab" },
        { TaskState.Submit, "Prefab/Effect/UI/fx_TaskSubmission.prefab" },
        { TaskState.Unfinish, "Prefab/Effect/UI/fx_TaskNotSubmission.prefab" },
    };

    public const string ClickGroundPointEff = "Prefab/Effect/Scene/fx_jiantou.prefab";

    /// <summary>
    /// Values are explicit, 0 to 5, so reordering the members does not change their integers.
    /// </summary>
    public enum OptType
    {
        None = 0,
        Start = 1,
        Leave = 2,
        End   = 3,
        NextStep = 4,
        Restart = 5,
    }

    public enum PassPortDataOptType
    {
        AllData  = 1,
        BaseData = 2,
        TaskData = 3,
    }

    public enum DailyType
    {
        Day  = 1,
        Week = 2,
    }

    public const  float       DropItemHeadPosY           = 0.4f;
    
    public const  float       LandingHeadPosY         = 2.0f;

    /// <summary>
    /// Values run 1 to 7 with no member for 0, so default(BoxOp) is 0 and matches no name.
    /// </summary>
    public enum BoxOp
    {
        PutIn       = 1,
        Cancel      = 2,
        Reward      = 3,
        Speed       = 4,
        Open        = 5,
        OpenWaitBox = 6,
        FinishOpen  = 7
    }

    /// <summary>
    /// Lock is 0, so default(BoxState) and any newly created field of this type read as Lock.
    /// </summary>
    public enum BoxState
    {
        Lock      = 0,
        WaitLock  = 1,
        Empty     = 2,
        WaitTime  = 3,
        LoadTime  = 4,
        GetReward = 5,
    }

    public enum BoxType
    {
        Normal  = 1,
        Special = 2
    }

    /// <summary>
    /// 悬赏状态
    /// </summary>
    public enum BountyState
    {
        /// <summary>
        /// Accept is 0, so default(BountyState) is Accept.
        /// </summary>
        Accept = 0,
        Normal = 1,
        Finish = 2,
        Submit = 3
    }

    /// <summary>
    /// 悬赏任务状态
    /// </summary>
    public enum BountyTaskStatus
    {
        Accept = 0,
        Normal = 1,
        /// <summary>
        /// Finish is 255, not 2, so these values are not consecutive. Compare against the member,
        /// never against a count or an index.
        /// </summary>
        Finish = 255
    }

    /// <summary>
    /// 副本类型
    /// </summary>
    public enum DungeonKind
    {
        /// <summary>
        /// 副本
        /// </summary>
        Dungeon = 1,

        /// <summary>
        /// 试炼
        /// </summary>
        Dojo,

        /// <summary>
        /// 无限塔
        /// </summary>
        Tower,

        /// <summary>
        /// 竞技场
        /// </summary>
        Arena = 6,

        /// <summary>
        /// 狩猎乐园
        /// </summary>
        HuntPark,

        /// <summary>
        /// MultiPvp gets 8 implicitly from HuntPark = 7, which itself follows Arena = 6. Dojo and
        /// Tower likewise get 2 and 3 after Dungeon = 1. No member has 4 or 5, so casting either to
        /// DungeonKind gives an unnamed value.
        /// </summary>
        MultiPvp,

        /// <summary>
        /// The explicit 9 equals the next implicit value after MultiPvp. A member inserted between
        /// them would share 9 with Elite.
        /// </summary>
        Elite = 9,
    }

    public enum EnumAwardSrc
    {
        /// <summary>
        /// None is 0, so default(EnumAwardSrc) is None.
        /// </summary>
        None = 0,       // 无     

        MonsterSiege = 1,//怪物攻城
    }

    public enum EnumBattlePass
    {
        /// <summary>
        /// 赛季
        /// </summary>
        Season = 1,
        Activity = 2
    }

    /**
     * 通行证任务
     */
    public enum BattlePassTaskType
    {
        /**
         * 每日任务
         */
        DailyTask = 1,

        /**
         * 每周任务
         */
        WeekTask = 2,

        /**
         * 赛季任务
         */
        Season = 3,
    }

    public enum BattlePassRewardType
    {
        //此处和底层policy_passport_reward_info配置的任务类型对应，注意不要去掉任何一个，如果没有该类型的功能，请标记废弃
        Normal = 1,

        Pro = 2,

        /// <summary>
        /// All is 3, which numerically equals Normal | Pro (1 | 2). Without a [Flags] attribute it
        /// is still a plain, separate value.
        /// </summary>
        All = 3
    }

    /// <summary>
    /// 宠物品质色
    /// </summary>
    public static readonly List<int> PetColot = new List<int>()
    {
        1,2,2,3,3,3,
    };

    /// <summary>
    /// Values run 1 to 3, so default(TaskPassState) is 0 and matches no member.
    /// </summary>
    public enum TaskPassState
    {
        Passed   = 1,
        Passing  = 2,
        PassWill = 3,
    }

    public enum TitleKind
    {
        /// <summary>
        /// 永久不失效
        /// </summary>
        Forever = 1,
        /// <summary>
        /// 一段时间失效
        /// </summary>
        Limit = 2,
        /// <summary>
        /// 获取时间永久默认属性，获取时 增加时间
        /// </summary>
        AddTime = 3,
    }
    
    public enum EnumEquipPromote
    {
        /// <summary>
        /// None is 0, so default(EnumEquipPromote) is None.
        /// </summary>
        None    = 0,      // 无                
        LiftAdd = 1,      // 升阶：属性增加
        Lift    = 2,      // 升阶：无增加
        Invalid = 3,      // 失效
    }
    
    
    
    public enum MonsterTalkType
    {
        IdleTalk = 1,
        StarFightTalk = 2,
        DieTalk = 3,
    }

    // 大世界地面交互掉落相关内容
    public static readonly Dictionary<int, EnumEnvironmentType> LayerToEnvironment = new Dictionary<int, EnumEnvironmentType>() { 
        { 0,EnumEnvironmentType.Ground }, 
        { 4,EnumEnvironmentType.Water }, 
        { 6,EnumEnvironmentType.Ground } 
    };
    public const string DropEffect1 = "Prefab/Effect/Scene/fx_DropZhu.prefab";
    public const string DropEffect2 = "Prefab/Effect/Scene/fx_DropQuan.prefab";

    public const int ExitPvPTime = 10; //离开pvp地图读条时间
    public const int EnterPvPMapTime = 30;//进入pvp地图求饶条时间

    /// <summary>
    /// Plain int constants rather than an enum, so they mix with other ints without casts. Values
    /// run 0 to 5.
    /// </summary>
    public static class ItemQuality
    {
        public const int None = 0;
        public const int White = 1;
        public const int Green = 2;
        public const int Blue = 3;
        public const int Purple = 4;
        public const int Orange = 5;
    }
    
    /// <summary>
    /// Each constant here has a distinct value. They are not in numeric order (PassiveSkillExp, 13,
    /// comes after PVEScore, 17), so the whole class has to be scanned before choosing a new id.
    /// </summary>
    public static class ItemId
    {
        public const int BindDiamond = 1;                // 礼券
        public const int Diamond = 2;                    // 钻石
        public const int GoldCoin = 3;                   // 金币
        public const int PlayerExp = 5;
        public const int Contribute = 7;
        public const int GuildFund = 8;
        public const int GuildBuild = 9;
        public const int GuildSeasonScore = 10;
        public const int PVPScoreTop = 11;
        public const int PVEScoreTop = 12;
        public const int PVPScore = 16;
        public const int PVEScore = 17;
        public const int PassiveSkillExp = 13;
        public const int PetExp = 14;
        public const int PetFood = 15;
        public const int Confession = 22;                // 告白值
        public const int AncientMoney = 23;              // 远古币
        public const int SageMoney = 25;                 // 先知币
        public const int SeasonSupply = 26;              // 赛季补偿币
        public const int ChallengerScore = 29;           // 积分
        public const int ChallengerMoney = 30;           // 奖励
        public const int SkillPoint = 31;
        public const int WillPower = 99;
        
        public const  int         QksScore       = 201;     //春节嘉年华分数
        public const  int         QksZongZi      = 202;     //春节嘉年华粽子
        
        
        public const int EnergySmall       = 996;//免7
        public const int EnergyNoraml      = 999;//免6
        public const int Rename            = 997;//玩家改名
        public const int GuildRename       = 995;//公会改名道具

        //--公会祝福--
        public const int Radiance_Self      = 4001;
        public const int Radiance_Guild     = 4002;

        public const  int         PetElement_1   = 6311; //火种子
        public const  int         PetElement_2   = 6312; //水种子
        public const  int         PetElement_3   = 6313; //风种子
        public const  int         PetElement_4   = 6314; //地种子

        public const int GodMoonKey       = 9002; //神月钥匙
        public const int TotoroTreasureKey= 9001; //龙猫宝箱
        public const int TaoTaoCoin = 9003; //tt币
        
        public const int MagicBoxCoin = 9004; //魔盒币
        public const int CandyHouseCoin = 9005; //甜果屋币
        public const int SpeedBoxItemId = 100003; //加速道具
        public const int QksItem_1 = 9006; //春节炸弹
        
        public const int AoKeLaCoin = 24840; //奥克拉币
        public const int GuildAoKeLaCoin = 24841; //奥克拉公会分数
        public const int FragmentInlayPerforator = 24800; //镶嵌打孔器
        public const int FragmentInlayDetacher = 24842; //碎片拆卸器
        
        public const int LuckyBingoCoin = 9007; //lucky币
        public const int LuckyBingoScore = 203; //lucky分数

        /// <summary>
        /// 9999999 is far above every other id in this class; the next largest is SpeedBoxItemId at
        /// 100003.
        /// </summary>
        public const int UnKnownItem = 9999999; //未知物品ID
        
        public const int Voucher = 36; // 代金券
        public const int ChampionshipPoints = 37; //冠军系统代币
        public const int WingSkillPoints    = 38; //羽翼专属代币
        
        public const int SeasonAchievementPoint = 46; //赛季成就代币
        public const int SeasonAchievementScore = 47; //赛季成就代币

        public const int LibraActCoin = 9008; //天平活动币
    }

    /// <summary>
    /// The underlying type is int, and the explicit values 11, 12 and 22 are not consecutive.
    /// </summary>
    public enum EffectId : int
    {
        LvUp = 11,
        WalkInWater = 12,
        StayInWater = 22,
        
        
    }
}
/// <summary>
/// Describes one currency entry. Every property is get-only and set once in the constructor, so an
/// instance does not change after it is built.
/// </summary>
public class MoneyTypeInfo
{
    public int ItemId { get; }
    public string Icon { get; }
    public int PropId { get; }
    public bool ShowAddBtn { get; }
    /// <summary>
    /// Null whenever the constructor gets no fourth argument, so it must be checked before it is
    /// invoked.
    /// </summary>
    public Func<long> ItemCount { get; }
    

    public MoneyTypeInfo(int itemId, int propId, bool showAdd = false, Func<long> itemCount = null)
    {
        ItemId = itemId;
        // Icon is fetched once here and never reassigned, so later changes inside ItemModel are
        // not reflected in an existing instance.
        Icon = Singleton<ItemModel>.Instance.GetItemImageById(itemId);
        PropId = propId;
        ShowAddBtn = showAdd;
        ItemCount = itemCount;
    }

    
}
