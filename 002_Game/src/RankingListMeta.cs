/*
 * Holds one ranking-list definition from JSON: its id, kind and type, each with a display name,
 * plus inclusion counts and limits, a job filter and a reward id. Init copies each field with a
 * direct cast and does no lookups or checks.
 */
using LitJson;

public class RankingListMeta : IMeta
{
    public int RankingID { get; private set; }

    public int RankingKind { get; private set; }

    public string RankingKindName { get; private set; }

    public int RankingType { get; private set; }

    public string RankingTypeName { get; private set; }

    public int IncludedNum { get; private set; }

    public int IncludedLimit { get; private set; }

    public int JobType { get; private set; }

    /// <summary>
    /// JobLimit stays a raw string next to the numeric JobType, and Init does not split or parse
    /// it.
    /// </summary>
    public string JobLimit { get; private set; }

    /// <summary>
    /// RewardID is stored as a plain number and is not resolved to any reward row here.
    /// </summary>
    public int RewardID { get; private set; }

    public void Init(JsonData jsonData) {
        RankingID = (int) jsonData["RankingID"];
        RankingKind = (int) jsonData["RankingKind"];
        RankingKindName = (string) jsonData["RankingKindName"];
        RankingType = (int) jsonData["RankingType"];
        RankingTypeName = (string) jsonData["RankingTypeName"];
        IncludedNum = (int) jsonData["IncludedNum"];
        IncludedLimit = (int) jsonData["IncludedLimit"];
        JobType = (int) jsonData["JobType"];
        JobLimit = (string) jsonData["JobLimit"];
        RewardID = (int) jsonData["RewardID"];
    }
}
