/// <summary>
/// Supplies the game's shared vocabulary: integer-coded enums, a few plain data structs,
/// string-constant holders and the IMeta contract for objects filled from LitJson data. Nothing
/// here holds state or runs logic. Enum values are explicit and often sparse, so any int cast to
/// one of these types succeeds even when no member matches it; Enum.IsDefined tells the two cases
/// apart. Several enums give one value two names, which compare equal. An unassigned enum field
/// reads as 0, which in some types is no member at all and in others is a real choice rather than
/// None.
/// </summary>
public enum EnumMonsterType
{
    None = 0,
    Normal = 1,
    Vanguard = 2,
    Elite = 3,
    Boss = 4,
    EliteBoss = 5,
    Lucky = 6,
    WorldBoss = 7,
    Building = 8,
    LuckyBoss = 9,
}

/// <summary>
/// Values fall in two ranges. The small codes have gaps (6, 11, 13 to 18 and 20 to 24 are unused).
/// A second run starts at 1000000, so a test over the small range never matches ObRun through
/// FLYDOWN.
/// </summary>
public enum EnumMoveType
{
    START = 0,
    WALK = 1,
    RUN = 2,
    HORSE_RUN = 3,
    STOP = 4,
    TURN = 5,
    BACK = 7,
    SHUNYI = 8,
    JUMP_START = 9,
    JUMP_END = 10,
    HIT_BACK = 12,
    SHOULDER_CHARGE = 19,
    JUMP_BACK = 25,
    MOVE_FLY_UP = 26,
    MOVE_FLY_DOWN = 27,
    ObRun = 1000000,
    JUMP = 1000001,
    FLASH = 1000002,
    CHARGE = 1000003,
    FLYING = 1000004,
    FLYDOWN = 1000005,
}

/// <summary>
/// Every value lies between 0 and 255, so each fits in a byte. The numeric order does not follow
/// the member order: White is 255 and Black is 0.
/// </summary>
public enum EnumNameColor
{
    White = 255,
    Black = 0,
    Blue = 252,
    Green = 219,
    Red = 56,
    Deepred = 249,
    Yellow = 151,
    Brown = 99,
    Orange = 69,
    Purple = 253,
    YellowMoster = 125,
    Boss = 204,
    Elite = 102,
    GM = 148,
}

/// <summary>
/// Normal is 0 and the special kinds run without a gap from 101 to 110, so a value above 100
/// separates every special kind from Normal.
/// </summary>
public enum EnumNpcType
{
    Normal = 0,
    Obstacle = 101,
    TerriWarDoorSwitch = 102,
    TerriWarDoor = 103,
    TerriWarBlessCrystal = 104,
    AirdropCollection = 105,
    TerriWarRedBlessCrystal = 106,
    TerriWarBuffTrader = 107,
    ClientNpcTell = 108,
    ChampionshipsBuff = 109,
    WingAltar = 110,
}

public enum EnumNpcVisbileType
{
    None = 0,
    TaskPeriod = 1,
    TaskIng = 2,
    TaskCompletion = 3,
}

/// <summary>
/// Normal is 4, so an unassigned field reads as Client (0), not Normal.
/// </summary>
public enum EnumObstacleType
{
    Client = 0,
    ClientNoShow = 1,
    Box = 2,
    ResourceWall = 3,
    Normal = 4,
}

/// <summary>
/// No member has the value 0, so an unassigned field of this type holds a value that matches no
/// name.
/// </summary>
public enum EnumOneTimeRewardType
{
    BindPhone = 1,
}

public enum EnumPVPRange
{
    None = 0,
    Safe = 1,
    Freedom = 2,
    PVP = 3,
    Common = 4,
}

public enum EnumPackbagType
{
    All = 0,
    Equip = 1,
    Item = 2,
    Rune = 3,
    Other = 4,
}

