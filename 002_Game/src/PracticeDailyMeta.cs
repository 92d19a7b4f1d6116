/// <summary>
/// Defines the daily-practice play categories and the catalogue of function ids, and loads one
/// daily-practice row whose integer columns are cast to those enums. Both enums contain aliases. In
/// DailyType, Other and Operation share 4. In EnumFunctionId, NONE and Null equal None, and three
/// friend entries take their values from RedPointType, so converting a number back to a name can
/// give any of the aliased names.
/// </summary>
public enum DailyType
{
    Weekly    = 1,       //循环玩法
    Stage     = 2,       //关卡推进玩法
    PrivateBoss = 3,     //个人Boss玩法
    Other       = 4,     //其它玩法
    /// <summary>
    /// This has the same value as Other, so ToString or Enum.Parse on 4 cannot tell the two apart,
    /// and a switch cannot list both as separate cases.
    /// </summary>
    Operation   = 4,     //运营活动玩法
    Limit       = 5,     //限制
    OpenService = 6,     //开服活动
    PetWar      = 7,     //侠客挑战Boss玩法
    Day = 8,
    Week = 9,
}

/// <summary>
/// Every member has an explicit value, so reordering the list does not change any number.
/// </summary>
public enum EnumFunctionId
{
    /// <summary>
    /// 无
    /// </summary>
    None = 0,

    /// <summary>
    /// 论剑1110，剑魂119
    /// </summary>
    Duel      = 1110,

    /// <summary>
    /// 切磋1960，127剑侣
    /// </summary>
    Spar      = 1960,
    
    /// <summary>
    /// 燃舞
    /// </summary>
    Dance = 1550,

    /// <summary>
    /// 锁妖塔117
    /// </summary>
    Tower     = 2220,

    /// <summary>
    /// 切磋
    /// </summary>
    SinglePVP = 2950,

    /// <summary>
    /// 剑试江湖
    /// </summary>
    KungfuRatio = 3180,
    
    
    /// <summary>
    /// 温泉
    /// </summary>
    HotSpring = 2960,

    /// <summary>
    /// 灵脉之地
    /// </summary>
    Land = 2970,

    /// <summary>
    /// 卧龙之巢
    /// </summary>
    WolongLair = 1500,
    
