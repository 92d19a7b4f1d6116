/*
 * Holds one formation position row. Init reads the position's level requirements, parses the cost
 * text into an item list, and precomputes the percent as a fraction.
 */
using LitJson;
using System.Collections.Generic;

public class FormationOpenMeta : IMeta
{
    public int Pos { get; private set; }
    public int PosLv { get; private set; }
    public List<ItemInfo> PosCostItems { get; private set; } = null;
    public int NeedLv { get; private set; }
    public int UpgradeNeedLv { get; private set; }
    public int AssistNeedLv { get; private set; }
    public int PostPercent { get; private set; }
    public float PostPercentPer { get; private set; }
    public void Init(JsonData jsonData)
    {
        Pos = (int)jsonData["Pos"];
        PosLv = (int)jsonData["PosLv"];
        // Cost text is split through ToolManager with ';' between items and ':' inside each item.
        PosCostItems =  Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["PosCostItems"], ";", ":", false);
        NeedLv = (int)jsonData["NeedLv"];
        UpgradeNeedLv = (int)jsonData["UpgradeNeedLv"];
        AssistNeedLv = (int)jsonData["AssistNeedLv"];
        PostPercent = (int)jsonData["PostPercent"];
        // Whole-number percent turned into a fraction once at load, e.g. 25 becomes 0.25f.
        PostPercentPer = PostPercent * 0.01f;
    }
}
