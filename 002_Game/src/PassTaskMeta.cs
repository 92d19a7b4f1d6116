/// <summary>
/// 通行证 - 任务表 PassTask.json
/// </summary>
public class PassTaskMeta : IMeta
{
    /// <summary>
    /// 序列号
    /// </summary>
    public int ID { get; private set; }
    /// <summary>
    /// 任务类型（1.历程任务 2.每日任务 3.每周任务）
    /// </summary>

    public int TaskType { get; private set; }
    /// <summary>
    /// 任务ID（对应UnlockTask表ID）
    /// </summary>
    public int TaskID { get; private set; }
    /// <summary>
    /// 任务描述（用于TIPS）
    /// </summary>
    public string TaskDescription { get; private set; }
    /// <summary>
    /// 当 ID到达次数时 获得对应经验（经验值）
    /// </summary>
    public int Num { get; private set; }
    /// <summary>
    /// 需要的经验值
    /// </summary>
    public int Experience { get; private set; }

    /// <summary>
    /// 活动ID 关联活动基础表PracticeDaily.Idx
    /// </summary>
    public int ActivityId { get; private set; }

    /// <summary>
    /// 跳转UI
    /// </summary>
    public string UIName { get; private set; }
    
    /// <summary>
    /// 客户端描述
    /// </summary>
    public string Notice { get; private set; }








    /// <summary>
    /// One row per task. String fields need JSON strings and number fields need JSON integers; a
    /// quoted number in an int column makes the cast throw.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        // Kept as a plain int rather than an enum, so unknown task types still load.
        TaskType = (int)jsonData["TaskType"];
        TaskID = (int)jsonData["TaskID"];
        TaskDescription = (string)jsonData["TaskDescription"];
        Num = (int)jsonData["Num"];
        Experience = (int)jsonData["Experience"];
        ActivityId = (int)jsonData["ActivityId"];
        // UIName and Notice are stored as read; nothing at load checks that the UI name exists.
        UIName = (string)jsonData["UIName"];
        Notice = (string)jsonData["Notice"];
    }
}
