using LitJson;

/// <summary>
/// Row of the stage task table. Apart from the cost item, every text column is kept as read.
/// </summary>
public class StageTaskMeta : IMeta
{
    /// <summary> 任务编号 </summary>
    public int ID { get; private set; }

    /// <summary> 任务类型 </summary>
    public int Type { get; private set; }

    /// <summary> 目标要求 </summary>
    public string Target { get; private set; }

    /// <summary> 目标参数 </summary>
    public string Value { get; private set; }

    /// <summary> 完成对于声望 </summary>
    public string Reputation { get; private set; }

    /// <summary> 奖励 </summary>
    public string Reward { get; private set; }

    /// <summary> 玩法描述 </summary>
    public string Text { get; private set; }

    /// <summary> 滚动信息提示 </summary>
    public string Notice { get; private set; }

    /// <summary> 点击磨砺跳转的界面 </summary>
    public string UIName { get; private set; }

    /// <summary> 快速完成任务消耗折扣(如果90代表是9折) </summary>
    public int Discount { get; private set; }

    /// <summary> 快速完成任务消耗需要特殊成长 </summary>
    public int QuickFulfilTaskNeedLv { get; private set; }

    /// <summary> 快速完成任务消耗 </summary>
    public ItemInfo QuickFulfilTaskCostItem { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Type = (int)jsonData["Type"];
        Target = (string)jsonData["Target"];
        Value = (string)jsonData["Value"];
        Reputation = (string)jsonData["Reputation"];
        Reward = (string)jsonData["Reward"];
        Text = (string)jsonData["Text"];
        Notice = (string)jsonData["Notice"];
        UIName = (string)jsonData["UIName"];
        Discount = (int)jsonData["Discount"];
        QuickFulfilTaskNeedLv = (int)jsonData["QuickFulfilTaskNeedLv"];
        string costValue = (string)jsonData["QuickFulfilTaskCostItem"];
        // A blank cost column leaves QuickFulfilTaskCostItem null, so readers must check for null
        // before using it. A filled one is a single item split by ':'.
        if (!string.IsNullOrEmpty(costValue))
        {
            QuickFulfilTaskCostItem = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(costValue, ":", true);
        }
        else
        {
            QuickFulfilTaskCostItem = null;
        }
    }
}
