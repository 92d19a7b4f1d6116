/*
 * Describes one compose recipe row and the item types it uses: costs as RuneItemInfo entries,
 * possible outcomes as ComposeProbabilitiesItem entries, and an optional extra item. Init reads
 * the scalar columns, then parses the cost and result strings with two helpers. Each helper looks
 * every item up in ItemDB; for rune items it reads an optional level and drops any entry whose
 * level has no RuneModel upgrade config. The helpers put ComposeID in their error logs, so Init
 * sets ComposeID before it calls them. ItemDB and RuneModel must already be loaded when Init runs.
 */
using HotUpdate;
using LitJson;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// An ItemInfo that also carries a rune level, which defaults to 1 when none is given.
/// </summary>
public class RuneItemInfo : ItemInfo
{
    /// <summary>
    /// 符文等级
    /// </summary>
    public int runeLevel = 1;

    public RuneItemInfo(int itemId, int itemCount, bool itemBind = true, bool checkSafetyCap = true, int runeLevel = 1) : base(itemId, itemCount, itemBind, checkSafetyCap)
    {
        this.runeLevel = runeLevel;
    }

}

/// <summary>
/// Pairs a probability entry with a rune level. Both constructor arguments are optional, so a bare
/// instance has a null entry and level 1.
/// </summary>
public class ComposeProbabilitiesItem
{
    public ProbabilitiesItem probabilitiesItem;
    /// <summary>
    /// 符文等级
    /// </summary>
    public int runeLevel = 1;

    public ComposeProbabilitiesItem(ProbabilitiesItem probabilitiesItem = null, int runeLevel = 1)
    {
        this.probabilitiesItem = probabilitiesItem;
        this.runeLevel = runeLevel;
    }
}



public class ComposeMeta : IMeta
{
	public int ComposeID { get; set; }
	public string ComposeName { get; set; }
	public int Level { get; set; }
    /// <summary>
    /// 最大等级
    /// </summary>
    public int MaxLevel { get; set; }

    public int ComposeMenuID { get; set; }
	public int Order { get; set; }
	public List<RuneItemInfo> CostItemList { get; set; }
    public List<ComposeProbabilitiesItem> ResultItem { get; set; }
    /// <summary>
    /// 额外奖励 目前策划说的是 只会配一个 
    /// </summary>
    public ItemInfo ExtraItem { get; set; }
	public int SpProb { get; set; }
	public int CostTili { get; set; }
	public int MaxDailyMake { get; set; }
	public int HasInit { get; set; }

    public void Init(JsonData jsonData)
    {
        ComposeID = (int)(jsonData["ComposeID"]);
        ComposeName = (string)(jsonData["ComposeName"]);
        Level = (int)(jsonData["Level"]);
        ComposeMenuID = (int)(jsonData["ComposeMenuID"]);
        Order = (int)(jsonData["Order"]);
        // Cost text uses ';' between items and ',' inside an item. For example, "1001,2;2001,1,3"
        // gives item 1001 with count 2, and item 2001 with count 1 at rune level 3 when 2001 is a
        // rune.
        CostItemList = ConvertStringToItemInfoList(
            (string)(jsonData["CostItem"]), ";", ",", false);
        // Result text uses ',' between entries and ':' inside an entry, the reverse of the cost
        // format. The first three numbers build the ProbabilitiesItem, and a fourth number sets
        // the rune level for rune items.
        ResultItem = ConvertStringToProbabiliList(
            (string)(jsonData["Result"]), ",", ":");
        // SpResult may list several items, but only the first parsed item is kept. If none parse,
        // ExtraItem stays null.
        List<ItemInfo> specialResultItemInfoList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(
            (string)(jsonData["SpResult"]), ";", ",", true);
        if (specialResultItemInfoList.Count > 0)
        {
            ExtraItem = specialResultItemInfoList[0];
        }
        SpProb = (int)(jsonData["SpProb"]);
        CostTili = (int)(jsonData["CostTili"]);
        MaxDailyMake = (int)(jsonData["MaxDailyMake"]);
        HasInit = (int)(jsonData["Init"]);

        MaxLevel = (int)(jsonData["MaxLevel"]);
    }

