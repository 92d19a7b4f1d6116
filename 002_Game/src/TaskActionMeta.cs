using LitJson;

/// <summary>
/// 任务动作配置
/// </summary>
public class TaskActionMeta : IMeta
{
    /// <summary> 行为节点(下标从0开始) </summary>
    public int ActionIdx { get; set; }

    /// <summary> 行为步骤(非只读表，可为该行为自定义步骤) </summary>
    public int ActionStep { get; set; }

    /// <summary> 行为限制次数 </summary>
    public int Quantity { get; set; }

    /// <summary> 行为类型 </summary>
    public int ActionType { get; set; }

    /// <summary> 类型参数 </summary>
    public string ActionTypeParam { get; set; }

    /// <summary> 对话NPC </summary>
    public int DialogueAttribution { get; set; }

    /// <summary> 对话文字 </summary>
    public string Content { get; set; }

    /// <summary> 任务ID </summary>
    public int TaskId { get; set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        // Setters are public, so these values can be changed after load. TaskId ties the row to
        // its task, and ActionIdx is the index that TaskMeta.ActionBeforeFinish refers to.
        ActionIdx = (int)jsonData["ActionIdx"];
        ActionStep = (int)jsonData["ActionStep"];
        Quantity = (int)jsonData["Quantity"];
        ActionType = (int)jsonData["ActionType"];
        ActionTypeParam = (string)jsonData["ActionTypeParam"];
        DialogueAttribution = (int)jsonData["DialogueAttribution"];
        Content = (string)jsonData["Content"];
        TaskId = (int)jsonData["TaskId"];
    }
}
