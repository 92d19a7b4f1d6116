/*
 * Holds one pet stage-and-level row: its experience cap, attribute maps for the pet itself and for
 * its formation share, element bonuses, and the items returned. All of these are built by
 * ToolManager helpers from delimited strings.
 */
using System.Collections.Generic;

public class PetBaselevelMeta : IMeta
{
    /// <summary>
    /// 阶
    /// </summary>
    public int Stage { get; private set; }
    /// <summary>
    /// 级
    /// </summary>
    public int level { get; private set; }
    /// <summary>
    /// 级容量
    /// </summary>
    public int ExpMax { get; private set; }
    /// <summary>
    /// 属性
    /// </summary>
    public Dictionary<int, int> AttrList { get; private set; }
    /// <summary>
    /// 出战时分配给侠客属性
    /// </summary>
    public Dictionary<int, int> FormationAttrList { get; private set; }
    /// <summary>
    /// 属性加强 key元素类型 值system key 添加值
    /// </summary>
    public Dictionary<int, List<int>> ElementProperty { get; private set; }
    /// <summary>
    /// 材料
    /// </summary>
    public List<ItemInfo> ReturnItem { get; private set; }


    public void Init(LitJson.JsonData jsonData)
    {
        Stage     = (int) jsonData["Stage"];
        level     = (int) jsonData["level"];
        ExpMax    = (int) jsonData["ExpMax"];
        // Both attribute maps pass ',' as the pair separator and ':' as the key/value separator.
        AttrList  = ToolManager.Instance.ConverStringToDicInt((string)jsonData["AttrList"],",",":");
        FormationAttrList = ToolManager.Instance.ConverStringToDicInt((string)jsonData["FormationAttrList"],",",":");
        // ElementProperty goes through the list variant of the helper, so each key maps to a list
        // of ints instead of a single value.
        ElementProperty = ToolManager.Instance.ConverStringToDicListInt((string)jsonData["ElementProperty"], ",", ":");
        // Return items here are split on ',', unlike the '|' that the reward lists in other tables
        // use.
        ReturnItem = ToolManager.Instance.ConvertStringToItemInfoList((string)jsonData["ReturnItem"],",",":",true);
    }
}