public enum EnumParamType
{
    String = 0,
    ItemId = 1,
    MonsterId = 2,
    MapId = 3,
    PromptCode = 4,
    UnlockId = 5,
    NpcId = 7,
    BuffGroupId = 8,
    PrivilegeType = 9,
    ChampionshipTeamId = 10,
    TerritoryId = 11,
    CouponId = 12,
}

public enum EnumPetForMation
{
    None = 0,
    Assist = 1,
}

public enum EnumPetOpt
{
    Init = 0,
    Add = 1,
    Update = 2,
}

/// <summary>
/// Level, Skill and Grade are distinct powers of two (1, 2, 4), so they can be combined with
/// bitwise OR; for example, Level | Grade is 5. Without a Flags attribute, ToString prints such a
/// combination as the plain number.
/// </summary>
public enum EnumPetReturnItem
{
    None = 0,
    Level = 1,
    Skill = 2,
    Grade = 4,
}

public enum EnumPetSchemeOpt
{
    UnLockSolt = 1,
    SelScheme = 2,
}

/// <summary>
/// None is 2, so an unassigned field reads as PassiveSkill (0), not None.
/// </summary>
public enum EnumPostureType
{
    PassiveSkill = 0,
    PostureSkill = 1,
    None = 2,
}

/// <summary>
/// Values skip 3 to 6 and 8, and no member is 0. A number in those gaps casts to this type without
/// error but matches no member.
/// </summary>
public enum EnumProductType
{
    Coupon = 1,
    MonthCard = 2,
    RmbGift = 7,
    Fund = 9,
    BattlePass = 10,
    Privilege = 11,
    PrivilegeV3 = 12,
    FundPurchase = 13,
}

public enum EnumPvpActivityType
{
    MonsterSiege = 3,
}

public enum EnumQuickUseType
{
    None = 0,
    Show = 1,
    ShowAndAutoUse = 2,
    NoQuickUse = 3,
}

/// <summary>
/// ANDROIDANDIOS equals IOS | ANDROID (1 | 2 = 3), so a bit test for IOS or for ANDROID also
/// succeeds on it. IOSMJ is 5, and 5 &amp; 1 is 1, so a bit test for IOS matches IOSMJ as well.
/// </summary>
public enum EnumRechargeChannel
{
    NONE = 0,
    IOS = 1,
    ANDROID = 2,
    ANDROIDANDIOS = 3,
    IOSMJ = 5,
}

/// <summary>
/// Members are lowercase, so ToString yields "state", "add" or "del". Enum.Parse without ignoreCase
/// rejects "Add".
/// </summary>
public enum EnumRefreshPropType
{
    state = 0,
    add = 1,
    del = 2,
}

public enum EnumReliveMode
{
    None = 0,
    CheckBox = 1,
    Behavior = 2,
    Auto = 3,
}

/// <summary>
/// No member is 0, so an unassigned field is none of the relive types.
/// </summary>
public enum EnumReliveType
{
    Point = 1,
    Skill = 2,
    Item = 3,
    Origin = 4,
    City = 5,
    Safe = 6,
    Team = 7,
}

public enum EnumSameMode
{
    Off = 0,
    Normal = 1,
    Reinforce = 2,
    Acme = 3,
    Ban = 4,
}

/// <summary>
/// The scene codes reach at most 23. YourGuilds, MainCity and NOTHING sit apart at 99, 100 and 101.
/// </summary>
public enum EnumSceneType
{
    Normal = 0,
    Dungeon = 1,
    MVPMap = 12,
    SeasonTask = 15,
    WorldBoss = 16,
    TerritoryKaiHuang = 17,
    TerritoryWar = 18,
    Challenger = 21,
    Abattoir = 22,
    ChampionshipsPrepare = 23,
    YourGuilds = 99,
    MainCity = 100,
    NOTHING = 101,
}

public enum EnumSeasonTaskState
{
    UnKnow = 0,
    UnOpen = 1,
    During = 2,
    Finish = 3,
    Passed = 4,
}

