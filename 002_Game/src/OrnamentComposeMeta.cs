/*
 * Holds one ornament compose row: source item, star level, target item, and a cost item parsed
 * with ":" by ToolManager.
 */
using UnityEngine;
using LitJson;

public class OrnamentComposeMeta : IMeta
{
    public int ItemIdx { get; private set; }
    public int AscendingStar { get; private set; }
    public ItemInfo CostItem { get; private set; }
    public int ComposeItemIdx { get; private set; }


    public void Init(JsonData jsonData)
    {
        ItemIdx = (int)jsonData["ItemIdx"];
        AscendingStar= (int)jsonData["AscendingStar"];
        // CostItem is one item, not a list, split on ":" by ToolManager.
        CostItem = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["CostItem"], ":");
        ComposeItemIdx = (int)jsonData["ComposeItemIdx"];
    }
}
