/*
 * Reads one row of a luster's star upgrade table: the attribute text and the gains for that star,
 * plus the required wing level. The item cost is turned into an ItemInfo list through ToolManager,
 * with ';' between items and ':' between each item's fields.
 */
using LitJson;
using System.Collections.Generic;

public class WingLusterStarMeta : IMeta
{
    public int WingLusterIdx { get; private set; }
    public int Star { get; private set; }
    public string AttrList { get; private set; }

    public List<ItemInfo> CostItem { get; private set; }

    public int GetBookExp { get; private set; }
    public int NeedWingLv { get; private set; }
    public int GetSkillPoint { get; private set; }

    public void Init(JsonData jsonData)
    {
        WingLusterIdx = (int)jsonData["WingLusterIdx"];
        Star = (int)jsonData["Star"];
        // Kept as the raw table string; this class does not parse it.
        AttrList = (string)jsonData["AttrList"];
        string CostItems = (string)jsonData["CostItem"];
        CostItem = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(CostItems, ";", ":", true);
        GetBookExp = (int)jsonData["GetBookExp"];
        NeedWingLv = (int)jsonData["NeedWingLv"];
        GetSkillPoint = (int)jsonData["GetSkillPoint"];
    }
}