/// <summary>
/// Sex_Null and General share the value 0, so a test against either name matches the same fields.
/// ToString on 0 may return either name.
/// </summary>
public enum EnumSex
{
    General = 0,
    Boy = 1,
    Girl = 2,
    Sex_Null = General, // same as General
}

/// <summary>
/// None is 1, not 0, so an unassigned field is neither None nor Assist.
/// </summary>
public enum EnumSkillEffectType
{
    None = 1,
    Assist = 2,
}

public enum EnumSkillSlotState
{
    UnLock = 0,
    NextUnLock = 1,
    Lock = 2,
}

public enum EnumSkillSpecialType
{
    Normal = 0,
    Charge = 1,
    DragonCharge = 2,
    Relive = 3,
    DragonTransfiguration = 4,
    Derivant = 5,
    JumpBack = 6,
    Flash = 7,
    Post = 8,
    Restrict = 9,
    WingFly = 10,
    WingNormal = 11,
}

public enum EnumSkillSpecialWingSubType
{
    Child = 0,
    Charge = 1,
    Bomb = 2,
    FlyPositive = 3,
    FlyTarget = 4,
    None = 5,
}

/// <summary>
/// Friend, Enemy and Neutral are single bits, and the combined members are their ORs: FriendOrEnemy
/// is 1 | 2 = 3 and All is 1 | 2 | 4 = 7. As a result, (value &amp; Enemy) != 0 holds for Enemy,
/// FriendOrEnemy and All.
/// </summary>
public enum EnumSkillTargetType
{
    Friend = 1,
    Enemy = 2,
    FriendOrEnemy = 3,
    Neutral = 4,
    All = 7,
}

public enum EnumSkillType
{
    Player = 0,
    Moster = 1,
    Pet = 2,
    /// <summary>
    /// The player's own skills under another name: its readers cast the meta to SkillPlayerMeta.
    /// </summary>
    Normal = Player,
}

public enum EnumStrategyType
{
    Raid = 1,
    Bombard = 2,
    ShareIncome = 3,
    RefuseBattle = 4,
    HelpDefense = 5,
}

public enum EnumSubArea
{
    None = 0,
    CN = 101,
    NA = 201,
    EU = 202,
}

public enum EnumTdState
{
    NotOpen = 0,
    Prepare = 1,
    Challenge = 2,
    Battle = 3,
    Null = NotOpen, // same as NotOpen
}

public enum EnumTeamType
{
    None = 0,
    DungeonTeam = 1,
    DungeonDevil = 9,
    DungeonTower = 100,
    NearTeam = 999,
}

public enum EnumTerriModeState
{
    NotOpen = 0,
    KaiHuang = 1,
    Declare = 2,
    DeclareLock = 3,
    Battle = 4,
    RaidLock = 5,
}

public enum EnumTerriMonsterType
{
    Crystal = 1,
    LeftDoor = 2,
    RightDoor = 3,
    ShadowCrystal = 4,
}

public enum EnumTerriNpcType
{
    Door = 1,
    DoorSwitch = 2,
}

public enum EnumTerriWarOptType
{
    Enter = 1,
    Leave = 2,
    OpenDoor = 3,
    CloseDoor = 4,
    GatherCrystal = 5,
    Open = 6,
    Close = 7,
}

public enum EnumTerriWarPointType
{
    None = 0,
    CenterDoor = 1,
    OtherDoor = 2,
    BlessCrystal = 3,
    DoorSwitch = 4,
    BloodCrystal = 5,
    ShadowCrystal = 6,
    RedBlessCrystal = 7,
}

public enum EnumTerritoryDupOpt
{
    OpenPrepare = 1,
    OpenChallenge = 2,
    EnterChallenge = 3,
    StartBattle = 4,
    Win = 5,
    Lose = 6,
    Leave = 7,
    CallMember = 8,
    CallMemberNtf = 9,
}

