/*
 * Holds one monster-invasion schedule row for a map. Init converts the Interval text to seconds
 * through TimeManager and parses MonsterID into lists of ids keyed by int. It then builds
 * MonsterType, the distinct monster types for those lists, by looking monsters up in
 * MonsterInvadeDB.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MonsterInvadeTimeMeta : IMeta
{
    public int MapId { get; private set; }
    public int Interval { get; private set; }

    public Dictionary<int, List<int>> MonsterID { get; private set; }

    public List<int> MonsterType { get; private set; }

    public void Init(JsonData jsonData)
    {
        MapId = (int)jsonData["MapId"];
        MonsterType = new List<int>();

        Interval = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond((string)jsonData["Interval"]);
        MonsterID = Singleton<ToolManager>.Instance.ConverStringToDicListInt((string)jsonData["MonsterID"]);
        // Only the first id of each list is looked up, and an empty list throws on Value[0]. Ids
        // that Query cannot find are skipped. The Contains check keeps each type once, e.g. types
        // 1, 2, 1 give [1, 2].
        foreach (var item in MonsterID)
        {
            var monsterInvadeMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterInvadeDB, item.Value[0]) as MonsterInvadeMeta;
            if (monsterInvadeMeta != null)
            {
                if (!MonsterType.Contains((int)monsterInvadeMeta.MonsterType))
                {
                    MonsterType.Add((int)monsterInvadeMeta.MonsterType);
                }
            }
        }
    }
}
