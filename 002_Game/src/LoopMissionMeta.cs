/*
 * Holds one loop-mission row: the round, the target names and descriptions, and the level band as
 * raw text. It also holds integer codes for kind, submission and transport. Init copies all of
 * these unchanged from JSON, with no parsing or defaults.
 */
using LitJson;

public class LoopMissionMeta : IMeta
{
    //轮次
    public int TaskRound { get; private set; }
    //悬赏名称
    public string TaskPreName { get; private set; }
    //等级段
    public string Level { get; private set; }
    //追捕目标
    public string Target { get; private set; }
    //追捕目标描述
    public string TaskDescription { get; private set; }
    //任务描述
    public string Description { get; private set; }
    //友好度
    public int RewardFriendly { get; private set; }
    //任务类型
    public int Kind { get; private set; }
    //提交方式
    public int Submit { get; private set; }
    //传送方式
    public int Transmit { get; private set; }
    /// <summary>
    /// Every key must be present with the expected JSON type; no field here is optional.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        TaskRound=(int)jsonData["TaskRound"];
        TaskPreName=(string)jsonData["TaskPreName"];
        Level=(string)jsonData["Level"];
        Target=(string)jsonData["Target"];
        TaskDescription=(string)jsonData["TaskDescription"];
        Description=(string)jsonData["Description"];
        RewardFriendly=(int)jsonData["RewardFriendly"];
        Kind=(int)jsonData["Kind"];
        Submit=(int)jsonData["Submit"];
        Transmit=(int)jsonData["Transmit"];
    }
}
