/*
 * Holds one reward-retrieval row. Init parses the Reward string into level-tagged item lists, then
 * sorts them so the highest level comes first. CostPoints arrives as a string and is parsed to an
 * int.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class RewardRetrievalMeta : IMeta
{
    public int GroupId { get; private set; }
    public int RewardId { get; private set; }
    public int SortId { get; private set; }
    public List<RewardRetrievalRewardItem> Reward { get; private set; }
    public int DuplicateId { get; private set; }
    public string Name { get; private set; }
    public int CostPoints { get; private set; }
    public int Shieldinglevel { get; private set; }

    public void Init(JsonData jsonData)
    {
        GroupId = (int)jsonData["GroupId"];
        RewardId = (int)jsonData["RewardId"];
        SortId = (int)jsonData["SortId"];
        Reward = new List<RewardRetrievalRewardItem>();
        // Entries are split by ";" and each entry is "level|items". For example, "1|x;5|y" yields
        // two entries.
        var datas = ((string)jsonData["Reward"]).Split(';');
        for (int i = 0; i < datas.Length; i++)
        {
            var data = new RewardRetrievalRewardItem();
            // Each entry needs a "|" separator, because index 1 is read without checking. An empty
            // Reward string gives one empty entry, and int.Parse throws on it.
            var childDatas = datas[i].Split("|");
            data.lv = int.Parse(childDatas[0]);
            data.itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(childDatas[1], ",", ":", true);
            Reward.Add(data);  
        }
        // The negated comparison sorts by level in descending order, so "1|x;5|y" ends up as level
        // 5 followed by level 1.
        Reward.Sort((a, b) => -a.lv.CompareTo(b.lv));
        DuplicateId = (int)jsonData["DuplicateId"];
        Name = (string)jsonData["Name"];
        // This field is stored as text in the JSON, unlike the other integer fields, so it goes
        // through int.Parse and throws on non-numeric text.
        CostPoints = int.Parse((string)jsonData["CostPoints"]);
        Shieldinglevel = (int)jsonData["Shieldinglevel"];
    }
}

/// <summary>
/// Pairs one level threshold with the item list parsed for it. Instances are only created by
/// RewardRetrievalMeta.Init.
/// </summary>
public class RewardRetrievalRewardItem
{
    public int lv;
    public List<ItemInfo> itemInfos;
}
