using System.Collections.Generic;
using LitJson;

/// <summary>
/// 活动表（招财神、特惠组合礼包）
/// </summary>
public class SpecialEventsGameBoxMeta : IMeta
{
    /// <summary> 礼包ID </summary>
    public int GiftID { get; private set; }

    /// <summary> 礼包名 </summary>
    public string GiftName { get; private set; }

    /// <summary> 礼包类型 </summary>
    public int GiftType { get; private set; }

    /// <summary> 礼包内容 </summary>
    public List<ItemInfo> Gift { get; private set; }

    /// <summary> 增加Buff的ID </summary>
    public int BuffID { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        GiftID = (int)jsonData["GiftID"];
        GiftName = (string)jsonData["GiftName"];
        GiftType = (int)jsonData["GiftType"];
        // Gift holds several items separated by ',' with ':' inside each item. This differs from
        // the '|' item separator the stage daily gift uses.
        Gift = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["Gift"], ",", ":", true);
        BuffID = (int)jsonData["BuffID"];
    }
}
