/*
 * Holds one PVP activity row. Init copies the plain fields from JSON. For the MonsterSiege type
 * only, Init also builds a per-tier reward table. It reads the current season stage to pick which
 * reward entry applies, so SeasonModel must already be able to return a stage meta when Init runs.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class PvpActivityMeta : IMeta
{
    public int Idx { get; private set; }
    public EnumPvpActivityType Type { get; private set; }
    public int LevelLimit { get; private set; }
    public string DayOfWeek { get; private set; }
    public string MapId { get; private set; }
    public int LimitCombat { get; private set; }
    public int LimitKillNum { get; private set; }
    public Dictionary<int, List<ItemInfo>> Reward { get; private set; }

    public void Init(JsonData jsonData) {
        Idx = (int) jsonData["Idx"];
        Type = (EnumPvpActivityType) (int) jsonData["Type"];
        LevelLimit = (int) jsonData["LevelLimit"];
        DayOfWeek = (string) jsonData["DayOfWeek"];
        MapId = (string) jsonData["MapId"];
        LimitCombat = (int) jsonData["LimitCombat"];
        LimitKillNum = (int) jsonData["LimitKillNum"];

        // Reward is created only for MonsterSiege rows and stays null for every other type.
        if (Type == EnumPvpActivityType.MonsterSiege) {
            Reward = new Dictionary<int, List<ItemInfo>>();

            // This stage id selects, in each tier column, the one entry whose leading number
            // equals it.
            long id = Singleton<SeasonModel>.Instance.GetCurStageMeta().MonsterInvadeId;
            // Array position i becomes dictionary key i + 1, so NormalReward is key 1, EliteReward
            // key 2, and NightmareReward key 6.
            string[] jdProps = {"NormalReward", "EliteReward", "LordReward", "OverlordReward", "CalamityReward", "NightmareReward"};
            for (int i = 0; i < jdProps.Length; i++) {
                int key = i + 1;
                string json = (string) jsonData[jdProps[i]];
                if (!string.IsNullOrEmpty(json)) {
                    // A column holds entries split by "|", and each entry is "id,items". For
                    // "3,a|5,b" with id 5, the second entry matches and "b" is converted.
                    string[] jsonArr = json.Split("|");
                    foreach (var entry in jsonArr) {
                        string[] entryParts = entry.Split(",");
                        if (int.Parse(entryParts[0]) == id) {
                            Reward.Add(key, Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(entryParts[1], ";", ":", true));
                            // Only the first matching entry per column is used, which also keeps
                            // Reward.Add from meeting a duplicate key.
                            break;
                        }
                    }
                }
                // Keys 1 to 6 are always present after the loop, holding an empty list when a
                // column is empty or has no entry for the stage id.
                if (!Reward.ContainsKey(key)) {
                    Reward.Add(key, new List<ItemInfo>());
                }
            }
        }
    }
}
