/*
 * Holds one championship season group: maps, match room, reward ids, and the support cost and
 * rewards. ToolManager converts the item columns; the rest are cast straight from the row.
 */
using System.Collections.Generic;
using LitJson;

public class ChampionshipMeta : IMeta
{
    // 赛季id
    public int SeasonId { get; private set; }

    // 分组
    public int StageGroupId { get; private set; }

    // 准备公共地图编码
    public string PreparationMapCode { get; private set; }

    // 比赛房间id
    public int DuplicateId { get; private set; }

    // 诸神奖励
    public int RankRewardId { get; private set; }

    // 幸运奖励
    public string LuckyReward { get; private set; }

    // 下注奖励
    public int RoundRewardId { get; private set; }

    // 观战地图编码
    public string WatchMapCode { get; private set; }

    // 花费
    public ItemInfo SupportCostItem { get; private set; }

    // 奖励
    public List<ItemInfo> SupportReward { get; private set; }
    public void Init(JsonData jsonData)
    {
        SeasonId = (int) jsonData["SeasonId"];
        StageGroupId = (int) jsonData["StageGroupId"];
        PreparationMapCode = (string) jsonData["PreparationMapCode"];
        DuplicateId = (int) jsonData["DuplicateId"];
        RankRewardId  = (int) jsonData["RankRewardId"];
        // LuckyReward stays raw text, while RankRewardId and RoundRewardId are plain ids.
        LuckyReward  = (string) jsonData["LuckyReward"];
        RoundRewardId  = (int) jsonData["RoundRewardId"];
        WatchMapCode  = (string) jsonData["WatchMapCode"];
        // One item parsed with ':' as separator, where the fortress born cost passes ','.
        SupportCostItem = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string) jsonData["SupportCostItem"], ":");
        // A list of items parsed with the converter's default separators.
        SupportReward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string) jsonData["SupportReward"]);
    }
}
