/*
 * Holds one ranking reward row: a reward group id, a rank range and the raw reward text.
 */
using LitJson;

public class CommonRankingMeta : IMeta
{
    /// 排行奖励物品分组
    public int RewardId { get; private set; }

    /// 奖励排名
    public int[] Rank { get; private set; }

    /// 排名奖励叠加奖励配置
    public string Reward { get; private set; }

    public void Init(JsonData jsonData)
    {
        RewardId = (int)(jsonData["RewardId"]);
        // Only the first two numbers are kept; for example "1,10" gives [1, 10]. Fewer than two
        // entries make the index throw.
        string[] rankStr = ((string)(jsonData["Rank"])).Split(',');
        Rank = new int[] { int.Parse(rankStr[0]), int.Parse(rankStr[1]) };
        Reward = (string)(jsonData["Reward"]);
    }
}