    /// <summary>
    /// Entries with fewer than two numbers are skipped without a log. For a rune entry with a third
    /// number, that number becomes the level; the entry is logged and skipped when RuneModel has no
    /// upgrade config for that item and level. A rune entry with only two numbers keeps level 1 and
    /// is not checked. Null or empty input returns an empty list.
    /// </summary>
    private List<RuneItemInfo> ConvertStringToItemInfoList(string info, string delimiter = ";", string delimiter2 = ":", bool checkSafetyCap = true)
    {
        ItemDao itemDao = Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao;
        List<RuneItemInfo> itemList = new List<RuneItemInfo>();
        if (string.IsNullOrEmpty(info))
        {
            return itemList;
        }
        string[] infoArray = info.Split(delimiter);
        for (int i = 0; i < infoArray.Length; i++)
        {
            List<int> itemStr = Singleton<ToolManager>.Instance.ConvertStringToListInt(infoArray[i], delimiter2);
            if (itemStr.Count >= 2)
            {

                ItemInfo item = new ItemInfo(itemStr[0], itemStr[1], true, checkSafetyCap);
                ItemMeta itemMeta = itemDao.Query(item.itemId) as ItemMeta;

                RuneItemInfo verifyItem = new RuneItemInfo(itemStr[0], itemStr[1], true, checkSafetyCap);
                // Only rune items read a level. For any other item kind, a third number is
                // ignored.
                if (itemMeta.Kind == EnumItemKind.RUNE)
                {
                    if (itemStr.Count >= 3)
                    {
                        verifyItem.runeLevel = itemStr[2];
                        if (Singleton<RuneModel>.Instance.GetRuneUpLvMeta(item.itemId, verifyItem.runeLevel) == null)
                        {
                            Logger.LogError($"Compose 配置错误  ComposeID == {ComposeID} ===> 配置了 不存在 符文配置 itemId == {item.itemId} runeLevel == {verifyItem.runeLevel}");
                            continue;
                        }
                    }
                }


                itemList.Add(verifyItem);

            }
        }
        return itemList;
    }

    /// <summary>
    /// 概率配置可能有等级
    /// </summary>
    /// <param name="info"></param>
    /// <param name="delimiter"></param>
    /// <param name="delimiter2"></param>
    public List<ComposeProbabilitiesItem> ConvertStringToProbabiliList(string info, string delimiter = ";", string delimiter2 = ":")
    {
        ItemDao itemDao = Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao;
        List<ComposeProbabilitiesItem> composeProItemList = new List<ComposeProbabilitiesItem>();
        if (string.IsNullOrEmpty(info))
        {
            return composeProItemList;
        }
        string[] infoArray = info.Split(delimiter);
        for (int i = 0; i < infoArray.Length; i++)
        {
            List<int> paramStr = Singleton<ToolManager>.Instance.ConvertStringToListInt(infoArray[i], delimiter2);
            if (paramStr.Count >= 3)
            {
                ProbabilitiesItem probabilitiesItem = new ProbabilitiesItem(paramStr[0], paramStr[1], paramStr[2]);
                ItemMeta itemMeta = itemDao.Query(probabilitiesItem.itemId) as ItemMeta;

                ComposeProbabilitiesItem composeProItem = new ComposeProbabilitiesItem(probabilitiesItem);


                if (itemMeta.Kind == EnumItemKind.RUNE)
                {
                    if (paramStr.Count >= 4)
                    {
                        composeProItem.runeLevel = paramStr[3];
                        if (Singleton<RuneModel>.Instance.GetRuneUpLvMeta(probabilitiesItem.itemId, composeProItem.runeLevel) == null)
                        {
                            Logger.LogError($"Compose 配置错误  ComposeID == {ComposeID} ===> 配置了 不存在 符文配置 itemId == {probabilitiesItem.itemId} runeLevel == {composeProItem.runeLevel}");
                            continue;
                        }
                    }
                }
                composeProItemList.Add(composeProItem);
            }
        }
        return composeProItemList;
    }
}
