/*
 * Maps a monster-invasion reward type to its reward number, both copied from the JSON row as
 * integers.
 */
using UnityEngine;
using LitJson;

public class MonsterInvadeTypeMeta : IMeta
{
    public int RewardType { get; private set; }
    public int RewardNum { get; private set; }

    public void Init(JsonData jsonData)
    {
        RewardType = (int)jsonData["RewardType"];
        RewardNum = (int)jsonData["RewardNum"];
    }
}
