/*
 * Holds one boss rank band for a reward group. TopRanking and LowRanking bound the band, and
 * Rewards is parsed from text into a dictionary of int lists.
 */
using LitJson;
using System.Collections.Generic;

public class GlobalBossRankMeta : IMeta
{
    public int GroupId { get; private set; }
    public int TopRanking { get; private set; }
    public int LowRanking { get; private set; }
    public Dictionary<int, List<int>> Rewards { get; private set; }

    public void Init(JsonData jsonData)
    {
        GroupId = (int)jsonData["GroupId"];
        TopRanking = (int)jsonData["TopRanking"];
        LowRanking = (int)jsonData["LowRanking"];
        string rewards = (string)jsonData["Rewards"];
        // Rewards text is split through ToolManager with '|' between entries and ':' inside each.
        Rewards = Singleton<ToolManager>.Instance.ConverStringToDicListInt(rewards, "|", ":");
    }
}
