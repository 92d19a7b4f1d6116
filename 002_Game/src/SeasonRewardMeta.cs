/*
 * Holds one season reward row. Init splits the Rank string into a two-element array and keeps the
 * reward as raw text.
 */
using System;
using LitJson;

public class SeasonRewardMeta : IMeta
{
    public int RewardId { get; private set; }
    public int Type { get; private set; }
    public string TypeName { get; private set; }
    public int[] Rank { get; private set; }
    public string Reward { get; private set; }
    public int ContributionrewardID { get; private set; }

    public void Init(JsonData jsonData)
    {
        RewardId = (int)jsonData["RewardId"];
        Type = (int)jsonData["Type"];
        TypeName = (string)jsonData["TypeName"];
        // Rank must contain a comma. For example, "4,8" gives the array [4, 8]. No range check or
        // helper method is provided here.
        string[] strArr = ((String)jsonData["Rank"]).Split(',');
        Rank = new[] { int.Parse(strArr[0]), int.Parse(strArr[1]) };
        Reward = (string)jsonData["Reward"];
        ContributionrewardID = (int)jsonData["ContributionrewardID"];
    }
}
