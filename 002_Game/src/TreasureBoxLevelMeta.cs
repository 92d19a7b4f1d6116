/*
 * Loads one treasure box level. ItemNumLimit and UpgradeCost become ItemInfo lists through
 * ToolManager, and Level and LevelLimit are copied directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝箱等级元数据
/// </summary>
[MetaClass("treasureboxlevel.json", DBName.TreasureBoxLevelDB, "Level")]
public class TreasureBoxLevelMeta : IMeta
{
    /// <summary>宝箱等级</summary>
    public int Level { get; private set; }
    /// <summary>道具存储上限</summary>
    public List<ItemInfo> ItemNumLimit { get; private set; }
    /// <summary>军营宝箱道具升级消耗，如果有道具没有数量，则说明不能升级</summary>
    public List<ItemInfo> UpgradeCost { get; private set; }
    /// <summary>军营宝箱道具升级等级限制</summary>
    public int LevelLimit { get; private set; }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        Level = (int)jsonData["Level"];
        ItemNumLimit = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["ItemNumLimit"]);
        // UpgradeCost goes through the same converter as ItemNumLimit, so both columns share one
        // item-list format.
        UpgradeCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["UpgradeCost"]);
        // LevelLimit is copied without any check against Level.
        LevelLimit = (int)jsonData["LevelLimit"];
    }
}
