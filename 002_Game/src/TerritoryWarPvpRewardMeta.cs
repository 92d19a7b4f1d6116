/*
 * Holds one PvP score band with its win and loss reward strings, and tests whether a score falls
 * inside that band.
 */
using LitJson;

[MetaClass("territorywarpvpreward.json",DBName.TerritoryWarPvpRewardDB,"Id")]
public class TerritoryWarPvpRewardMeta : IMeta
{
    public int Id { get; private set; }
    public int LowerScore { get; private set; }
    public int UpperScore { get; private set; }
    public string Reward { get; private set; }
    public string LoseReward { get; private set; }
    
    public void Init(JsonData jsonData) {
        Id = (int)jsonData["Id"];
        LowerScore = (int)jsonData["LowerScore"];
        UpperScore = (int)jsonData["UpperScore"];
        Reward = (string)jsonData["Reward"];
        LoseReward = (string)jsonData["LoseReward"];
    }

    /// <summary>
    /// Both bounds are inclusive. With LowerScore 100 and UpperScore 199, scores 100 and 199 match
    /// and 200 does not.
    /// </summary>
    public bool IsInRange(int score) {
        return score>=LowerScore && score<=UpperScore;
    }
}
