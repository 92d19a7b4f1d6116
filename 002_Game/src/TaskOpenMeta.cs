using LitJson;

/*功能开放*/

/// <summary>
/// 任务配置
/// </summary>
public class TaskOpenMeta : IMeta
{

    /// <summary> 任务ID </summary>
    public string Taskid { get; private set; }

    /// <summary> 自动触发 </summary>
    public int AutoTrigger { get; private set; }

    /// <summary> 需求等级 </summary>
    public int NeedLvl { get; private set; }

    /// <summary> 前置任务 </summary>
    public string PreTask { get; private set; }

    /// <summary> 触发条件 </summary>
    public string Condition { get; private set; }

    /// <summary> 触发时重置条件 </summary>
    public int Refresh { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        // Taskid is read as a string here, unlike the int Taskid in TaskMeta, so matching these
        // rows to task rows needs a conversion.
        Taskid = (string)jsonData["Taskid"];
        AutoTrigger = (int)jsonData["AutoTrigger"];
        NeedLvl = (int)jsonData["NeedLvl"];
        PreTask = (string)jsonData["PreTask"];
        Condition = (string)jsonData["Condition"];
        Refresh = (int)jsonData["Refresh"];
    }
}
