/*
 * Holds one invading-monster row: Init fills the id, reward type and monster type from JSON. The
 * refresh time is not in the row; it is held here and set at runtime through SetRefreshTime.
 */
using UnityEngine;
using LitJson;

public class MonsterInvadeMeta : IMeta
{
    public int MonsterID { get; private set; }
    /// <summary>
    /// Stays 0 until SetRefreshTime is called. Init never writes it.
    /// </summary>
    private int _refreshTime;
    public int RewardType { get; private set; }

    public EnumMonsterInvadeType MonsterType { get; private set; }

    public void Init(JsonData jsonData)
    {
        MonsterID = (int)jsonData["MonsterID"];
        RewardType = (int)jsonData["RewardType"];
        MonsterType = (EnumMonsterInvadeType)(int)jsonData["MonsterType"];
    }

    public void SetRefreshTime(int time)
    {
        _refreshTime = time;
    }

    public int GetRefreshTime()
    {
        return _refreshTime;
    }
}
