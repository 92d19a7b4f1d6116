using LitJson;

/// <summary>
/// 任务配置
/// </summary>
public class TaskMeta : IMeta
{
    /// <summary> 类型 </summary>
    public int Type { get; set; }

    /// <summary> 任务ID </summary>
    public int Taskid { get; set; }

    /// <summary> 表内名字 </summary>
    public string TaskName { get; set; }

    /// <summary> 任务队伍 </summary>
    public int ParalleTasks { get; set; }

    /// <summary> 任务步骤 </summary>
    public int TaskStep { get; set; }

    /// <summary> 任务数量(任务目标值) </summary>
    public int Quantity { get; set; }

    /// <summary> NPC编码 </summary>
    public string NpcCode { get; set; }

    /// <summary> 赠送BUFF </summary>
    public string Givebuff { get; set; }

    /// <summary> 描述任务 </summary>
    public string Description { get; set; }

    /// <summary> 引导界面显示描述 </summary>
    public string TaskDescription { get; set; }

    /// <summary> 任务大类型 </summary>
    public string TaskType { get; set; }

    /// <summary> 完成目标 </summary>
    public string AimList { get; set; }

    /// <summary> 放弃任务后触发其他任务(任务ID) </summary>
    public string AbandonRefTaskId { get; set; }

    /// <summary> 完成前执行行为（填任务行为配置表ActionIdx） </summary>
    public string ActionBeforeFinish { get; set; }

    /// <summary> 是否是一键任务的步骤(多步骤时在这步骤完成后开始下一步骤) </summary>
    public int Step { get; set; }

    /// <summary> 交接NPC所在地图ID </summary>
    public string NpcMap { get; set; }

    /// <summary> 交接NPC所在X坐标 </summary>
    public float NpcX { get; set; }

    /// <summary> 交接NPC所在Y坐标 </summary>
    public float NpcY { get; set; }

    /// <summary> 交接NPC所在H坐标 </summary>
    public float NpcH { get; set; }

    /// <summary> 任务目标NPC </summary>
    public string AimNpc { get; set; }

    /// <summary> 任务目标地图ID </summary>
    public string AimMap { get; set; }

    /// <summary> 任务目标所在X坐标 </summary>
    public float AimX { get; set; }

    /// <summary> 任务目标所在Y坐标 </summary>
    public float AimY { get; set; }

    /// <summary> 任务目标所在H坐标 </summary>
    public float AimH { get; set; }

    /// <summary> 任务目标参数 </summary>
    public string Parameter { get; set; }

    /// <summary> 客户端参数 </summary>
    public string ClientParam { get; set; }

    /// <summary> 奖励类型 </summary>
    public int RewardType { get; set; }

    /// <summary> 任务奖励id </summary>
    public int SpecialTag { get; set; }

    /// <summary> 奖励物品 </summary>
    public string Reward { get; set; }

    /// <summary> 显示奖励物品 </summary>
    public string ShowReward { get; set; }

    /// <summary> 常规任务奖励 </summary>
    public string CommonReward { get; set; }

    /// <summary> 不可重复任务 </summary>
    public int Only { get; set; }

    /// <summary> 行为 </summary>
    public int Operation { get; set; }

    /// <summary> 任务类别 </summary>
    public int Kind { get; set; }

    /// <summary> 是否可以直接提交0:直接提交，1:需要对话 </summary>
    public int Submit { get; set; }

    /// <summary> 是否可以传送,任务数据设置为-1,客户端取日常配置表的数据 </summary>
    public int Transmit { get; set; }

    /// <summary> 是否有配置窗口，客户端对应预制体（默认为无0） </summary>
    public int Windows { get; set; }

    /// <summary> 任务目标 </summary>
    public string Target { get; set; }

    /// <summary> 关卡相关信息 </summary>
    public string Stage { get; set; }

    /// <summary> 通过输送管道传送 </summary>
    public int Convey { get; set; }

    /// <summary> 完成后传送到下一目标点(0：是,1：点击submit后传送) </summary>
    public int FinishAction { get; set; }

    /// <summary> 任务是否自动隐藏 </summary>
    public int IFhide { get; set; }

    /// <summary> 任务指标提示 </summary>
    public string Help { get; set; }

    /// <summary> 任务持续时长 </summary>
    public int Duration { get; set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        // Every key is required; a missing column or one of another JSON type throws, and nothing
        // here catches it. Setters are public, so rows can be changed after load.
        Type = (int)jsonData["Type"];
        // The key is spelled "Taskid" and must match the table as written.
        Taskid = (int)jsonData["Taskid"];
        TaskName = (string)jsonData["TaskName"];
        ParalleTasks = (int)jsonData["ParalleTasks"];
        TaskStep = (int)jsonData["TaskStep"];
        Quantity = (int)jsonData["Quantity"];
        NpcCode = (string)jsonData["NpcCode"];
        Givebuff = (string)jsonData["Givebuff"];
        Description = (string)jsonData["Description"];
        TaskDescription = (string)jsonData["TaskDescription"];
        TaskType = (string)jsonData["TaskType"];
        AimList = (string)jsonData["AimList"];
        AbandonRefTaskId = (string)jsonData["AbandonRefTaskId"];
        ActionBeforeFinish = (string)jsonData["ActionBeforeFinish"];
        Step = (int)jsonData["Step"];
        // Map and NPC columns stay strings, even where they hold ids.
        NpcMap = (string)jsonData["NpcMap"];
        // Coordinates are stored as integers scaled by 10000, so 123456 becomes 12.3456. A float
        // keeps about seven significant digits, so very large values lose their last decimals.
        NpcX = (long)jsonData["NpcX"] * 0.0001f;
        NpcY = (long)jsonData["NpcY"] * 0.0001f;
        NpcH = (long)jsonData["NpcH"] * 0.0001f;
        AimNpc = (string)jsonData["AimNpc"];
        AimMap = (string)jsonData["AimMap"];
        // Target coordinates use the same 0.0001 scale as the NPC ones.
        AimX = (long)jsonData["AimX"] * 0.0001f;
        AimY = (long)jsonData["AimY"] * 0.0001f;
        AimH = (long)jsonData["AimH"] * 0.0001f;
        // Parameter, ClientParam, Reward, ShowReward and CommonReward are kept unsplit; callers
        // parse them.
        Parameter = (string)jsonData["Parameter"];
        ClientParam = (string)jsonData["ClientParam"];
        RewardType = (int)jsonData["RewardType"];
        SpecialTag = (int)jsonData["SpecialTag"];
        Reward = (string)jsonData["Reward"];
        ShowReward = (string)jsonData["ShowReward"];
        CommonReward = (string)jsonData["CommonReward"];
        Only = (int)jsonData["Only"];
        Operation = (int)jsonData["Operation"];
        Kind = (int)jsonData["Kind"];
        Submit = (int)jsonData["Submit"];
        Transmit = (int)jsonData["Transmit"];
        Windows = (int)jsonData["Windows"];
        Target = (string)jsonData["Target"];
        Stage = (string)jsonData["Stage"];
        Convey = (int)jsonData["Convey"];
        FinishAction = (int)jsonData["FinishAction"];
        IFhide = (int)jsonData["IFhide"];
        Help = (string)jsonData["Help"];
        Duration = (int)jsonData["Duration"];
    }
}
