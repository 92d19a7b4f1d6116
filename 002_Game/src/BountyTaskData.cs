/// <summary>
/// 赏金猎人副本外任务
/// </summary>
public class BountyTaskData
{
    /// <summary>
    /// 任务状态(可接受/进行中/已完成)
    /// </summary>
    private int taskStatus = 0;
    /// <summary>
    /// Null until assigned, so callers must check before use.
    /// </summary>
    private TaskData taskData = null;

    /// <summary>
    /// 任务状态
    /// </summary>
    public int TaskStatus { get => taskStatus; set => taskStatus = value; }
    public TaskData TaskData { get => taskData; set => taskData = value; }

}