public enum EnumTerritoryOpt
{
    QueyInfo = 1,
    Levy = 2,
    Declare = 3,
}

/// <summary>
/// Close is -1, so an unassigned field reads as Aways (0), not Close.
/// </summary>
public enum EnumTimeType
{
    Close = -1,
    Aways = 0,
    OpenServerDay = 1,
    DateTime = 2,
    MergeServerAct = 3,
    WeekDay = 4,
    ServerDayRange = 5,
    SeasonDay = 6,
    SeasonBrawlDay = 7,
    Season = 8,
    Open = 9,
    Forever = 10,
    Server = 11,
    PrepareSeason5 = 12,
}

public enum EnumTransfiguration
{
    ChangeToDragon = 1,
}

/// <summary>
/// Members come in groups of ten, each opened by a None member on a multiple of ten. Integer
/// division by ten therefore puts Dagger (51), Whip (52) and DOUBLE_SWORD (53) with ShadowNone
/// (50): each gives 5.
/// </summary>
public enum EnumWeaponType
{
    None = 0,
    BerserkerNone = 10,
    Axe = 11,
    BerserkerSword = 12,
    DragonNone = 20,
    DragonSword = 21,
    Spear = 22,
    Dragon = 23,
    ValkyrieNone = 30,
    Crossbow = 31,
    Ether = 32,
    MagicianNone = 40,
    Stick = 41,
    Orb = 42,
    ShadowNone = 50,
    Dagger = 51,
    Whip = 52,
    DOUBLE_SWORD = 53,
}

public enum EnumWorldMapMode
{
    Normal = 0,
    Territory = 1,
}

public enum EnumWorldMapPointState
{
    Normal = 0,
    NotOpen = 1,
    KaiHuang = 2,
    MyKaiHuang = 3,
    MyTerri = 4,
    ThierTerri = 5,
    Declareable = 6,
    MyDeclare = 7,
    MyAttack = 8,
    MyDefend = 9,
}

public enum EnumZeroGiftState
{
    NotBuy = 0,
    CanGetNow = 1,
    CanGetLater = 2,
    HasGet = 3,
    OutDate = 4,
}

public enum EnumisFollowerType
{
    None = 0,
    LiveElf = 1,
    BullDemonKing = 2,
    Destroyer = 3,
    Null = None, // same as None
}

/// <summary>
/// Null here is 1, a value of its own distinct from None. This differs from the Null members of
/// EnumTdState and EnumisFollowerType, which alias 0.
/// </summary>
public enum EnunSkillTargetType
{
    None = 0,
    Null = 1,
    Goto = 2,
    Valid = None, // same as None: GetSkillTarget leaves None for a target in range (PetModel casts on None)
}

/// <summary>
/// Values run from 0 to 32 with no gap, so any member can index an array of 33 entries.
/// </summary>
public enum EventEnum
{
    LoginSDKFail = 0,
    LoginShowChooseArea = 1,
    JoyStickDown = 2,
    JoyStickMove = 3,
    JoyStickUp = 4,
    TurnDown = 5,
    TurnMove = 6,
    TurnUp = 7,
    PinchGesture = 8,
    ClickJump = 9,
    CameraDefaultAngle = 10,
    CamereBackAngle = 11,
    Battle_Update_LockTarget = 12,
    REFRESH_ACCOUNT_BACK = 13,
    REFRESH_SERVERS_BACK = 14,
    GET_NOTICE_BACK = 15,
    GET_ROLE_INFO = 16,
    UILOGIN_ON_REFRESH_ROLE_DATA = 17,
    CHECKTEAM_ENTERDUNGEON = 18,
    NPC_TALK_START = 19,
    NPC_TALK_END = 20,
    UserViewHide = 21,
    UserguildFinish = 22,
    UserguildWaitUpdata = 23,
    HeroInitFinish = 24,
    HeroBeHiterByPlayer = 25,
    UpdataHeadBar = 26,
    HeroStopMove = 27,
    HeroObjAppear = 28,
    AttrPointsChange = 29,
    HeroPlayDie = 30,
    AutoMove = 31,
    StopAutoMove = 32,
}

