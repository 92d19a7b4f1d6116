/*
 * Holds one reward row for a rank band: a reward id, the top and low rank bounds, and the reward
 * as a raw string.
 */
using LitJson;

public class RankingRewardMeta : IMeta
{
    public int RewardID { get; private set; }

    public int TopRanking { get; private set; }

    public int LowRanking { get; private set; }

    public string Reward { get; private set; }

    public void Init(JsonData jsonData) {
        RewardID = (int) jsonData["RewardID"];
        TopRanking = (int) jsonData["TopRanking"];
        LowRanking = (int) jsonData["LowRanking"];
        Reward = (string) jsonData["Reward"];
    }
}
