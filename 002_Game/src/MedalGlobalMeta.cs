/*
 * Holds global medal settings: the buff combination, duration, free reset count and base number,
 * plus the reset cost item, which ToolManager parses from a ':'-separated string.
 */
using LitJson;

// 属性
public class MedalGlobalMeta : IMeta
{
    // 属性组合id
    public int BuffCombinationId { get; private set; }
    /// 持续时间(秒)
    public int LastTime { get; private set; }
    /// 免费次数
    public int ResetFreeNum { get; private set; }
    // 消耗道具
    public ItemInfo ResetCostItem { get; private set; }
    /// 基数
    public int BaseNum { get; private set; }

    public void Init(JsonData jsonData)
    {
        this.BuffCombinationId = (int)jsonData["BuffCombinationId"];
        this.LastTime = (int)jsonData["LastTime"];
        this.ResetFreeNum = (int)jsonData["ResetFreeNum"];

        string reward = (string)jsonData["ResetCostItem"];
        // Only the reset cost is parsed here; the other fields are copied as stored.
        this.ResetCostItem = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(reward, ":", true);
        this.BaseNum = (int)jsonData["BaseNum"];
    }
}