public enum FindPlayerType
{
    Guild = 1,
    Relation = 2,
}

/// <summary>
/// Only 1 to 3 are contiguous; the other members sit at 10001, 10002 and 20001. No member is 0.
/// </summary>
public enum FriendRelationType
{
    BestFriend = 1,
    Black = 2,
    ApplyList = 3,
    RecentlyList = 10001,
    StrangerList = 10002,
    FindList = 20001,
}

public enum GuideTriggerType
{
    None = 0,
    TaskAccept = 1,
    TaskFinish = 2,
    TaskClick = 3,
    GetUpMapPos = 4,
    FunctionOpen = 5,
    GetItem = 6,
    Level = 7,
    EquipTip = 8,
    GetUpMap = 9,
    DuplicateComp = 10,
    DuplicateStart = 11,
    OpenView = 12,
}

public enum GuildBuildMsgType
{
    Hall = 0,
    Meeting = 1,
    Hero = 2,
    Lib = 3,
    Valhalla = 4,
}

/// <summary>
/// None is -1 and President is 0, so an unassigned field reads as President, not None.
/// </summary>
public enum GuildEnumDuty
{
    None = -1,
    President = 0,
    VicePresident = 1,
    Elders = 2,
    Protector = 3,
    Member = 4,
    PreMember = 5,
}

public enum GuildGVEState
{
    Enter = 1,
    Finish = 2,
    None = 3,
}

public enum HTTP_TYPE
{
    GET = 0,
    POST = 1,
}

/// <summary>
/// Being a struct, assignment copies both fields. A default instance has hurt 0 and name null.
/// </summary>
public struct HurtInfo
{
    public long hurt;
    public string name;
}

/// <summary>
/// Implementers take their values through Init from a LitJson JsonData node rather than through a
/// constructor, so an instance exists before it is filled.
/// </summary>
public interface IMeta
{
    void Init(LitJson.JsonData jsonData);
}

/// <summary>
/// Move, Click, Hit and Skill each take one bit (1, 2, 4, 8), so a set of them fits in one value.
/// For example, Move | Hit is 5 and (mask &amp; Hit) != 0 tests for Hit. None, 0, is the empty set.
/// </summary>
public enum InerruptTypeEnum
{
    None = 0,
    Move = 1,
    Click = 2,
    Hit = 4,
    Skill = 8,
}

public enum ItemEquipTipSource
{
    Preview = 0,
    Bag = 1,
    Equip = 2,
    GetNewEquip = 3,
    Rune = 4,
    BagToStorage = 5,
    StorageToBag = 6,
    FragmentOpt = 7,
    FragmentOptCompositeOptPutOn = 8,
    FragmentOptCompositeOptTakeOff = 9,
}

public enum LockTargetType
{
    Monster = 0,
    Player = 1,
    Npc = 2,
}

public enum MainBtnType
{
    Bag = 1,
    Char = 2,
    Guild = 7,
}

public enum ManagedPanelType
{
    GuildBaseInfo = 0,
    MembersInfo = 1,
    GuildManage = 2,
    GuildBuild = 3,
    GuildAlliance = 4,
}

public enum MonthCardType
{
    MonthCard = 1,
    BigMonthCard = 2,
    WeekCard = 3,
}

/// <summary>
/// Holds only a constant, which is read through the type name, so no instance of the struct is ever
/// needed.
/// </summary>
public struct MusicPath
{
    public const string Login = "Audio/music/logo.ogg";
}

