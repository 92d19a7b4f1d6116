/*
 * Holds one settlement reward row: reward type, group id, rank span, quota and item rewards.
 */
using System.Collections.Generic;
using LitJson;

//大乱斗结算表
public class ChallengerFortressRewardMeta : IMeta
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; private set; }

    /// <summary>
    /// 诸神奖励类型
    /// </summary>
    public int RewardsType { get; private set; }

    public int RankRewardID { get; private set; }

    /// <summary>
    /// 奖励名次
    /// </summary>
    public int[] Rank { get; private set; }

    /// <summary>
    /// 名额限制
    /// </summary>
    public int RankLimit { get; private set; }

    /// <summary>
    /// 奖励
    /// </summary>
    public List<ItemInfo> Rewards { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        RewardsType = (int) jsonData["RewardsType"];
        RankRewardID = (int) jsonData["RankRewardID"];
        string[] strRank = ((string)jsonData["Rank"]).Split(':');
        // Rank text takes the form 'first:last', so '4:10' gives [4, 10]. Parts after the second
        // are ignored, and text without a colon throws.
        Rank = new int[] { int.Parse(strRank[0]), int.Parse(strRank[1]) };
        RankLimit = (int)jsonData["RankLimit"];
        // Uses the converter's default separators, unlike the equipment tables, which pass ',' and
        // ':'.
        Rewards = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["Rewards"]);
    }
}
