/*
 * Loads one wing equipment upgrade: the source ItemIdx, the resulting NewItemIdx, the material
 * cost parsed into an ItemInfo list, the skill points granted and the wing level required.
 */
using System.Collections.Generic;

/// <summary>
/// 翅膀装备元数据
/// </summary>
[MetaClass("wingequipupgrade.json", DBName.WingEquipUpgradeDB, "ItemIdx")]
public class WingEquipUpgradeMeta : IMeta
{
    /// <summary>装备道具id</summary>
    public int ItemIdx { get; private set; }
    /// <summary>合成后道具id</summary>
    public int NewItemIdx { get; private set; }
    /// <summary>材料消耗</summary>
    public List<ItemInfo> Consume { get; private set; }
    /// <summary>获得潜能点</summary>
    public int GetSkillPoint { get; private set; }
    /// <summary>翅膀升级要求</summary>
    public int NeedWingLevel { get; private set; }

    /// <summary>
    /// Csv文件初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        ItemIdx = (int)jsonData["ItemIdx"];
        NewItemIdx =(int)jsonData["NewItemIdx"];
        var consume = (string)jsonData["Consume"];
        // Consume goes through ConvertStringToItemInfoList, the same converter used for the
        // treasure box level costs, so both tables share one item-list format.
        Consume = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(consume);
        GetSkillPoint = (int)jsonData["GetSkillPoint"];
        NeedWingLevel = (int)jsonData["NeedWingLevel"];
    }
}