/// <summary>
/// Has the same names and values as GuildEnumDuty but is a separate type, so moving a value between
/// the two needs an explicit cast. An unassigned field likewise reads as President.
/// </summary>
public enum NewGuildDutyEnum
{
    None = -1,
    President = 0,
    VicePresident = 1,
    Elders = 2,
    Protector = 3,
    Member = 4,
    PreMember = 5,
}

/// <summary>
/// Each value is six hexadecimal digits without a leading '#'.
/// </summary>
public struct NormalColor
{
    public const string Red = "a73939";
    public const string Green = "628d3e";
}

/// <summary>
/// Members pair up by field: every odd value is an Ascend and the next even value is its Descend.
/// For example, 7 and 8 are HistoricalContributionAscend and HistoricalContributionDescend, so
/// value % 2 == 0 marks a descending sort.
/// </summary>
public enum NowSortModType
{
    None = 0,
    CombatPointAscend = 1,
    CombatPointDescend = 2,
    WeekContributeAscend = 3,
    WeekContributeDescend = 4,
    WeekMoneyAscend = 5,
    WeekMoneyDescend = 6,
    HistoricalContributionAscend = 7,
    HistoricalContributionDescend = 8,
    DutyAscend = 9,
    DutyDescend = 10,
    MilitaryAscend = 11,
    MilitaryDescend = 12,
}

public struct NpcImageByTask
{
    public const string TaskGrayMark = "ui://Main/rwbj_gq_wh";
    public const string TaskMark = "ui://Main/rwbj_y_wh";
    public const string TaskBeacon = "ui://Main/rwbj_y_gth";
}

/// <summary>
/// Play, Char, Npc and Drop reuse the codes of Player, NPC and Item, so they compare equal, and one
/// switch cannot carry case labels for both names of a code. Unknown is -1, so an unassigned field
/// reads as Player (0).
/// </summary>
public enum ObjType
{
    Unknown = -1,
    Player = 0,
    Monster = 1,
    Pet = 2,
    NPC = 3,
    Item = 4,
    SceneEffect = 7,
    Hero = 1000,
    MapTrans = 1001,
    Obstacle = 1002,
    MiniMapCameraPoint = 1003,
    MiniMapDupSpPoint = 1004,
    GuildDupDirect = 1005,
    Fort = 1006,
    TransGate = 1007,
    TerriWarSpPoint = 1008,
    Trajectory = 1009,
    TrajectoryLanding = 1010,
    Riding = 1100,
    Gift = 1201,
    ChampionshipsBuff = 1202,
    ChampionshipsMonster = 1203,
    Play = Player, // same code as Player
    Npc = NPC, // same code as NPC
    Drop = Item, // same code as Item
    Display = 1204,
    Char = Player, // same code as Player
    TypeMask = 999,
}

public enum OnlineRewardState
{
    Unfinish = 0,
    Completed = 1,
    Received = 2,
}

public enum OperationType
{
    WalkToPos = 1,
    TransToPos = 2,
    TransToMapThenWalk = 3,
}

public enum PageACCollectType
{
    Item = 0,
    Treasure = 1,
}

public enum PageBoxPhone
{
    Buff = 0,
    Gift = 1,
    Phone = 2,
}

public enum PageTypeActivities
{
    Daily = 0,
    Weekly = 1,
}

public enum PageTypeAutoAttack
{
    Attack = 0,
    Item = 1,
    Pick = 2,
    Quick = 3,
}

internal enum PageTypeBag
{
    Bag = 0,
    Attr = 1,
    Score = 2,
}

/// <summary>
/// Has the same members and values as PageTypeGoldEquip, but the two are separate internal types;
/// passing one where the other is expected needs a cast.
/// </summary>
internal enum PageTypeChallengerEquip
{
    Strength = 0,
    Refine = 1,
    Awaken = 2,
    Evolve = 3,
}

internal enum PageTypeFriend
{
    Recently = 0,
    Best = 1,
    Black = 2,
}

internal enum PageTypeGoldEquip
{
    Strength = 0,
    Refine = 1,
    Awaken = 2,
    Evolve = 3,
}

