/*
 * Holds one dungeon's configuration row taken from a LitJson record. Init is the only code that
 * assigns the properties, so every value stays at its default until Init has run, and IsTeam,
 * which reads Type, gives a meaningful answer only after that. Most columns are copied as they
 * are. Flag integers become bools, numeric codes become dungeon enums and item strings become
 * ItemInfo values through ToolManager; the title may be formatted with a parameter, and one isAuto
 * list feeds two separate flags.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Implements IMeta through Init(JsonData); all setters are private, so callers can read the values
/// but only Init can change them.
/// </summary>
public class DuplicateMeta : IMeta
{
    /// <summary>
    /// 副本ID(副本ID就是进入副本的入口ID)
    /// </summary>
    public int DuplicateId { get; private set; }
    /// <summary>
    /// 标题名字
    /// </summary>
    public string Title { get; private set; }
    /// <summary>
    /// 描述
    /// </summary>        
    public string Des { get; private set; }
    /// <summary>
    /// 副本二级类型(UI功能类型)
    /// </summary>
    public EnumDungeonSubType SubType { get; private set; }
    /// <summary>
    /// 类别  公会/个人
    /// </summary>
    public EnumDungeonType Type { get; private set; }
    /// <summary>
    /// 结算类型
    /// </summary>
    public EnumDungeonEndType EndType { get; private set; }
    /// <summary>
    /// 副本记录是否显示
    /// </summary>
    public bool IsShowRecord { get; private set; }
    /// <summary>
    /// 副本消耗的道具
    /// </summary>
    public ItemInfo DuplicateCost { get; private set; }
    /// <summary>
    /// 最大层数
    /// </summary>
    public int Floor { get; private set; }
    /// <summary>
    /// 最大层数对应最大星級
    /// </summary>
    public int FloorStar { get; private set; }
    /// <summary>
    /// 推荐战力  上限
    /// </summary>
    public int UpperLimit { get; private set; }
    /// <summary>
    /// 推荐战力  下限
    /// </summary>
    public int LowerLimit { get; private set; }
    /// <summary>
    /// 出生地图编号
    /// </summary>
    public string BornMapCode { get; private set; }
    /// <summary>
    /// 现心值描述
    /// </summary>
    public string Ext { get; private set; }
    /// <summary>
    /// 出生需要做动画的传送门ID
    /// </summary>
    public string MapTrans { get; private set; }
    /// <summary>
    /// 出生隐藏传送门
    /// </summary>
    public string HideMapTrans { get; private set; }
    /// <summary>
    /// 进入需要体力值
    /// </summary>
    public int TiLiZhi { get; private set; }
    /// <summary>
    /// 优先度
    /// </summary>
    public int FulfilStatus { get; private set; }
    /// <summary>
    /// 进入副本的等级要求
    /// </summary>
    public int LimitLevel { get; private set; }
    /// <summary>
    /// 每日完成次数限制
    /// </summary>
    public int Times { get; private set; }
    /// <summary>
    /// 副本奖励
    /// </summary>
    public List<ItemInfo> RewardShow { get; private set; }
    /// <summary>
    /// (完美通关奖励)
    /// </summary>
    public List<ItemInfo> PerfectReward { get; private set; }
    /// <summary>
    /// 扫荡奖励
    /// </summary>
    public List<ItemInfo> DailyReward { get; private set; }
    /// <summary>
    /// 该副本斗兽场招财童子额外掉落
    /// </summary>
    public string DoushouRewardShow { get; private set; }
    /// <summary>
    /// 该副本斗兽场招财童子掉落的表现
    /// </summary>
    public string DoushouCerDrop { get; private set; }
    /// <summary>
    /// 副本推荐战力(副本判断怪物出现强度，以组队嵌入的战力作为参考)
    /// </summary>
    public int Combat { get; private set; }
    /// <summary>
    /// 每日副本总次数(记录玩家副本进入次数)
    /// </summary>
    public int EnterLimit { get; private set; }
    /// <summary>
    /// 刷新时间类型
    /// </summary>
    public int RefreshType { get; private set; }
    /// <summary>
    /// 开放日期
    /// </summary>
    public string OpenWeek { get; private set; }
    /// <summary>
    /// 开放时间
    /// </summary>
    public string Openhour { get; private set; }
    /// <summary>
    /// 图片ICON(黑色字体待点击)
    /// </summary>
    public string Icon1 { get; private set; }
    /// <summary>
    /// ICON（金色字体不可点击）
    /// </summary>         
    public string Icon3 { get; private set; }
    /// <summary>
    /// 副本进入loading界面用的图片
    /// </summary>
    public string loadingImg { get; private set; }
    /// <summary>
    /// 续航视频表现(详见Video Design表)
    /// </summary>
    public int Video { get; private set; }
    /// <summary>
    /// 副本可扫荡标示：1可以扫荡，0不可以
    /// </summary>
    public int Mopping { get; private set; }
    /// <summary>
    /// 扫荡需要消耗的道具和数量
    /// </summary>
    public string Consume { get; private set; }
    /// <summary>
    /// 对应的传送点Design表ID
    /// </summary>
    public int TransId { get; private set; }
    /// <summary>
    /// 副本首次完成奖励
    /// </summary>
    public string FirstRewardShow { get; private set; }
    /// <summary>
    /// 副本禅道
    /// </summary>
    public int PersonalDegree { get; private set; }
    /// <summary>
    /// 副本禅道值
    /// </summary>
    public int CopyCredits { get; private set; }
    /// <summary>
    /// 副本文言介绍1：奖励说明
    /// </summary>
    public string DuplicateText { get; private set; }
    /// <summary>
    /// 副本文言介绍2：
    /// </summary>
    public string DuplicateShow { get; private set; }
    /// <summary>
    /// 副本可以逃跑的最大积分
    /// </summary>
    public int MaxRunAwayScore { get; private set; }
    /// <summary>
    /// 是否跨服
    /// </summary>
    public int CrossServer { get; private set; }
    /// <summary>
    /// 系统助手开放条件
    /// </summary>
    public int CheckConditionType { get; private set; }
    /// <summary>
    /// 系统助手开放条件类型值
    /// </summary>
    public int CheckConditionValue1 { get; private set; }
    /// <summary>
    /// 系统助手开放条件类型值2
    /// </summary>
    public int CheckConditionValue2 { get; private set; }
    /// <summary>
    /// 队长扫荡机会
    /// </summary>
    public int CaptainRewardNum { get; private set; }
    /// <summary>
    /// 队长扫荡消耗
    /// </summary>
    public List<ItemInfo> CaptainCostReward { get; private set; }
    /// <summary>
    /// 活动日期推荐
    /// </summary>
    public int Recommend { get; private set; }
    //组队消耗
    public ItemInfo TeamCost { get; private set; }
    /// <summary>
    /// 首充要求
    /// </summary>
    public List<ItemInfo> firstreward { get; private set; }
    /// <summary>
    /// 创建队伍队员默认进队所需贡献值门槛
    /// </summary>
    public int TeamEnterNum { get; private set; }
    /// <summary>
    /// 完美通关时间（单位：秒）
    /// </summary>
    public int PerfectTime { get; private set; }
    /// <summary>
    /// 副本里是否能自动战斗
    /// </summary>
    public bool IsAutoFight { get; private set; }
    /// <summary>
    /// 是否显示副本一行提示
    /// </summary>
    public bool IsShowTipsLine { get; private set; }

    /// <summary>
    /// 是否组队副本
    /// </summary>
    public bool IsTeam()
    {
        // Three dungeon types count as team play: Team, EpicDungeon and Tower. Every other Type
        // returns false, including the default value that Type holds before Init runs.
        return Type == EnumDungeonType.Team || Type == EnumDungeonType.EpicDungeon || Type == EnumDungeonType.Tower;
    }

    /// <summary>
    /// Each key read here must exist in the record and hold the kind of value it is cast to,
    /// because the LitJson explicit casts throw on a mismatch; an (int) cast on a string column
    /// throws out of Init and leaves the later properties unset.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        // The entry ID is also the dungeon ID; other rows in this group, such as
        // EpicDuplicateMeta, also carry a DuplicateId column.
        DuplicateId = (int)jsonData["DuplicateId"];
        Title = (string)jsonData["Title"];
        // TitleParam is optional: when it is null or empty, Title is kept exactly as read.
        string titleParam = (string)jsonData["TitleParam"];
        if (!string.IsNullOrEmpty(titleParam))
        {
            // Title is used as a composite format string, so Title "{0} Trial" with TitleParam
            // "Hard" gives "Hard Trial". A Title without a placeholder ignores the parameter, and
            // braces that are not valid placeholders make string.Format throw.
            Title = string.Format(Title, titleParam);
        }
        Des = (string)jsonData["Des"];
        // The UI sub type comes from the DmTab column, not from a column named SubType; the
        // integer is cast to the enum without a range check, so an unknown value gives an unnamed
        // enum value instead of an error.
        SubType = (EnumDungeonSubType)(int)jsonData["DmTab"];
        // DmType supplies Type, which IsTeam tests.
        Type = (EnumDungeonType)(int)jsonData["DmType"];
        EndType = (EnumDungeonEndType)(int)jsonData["EndType"];
        // Only the value 1 turns the record display on; 0, 2 or any other number gives false.
        IsShowRecord = (int)jsonData["IsShowRecord"] == 1;
        // The single entry cost is parsed by ToolManager with ":" passed as the separator argument
        // and the extra flag set to true.
        DuplicateCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["DuplicateCost"], ":", true);
        Floor = (int)jsonData["Floor"];
        FloorStar = (int)jsonData["FloorStar"];
        // UpperLimit and LowerLimit are read independently; nothing here checks that the lower
        // bound is below the upper one.
        UpperLimit = (int)jsonData["UpperLimit"];
        LowerLimit = (int)jsonData["LowerLimit"];
        BornMapCode = (string)jsonData["BornMapCode"];
        Ext = (string)jsonData["Ext"];
        MapTrans = (string)jsonData["MapTrans"];
        HideMapTrans = (string)jsonData["HideMapTrans"];
        TiLiZhi = (int)jsonData["TiLiZhi"];
        FulfilStatus = (int)jsonData["FulfilStatus"];
        LimitLevel = (int)jsonData["LimitLevel"];
        Times = (int)jsonData["Times"];
        // RewardShow is converted with the default arguments, while PerfectReward and DailyReward
        // below also pass checkSafetyCap: true, so the three lists are not built the same way.
        RewardShow = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["RewardShow"]);
        PerfectReward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["PerfectReward"], checkSafetyCap: true);
        DailyReward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["DailyReward"], checkSafetyCap: true);
        // The two Doushou columns are stored as unparsed strings.
        DoushouRewardShow = (string)jsonData["DoushouRewardShow"];
        DoushouCerDrop = (string)jsonData["DoushouCerDrop"];
        Combat = (int)jsonData["Combat"];
        EnterLimit = (int)jsonData["EnterLimit"];
        RefreshType = (int)jsonData["RefreshType"];
        // OpenWeek and Openhour are stored unparsed, so this class makes no check that they hold
        // valid days or hours.
        OpenWeek = (string)jsonData["OpenWeek"];
        Openhour = (string)jsonData["Openhour"];
        Icon1 = (string)jsonData["Icon1"];
        Icon3 = (string)jsonData["Icon3"];
        loadingImg = (string)jsonData["loadingImg"];
        Video = (int)jsonData["Video"];
        // Mopping stays an integer rather than a bool; by its comment 1 allows sweeping and 0 does
        // not, and Consume below keeps the sweep cost as a raw string.
        Mopping = (int)jsonData["Mopping"];
        Consume = (string)jsonData["Consume"];
        TransId = (int)jsonData["TransId"];
        // Unlike the reward lists above, FirstRewardShow is kept as a string and is not converted
        // to ItemInfo.
        FirstRewardShow = (string)jsonData["FirstRewardShow"];
        PersonalDegree = (int)jsonData["PersonalDegree"];
        CopyCredits = (int)jsonData["CopyCredits"];
        DuplicateText = (string)jsonData["DuplicateText"];
        DuplicateShow = (string)jsonData["DuplicateShow"];
        MaxRunAwayScore = (int)jsonData["MaxRunAwayScore"];
        // CrossServer is kept as an integer, not converted to a bool the way IsShowRecord is.
        CrossServer = (int)jsonData["CrossServer"];
        // The three assistant-condition columns are read as plain integers; nothing here ties the
        // type to the meaning of the two values.
        CheckConditionType = (int)jsonData["CheckConditionType"];
        CheckConditionValue1 = (int)jsonData["CheckConditionValue1"];
        CheckConditionValue2 = (int)jsonData["CheckConditionValue2"];
        Recommend = (int)jsonData["Recommend"];

        CaptainRewardNum = (int)jsonData["CaptainRewardNum"];
        // Passes "," and ":" as explicit separator arguments, the same pair used for firstreward
        // below.
        CaptainCostReward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["CaptainCostReward"],",",":");

        // TeamCost is a single ItemInfo parsed with the default separator and checkSafetyCap:
        // true, unlike DuplicateCost, which passes ":" explicitly.
        TeamCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["TeamCost"], checkSafetyCap: true);
        firstreward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["firstreward"],",",":");
        TeamEnterNum = (int)jsonData["TeamEnterNum"];
        // Perfect-clear threshold in seconds, according to its property comment, kept as an
        // integer.
        PerfectTime = (int)jsonData["PerfectTime"];
        // The isAuto column is a list of option codes that sets two flags at once.
        var isAuto = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["isAuto"]);
        // The sense is inverted: auto fight is allowed unless the list contains 1. For a list
        // holding 1 and 2, IsAutoFight is false and IsShowTipsLine is true.
        IsAutoFight = !isAuto.Contains(1);
        // The tip line is shown only when code 2 is present; codes other than 1 and 2 change
        // neither flag.
        IsShowTipsLine = isAuto.Contains(2);
    }
}
