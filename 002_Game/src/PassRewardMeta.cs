using System.Collections.Generic;



/// <summary>
/// 通行证 - 奖励配表 PassReward.json
/// </summary>
public class PassRewardMeta : IMeta
{
    /// <summary>
    /// 序号
    /// </summary>
    public int ID { get; private set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level { get; private set; }
    /// <summary>
    /// 普通奖励
    /// </summary>
    public List<ItemInfo> OrdinaryRewards { get; private set; }
    /// <summary>
    /// 高级奖励
    /// </summary>
    public List<ItemInfo> AdvancedRewards { get; private set; }
    /// <summary>
    /// 经验值
    /// </summary>
    public int Exp { get; private set; }

    /// <summary>
    /// 分阶段显示通行证
    /// </summary>
    public bool PhasedDisplay { get; private set; }

    /// <summary>
    /// 活动ID 关联活动基础表PracticeDaily.Idx字段
    /// </summary>
    public int ActivityId { get; private set; }

    /// <summary>
    /// Every key is required. LitJSON's indexer throws on a missing key, and its int cast throws
    /// unless the value is a JSON integer.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Level = (int)jsonData["Level"];
        // Both reward lists use '|' between entries and ':' inside one entry, and both pass true
        // as the last flag.
        OrdinaryRewards = ToolManager.Instance.ConvertStringToItemInfoList((string)jsonData["OrdinaryRewards"],"|",":",true);
        AdvancedRewards = ToolManager.Instance.ConvertStringToItemInfoList((string)jsonData["AdvancedRewards"],"|",":",true);
        Exp = (int)jsonData["Exp"];
        // Only exactly 1 turns the flag on; 0, 2 or -1 all read as false.
        PhasedDisplay = (int)jsonData["PhasedDisplay"] == 1;
        ActivityId = (int)jsonData["ActivityId"];
    }
}
