public enum DailyType
{
    Weekly    = 1,       //循环玩法
    Stage     = 2,       //关卡推进玩法
    PrivateBoss = 3,     //个人Boss玩法
    Other       = 4,     //其它玩法
    /// <summary>
    /// Other and Operation share 4, so they compare equal and a switch cannot list both. A row with
    /// 4 may print as either name.
    /// </summary>
    Operation   = 4,     //运营活动玩法
    Limit       = 5,     //限制
    OpenService = 6,     //开服活动
    PetWar      = 7,     //侠客挑战Boss玩法
}

/// <summary>
/// Values are function IDs from table data; casting keeps numbers that are not listed here.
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
    /// The enums are cast without range checks, so unlisted TypeID or FunctionId values load as raw
    /// numbers.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        Idx = (int)jsonData["Idx"];
        TypeID = (DailyType)(int)jsonData["TypeID"];
        FunctionId = (EnumFunctionId)(int)jsonData["FunctionId"];
        EventName = (string)jsonData["EventName"];
        Display = (string)jsonData["Display"];
        EventType = (int)jsonData["EventType"];
        Explain = (string)jsonData["Explain"];
        Times = (int)jsonData["Times"];
        // Award, LinkID and AwardSchedule stay raw strings; their '|' formats are not split at
        // load.
        Award = (string)jsonData["Award"];
        LinkID = (string)jsonData["LinkID"];
        AwardSchedule = (string)jsonData["AwardSchedule"];
        SeasonStageId = (int)jsonData["SeasonStageId"];
    }
}
