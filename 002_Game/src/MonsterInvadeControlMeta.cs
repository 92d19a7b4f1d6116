/*
 * Holds the monster-invasion control row: rank-open value, challenge cooldown, cycle time and a
 * time description text, all copied from JSON in Init without conversion.
 */
using UnityEngine;
using LitJson;

public class MonsterInvadeControlMeta : IMeta
{
    public int RankOpen { get; private set; }
    public int ChallengeCD { get; private set; }

    public int CycleTime { get; private set; }
    public string TimeIntroduction { get; private set; }

    public void Init(JsonData jsonData)
    {
        RankOpen = (int)jsonData["RankOpen"];
        ChallengeCD = (int)jsonData["ChallengeCD"];
        CycleTime = (int)jsonData["CycleTime"];
        TimeIntroduction = (string)jsonData["TimeIntroduction"];
    }
}