    /// <summary>
    /// 每日一遇
    /// </summary>
    OncePerDay = 1310,
    /// <summary>
    /// From AC onward the ids run consecutively from 3181, one above KungfuRatio; a duplicate value
    /// would silently create another alias.
    /// </summary>
    AC = 3181,
    AoKeLa = 3182,
    AutoFight = 3183,
    Rename = 3184,
    Privilege = 3185,
    UnlockPackage = 3186,
    BagOneKeyUse = 3187,
    Bag = 3188,
    Voucher = 3189,
    Pass = 3190,
    ActivityPass = 3191,
    AllianceWill = 3192,
    BoxAppBuff = 3193,
    BoxAppGift = 3194,
    BoxAppPhone = 3195,
    CandyHouse = 3196,
    ChallengerEquip = 3197,
    ChallengerEquipRefine = 3198,
    ChallengerEquipAwaken = 3199,
    ChallengerEquipEvolve = 3200,
    Fuli = 3201,
    EquipUpgrade = 3202,
    EquipFeed = 3203,
    EquipStrength = 3204,
    MilitaryRank = 3205,
    Season = 3206,
    GuildDungeon = 3207,
    Guild = 3208,
    FestivalActivity = 3209,
    FestivalActivity_2 = 3210,
    FestivalActivity_3 = 3211,
    TreasureBox = 3212,
    GlobalBossTips = 3213,
    LimitTimeActivity = 3214,
    TotoroTreasure = 3215,
    FuncSwitchNewTTL = 3216,
    FestivalQksBox = 3217,
    MagicBox = 3218,
    AliceGift = 3219,
    LuckyBingo = 3220,
    SeasonRush = 3221,
    LibraAct = 3222,
    PddShop = 3223,
    LimitEvent = 3224,
    RollTask = 3225,
    Abattoir = 3226,
    TerritoryWar = 3227,
    WenShi = 3228,
    Guard = 3229,
    Compose = 3230,
    Constell = 3231,
    DailyActivities = 3232,
    /// <summary>
    /// This is an alias of None (0), not a new id, and DailyGift keeps its explicit 3233 after it.
    /// </summary>
    NONE = None, // same as None
    DailyGift = 3233,
    DiscountGift = 3234,
    DupSweeping = 3235,
    EquipDragon = 3236,
    Feed = 3237,
    WingPosUpStar = 3238,
    Dimension5 = 3239,
    GoldEquipEvolve = 3240,
    FestivalActivityBingo = 3241,
    DailyRecharge = 3242,
    FestivalExchange = 3243,
    FestivalLoginRewards = 3244,
    FestivalGift = 3245,
    FestivalFashionPack = 3246,
    FestivalWeaponPack = 3247,
    FestivalActivityConCharge = 3248,
    FestivalActivityPet = 3249,
    FestivalRefMonsterModel = 3250,
    FragmentInlayChange = 3251,
    FestivalExchange_3 = 3252,
    FestivalActivityDraw = 3253,
    FestivalActivityDailyCharge = 3254,
    FestivalFindNpc = 3255,
    FestivalDailyGift = 3256,
    FirstCharge = 3257,
    FragmentInlayAccessory = 3258,
    FragmentInlayAdd = 3259,
    FragmentInlaySyn = 3260,
    /// <summary>
    /// These three take their numbers from RedPointType members rather than from this sequence;
    /// GlobalBoss then resumes at 3264.
    /// </summary>
    FriendRecent = RedPointType.Friend1, // FriendModel's red keys, the ones the friend views bind
    FriendRecentStranger = RedPointType.Friend2,
    FriendApplyForMe = RedPointType.Friend3,
    GlobalBoss = 3264,
    ZeroBuy = 3265,
    AddUpLimit = 3266,
    GodMoon = 3267,
    LimitConsumption = 3268,
    ContinuousRecharge = 3269,
    WeChatChannelVip = 3270,
    WeChatPointGift = 3271,
    OpenServerRushRank = 3272,
    Wish = 3273,
    Challenger = 3274,
    Championships = 3275,
    BindPhone = 3276,
    LibraAddUp = 3277,
    /// <summary>
    /// Another alias of None, so a 0 read from the table may print as None, NONE or Null.
    /// </summary>
    Null = None, // same as None
    GoldEquip = 3278,
    GoldEquipRefine = 3279,
    GoldEquipAwaken = 3280,
    TerriWarBuyBuff = 3281,
    GuildAlliance = 3282,
    QAddPoint = 3283,
    AttackModel = 3284,
    DailyPractice = 3285,
    Friend = 3286,
    Email = 3287,
    MonthCard = 3288,
    GrowthFund = 3289,
    TerriStrategy = 3290,
    Map = 3291,
    Transfer = 3292,
    Pet = 3293,
    PetMain = 3294,
    PetFormation = 3295,
    PetEvolve = 3296,
    PetBook = 3297,
    PetAttack = 3298,
    SHOP = 3299,
    BigMonthCard = 3300,
    MengXinRecharge = 3301,
    ZuanShiBag = 3302,
    HotAct = 3303,
    RewardRecovery = 3304,
    Riding = 3305,
    RidingBook = 3306,
    Rune = 3307,
    RuneCompound = 3308,
    SeasonAchievement = 3309,
    SeasonSkill = 3310,
    SeasonPrivilege = 3311,
    ChallengerShop = 3312,
    Proficiency = 3313,
    Skill = 3314,
    PetSkill = 3315,
    Posture = 3316,
    Stage = 3317,
    BOUNTYTASK = 3318,
    BloodyTower = 3319,
    Duplication = 3320,
    Epic = 3321,
    Wardobe = 3322,
    WeChat = 3323,
    WingSkill = 3324,
    WingLuster = 3325,
    WingPosResonance = 3326,
    Wing = 3327,
    WingBook = 3328,
}
/// <summary>
/// 练功房 - 每日一遇 PracticeDaily.json
/// </summary>
public class PracticeDailyMeta : IMeta
{
    /// <summary>
    /// 序列号 与start表里ID 对应 决定任务显示样式  start表里ID(文本ID) 用来显示文字
    /// </summary>
    public int Idx { get; private set; }
    /// <summary>
    /// 玩法类型
    /// </summary>
    public DailyType TypeID { get; private set; }
    /// <summary>
    /// 对应优先列表的功能ID
    /// </summary>
    public EnumFunctionId FunctionId { get; private set; }

    /// <summary>
    /// 任务名
    /// </summary>
    public string EventName { get; private set; }

    /// <summary>
    /// 任务示意图
    /// </summary>
    public string Display { get; private set; }
    /// <summary>
    /// 任务类型（每日0 本周1）
    /// </summary>
    public int EventType { get; private set; }
    /// <summary>
    /// 任务描述
    /// </summary>
    public string Explain { get; private set; }
    /// <summary>
    /// 次数（次数为-1 表示次数无限）
    /// </summary>
    public int Times { get; private set; }
    /// <summary>
    /// 任务奖励 
    /// </summary>
    public string Award { get; private set; }

    /// <summary>
    /// 链接任务活动链接 格式1010|1050|1300
    /// </summary>
    public string LinkID { get; private set; }
    /// <summary>
    /// 进度奖励关联 格式 2|4|5表示该任务可以关联进度表的第2 4 5个奖励
    /// </summary>
    public string AwardSchedule { get; private set; }
    /// <summary>
    /// 开服赛程ID
    /// </summary>
    public int SeasonStageId { get; private set; }

    /// <summary>
    /// Integer columns are cast to DailyType and EnumFunctionId without validation, so an id
    /// missing from either list survives as a bare number.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        Idx = (int)jsonData["Idx"];
        // A TypeID of 4 maps to the value that Other and Operation share.
        TypeID = (DailyType)(int)jsonData["TypeID"];
        FunctionId = (EnumFunctionId)(int)jsonData["FunctionId"];
        EventName = (string)jsonData["EventName"];
        Display = (string)jsonData["Display"];
        EventType = (int)jsonData["EventType"];
        Explain = (string)jsonData["Explain"];
        // A value of -1 means unlimited, according to the property comment, and it is stored
        // unchanged.
        Times = (int)jsonData["Times"];
        Award = (string)jsonData["Award"];
        // LinkID and AwardSchedule stay as '|'-separated text such as "2|4|5", for callers to
        // split.
        LinkID = (string)jsonData["LinkID"];
        AwardSchedule = (string)jsonData["AwardSchedule"];
        SeasonStageId = (int)jsonData["SeasonStageId"];
    }
}
