/*
 * Holds one ranking reward band. Init parses the Rank string into a two-number range, and InRange
 * tests a rank against it.
 */
using System;
using LitJson;

public class SeasonRankingRewardMeta : IMeta
{
    public int RewardId { get; private set; }
    public string Rank { get; private set; }
    public int Points { get; private set; }
    public string Reward { get; private set; }

    public int[] RankRange { get; private set; }

    public void Init(JsonData jsonData)
    {
        RewardId = (int) jsonData["RewardId"];
        Rank = (string) jsonData["Rank"];
        Points = (int) jsonData["Points"];
        Reward = (string) jsonData["Reward"];

        // Rank must be "low,high" with at least two numbers. For example, "1,10" gives RankRange
        // [1, 10].
        string[] strArr = Rank.Split(",");
        RankRange = new[] {int.Parse(strArr[0]), int.Parse(strArr[1])};
    }

    /// <summary>
    /// Both bounds are inclusive. With range [1, 10], ranks 1 and 10 return true, and rank 11
    /// returns false.
    /// </summary>
    public bool InRange(int rank) {
        if (rank >= RankRange[0] && rank <= RankRange[1]) {
            return true;
        }
        return false;
    }
}
