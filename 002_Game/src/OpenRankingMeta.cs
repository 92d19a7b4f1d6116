/*
 * Holds one opening-ranking reward row: type, rank text, points, reward, time settings, two jump
 * buttons and display ids. Init copies these and also parses Rank into a two-number inclusive
 * range. InRange tests a rank against that range, so Init must run before InRange, or RankRange is
 * null.
 */
using UnityEngine;
using LitJson;

public class OpenRankingMeta : IMeta
{
    public int ID { get; private set; }
    public int Type { get; private set; }
    public string Rank { get; private set; }
    public int Points { get; private set; }

    public string Reward { get; private set; }
    public EnumTimeType timetype { get; private set;}
    public string timevalue { get; private set; }
    public int Jump1 { get; private set; }
    public string JumpIcon1 { get; private set; }
    public string JumpText1 { get; private set; }

    public int Jump2 { get; private set; }
    public string JumpIcon2 { get; private set; }
    public string JumpText2 { get; private set; }

    public int PetDisplay { get; private set; }
    public int IconDisplay { get; private set; }
    public int TitleDisplay { get; private set; }

    /// <summary>
    /// Holds [low, high] parsed from Rank. Both ends count as inside.
    /// </summary>
    private int[] RankRange;

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Type = (int)jsonData["Type"];
        Rank = (string)jsonData["Rank"];
        Points = (int)jsonData["Points"];
        Reward = (string)jsonData["Reward"];
        timetype = (EnumTimeType)(int)jsonData["timetype"];
        timevalue = (string)jsonData["timevalue"];
        Jump1 = (int)jsonData["Jump1"];
        JumpIcon1 = (string)jsonData["JumpIcon1"];
        JumpText1 = (string)jsonData["JumpText1"];
        Jump2 = (int)jsonData["Jump2"];
        JumpIcon2 = (string)jsonData["JumpIcon2"];
        JumpText2 = (string)jsonData["JumpText2"];
        PetDisplay = (int)jsonData["PetDisplay"];
        IconDisplay = (int)jsonData["IconDisplay"];
        TitleDisplay = (int)jsonData["TitleDisplay"];

        // Rank must be "low,high". Fewer than two parts throws on the index, and extra parts are
        // ignored.
        var rankParts = Rank.Split(",");
        RankRange = new int[] { int.Parse(rankParts[0]), int.Parse(rankParts[1])};
    }

    /// <summary>
    /// Example: with Rank "4,10", ranks 4 and 10 return true, and 3 and 11 return false. If low is
    /// greater than high, no rank is in range.
    /// </summary>
    public bool InRange(int rank)
    {
        return RankRange[0] <= rank && rank <= RankRange[1];
    }
}
