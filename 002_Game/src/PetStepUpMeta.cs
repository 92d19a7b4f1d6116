/*
 * Reads one pet step-up row: the level needed, the stage it concerns, how many pets are consumed
 * and which ones, the skills unlocked, the material cost, a flag and the items returned.
 * ToolManager splits each list column with its own separator.
 */
using System.Collections.Generic;

public class PetStepUpMeta : IMeta
{
    /// <summary>
    /// id
    /// </summary>
    public int Id
    {
        get;
        private set;
    }
    /// <summary>
    /// 创建等级
    /// </summary>
    public int NeedLevel
    {
        get;
        private set;
    }



    /// <summary>
    /// 侠客阶数
    /// </summary>
    public int Stage
    {
        get;
        private set;
    }
    /// <summary>
    /// 总的消耗数量 需求侠客数量
    /// </summary>
    public int ConsumeNum
    {
        get;
        private set;
    }
    /// <summary>
    /// 消耗侠客数量
    /// </summary>
    public List<int> Consume
    {
        get;
        private set;
    }
    /// <summary>
    /// 进阶后解锁的技能
    /// </summary>
    public List<int> StepSkill
    {
        get;
        private set;
    }
    /// <summary>
    /// 阶级变化消耗材料
    /// </summary>
    public List<int> StepCost
    {
        get;
        private set;
    }
    /// <summary>
    /// 是否在第7届比赛中进阶需求侠客结算入口
    /// </summary>
    public bool InSurgeOf
    {
        get;
        private set;
    }

    /// <summary>
    /// 退还
    /// </summary>
    public List<ItemInfo> ReturnItem
    {
        get;
        private set;
    }
    public int ConsumeId { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        NeedLevel = (int)jsonData["NeedLevel"];
        Stage = (int)jsonData["Stage"];
        ConsumeNum = (int)jsonData["ConsumeNum"];
        // Consume is split on ':', while StepSkill and StepCost are split on ','; the table text
        // has to use the matching separator for each column.
        Consume = ToolManager.Instance.ConvertStringToListInt((string)jsonData["Consume"], ":");
        var skillListStr = (string)jsonData["StepSkill"];
        StepSkill = ToolManager.Instance.ConvertStringToListInt(skillListStr, ",");
        StepCost = ToolManager.Instance.ConvertStringToListInt((string)jsonData["StepCost"], ",");
        // Only the value 1 turns the flag on.
        InSurgeOf = (int)jsonData["InSurgeOf"] == 1;
        // Returned items are comma-separated id:count pairs; the final argument is false here,
        // whereas the base-level table passes true.
        ReturnItem = ToolManager.Instance.ConvertStringToItemInfoList((string)jsonData["ReturnItem"],",",":",false);
        ConsumeId = (int)jsonData["ConsumeId"];
    }
}