internal enum PageTypeJoinGuild
{
    Join = 0,
    Create = 1,
}

public enum PageTypeLibraAct
{
    Draw = 0,
    AddUp = 1,
}

public enum PageTypeMap
{
    BigMap = 0,
    WorldMap = 1,
}

public enum PageTypePet
{
    Info = 0,
    Formation = 1,
    UpStar = 2,
    Book = 3,
    Attack = 4,
}

public enum PageTypeSeason
{
    Season = 0,
    MilitaryRank = 1,
    JieSuan = 2,
    Shop = 3,
}

public enum PageTypeSeasonMedal
{
    Achievement = 0,
    Talent = 1,
    Story = 2,
}

public enum PageTypeSetting
{
    Base = 0,
    Sound = 1,
    Quality = 2,
}

public enum PageTypeSkill
{
    Initiative = 0,
    Assemble = 1,
    Posture = 2,
}

internal enum PageTypeStore
{
    Bazaar = 0,
    Bind = 1,
    Recharge = 2,
    Privilege = 3,
    RedDiamond = 4,
    Fashion = 5,
    Gold = 6,
    Gift = 7,
}

public enum PageTypeTipLine
{
    Txt = 0,
    Item = 1,
    Pet = 2,
    Text = 3,
}

public enum PageTypeWingPage
{
    Main = 0,
    Skill = 1,
    Book = 2,
    PosResonance = 3,
    PosUpStar = 4,
    Luster = 5,
}

public struct ParamStrategyOpt
{
    public int strategyId;
    public int terriId;
}

public enum PddShopOptType
{
    BuyGoods = 1,
    Turntable = 2,
}

public enum PddShopType
{
    Voucher = 1,
    BindVoucher = 2,
    CouponMoney = 3,
}

public enum PetSelectionViewType
{
    MainPet = 1,
    SecondaryPet = 2,
}

/// <summary>
/// A default instance has level 0, null playerName and playerId, and sex General (0). playerId is a
/// string while the other ids here are ints.
/// </summary>
public struct PlayerInfo
{
    public int level;
    public string playerName;
    public EnumJob job;
    public string playerId;
    public int hairId;
    public int sendTitleId;
    public EnumSex sex;
}

public enum PracticeEventType
{
    RollTask = 112,
    Bounty = 9,
}

public enum PrivateChatState
{
    None = 0,
    Apply = 1,
    Chatting = 2,
    Closing = 3,
    End = 4,
}

/// <summary>
/// Each constant is its own name in lower case; for example, Mutipledungeon is "mutipledungeon".
/// String == in C# is case-sensitive, so a key compared with these must match that case exactly.
/// </summary>
public static class PrivilegeSignConst
{
    public const string Dailybuff = "dailybuff";
    public const string Autopick = "autopick";
    public const string Autorecycle = "autorecycle";
    public const string Onekeysweepteamdup = "onekeysweepteamdup";
    public const string Finishrolltask = "finishrolltask";
    public const string Dungeon = "dungeon";
    public const string Addattrpointsolution = "addattrpointsolution";
    public const string Treasureworkshopslot = "treasureworkshopslot";
    public const string Guildpray = "guildpray";
    public const string Moredailyactivereward = "moredailyactivereward";
    public const string Freerelive = "freerelive";
    public const string Storage = "storage";
    public const string Hangingvaluemax = "hangingvaluemax";
    public const string Gethangingvalue = "gethangingvalue";
    public const string Mutipledungeon = "mutipledungeon";
    public const string Exp = "exp";
    public const string Gold = "gold";
}

public enum PrivilegeType
{
    Normal = 1,
    Pro = 2,
}

/// <summary>
/// No member is 0, so an unassigned field matches none of Treasure, Item or KillMonster.
/// </summary>
public enum ProgressType
{
    Treasure = 1,
    Item = 2,
    KillMonster = 3,
}
