/*
 * Loads one evolution row per grade: a success chance, an item cost, two thresholds and two keyed
 * tables. ToolManager parses the list and dictionary columns with ',' and ':' as separators.
 */
using System.Collections.Generic;
using LitJson;

public class ChallengerEquipEvolutionMeta : IMeta
{
    public int Grade { get; private set; }

    public float EvolutionProbability { get; private set; }

    public List<ItemInfo> EvolutionConsume { get; private set; }

    public int StrengthenThreshold { get; private set; }

    public int AwakenThreshold { get; private set; }

    public Dictionary<int, List<int>> AwakenReduce { get; private set; }

    public Dictionary<int, List<string>> StrengthenParallel { get; private set; }

    public int MatID { get; private set; }

    public int MaxMatNum { get; private set; }

    public int StarItemID { get; private set; }

    public void Init(JsonData jsonData)
    {
        Grade = (int)jsonData["Grade"];
        // The column holds a whole percentage, scaled to a fraction: 35 becomes 0.35f, 100 becomes
        // 1.0f.
        EvolutionProbability = ((int)jsonData["EvolutionProbability"]) * 0.01f;
        // Passes true as the last flag, where the awakening table passes false.
        EvolutionConsume = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(
            (string)jsonData["EvolutionConsume"], ",", ":", true);
        StrengthenThreshold = (int)jsonData["StrengthenThreshold"];
        AwakenThreshold = (int)jsonData["AwakenThreshold"];
        AwakenReduce = Singleton<ToolManager>.Instance.ConverStringToDicListInt((string)jsonData["AwakenReduce"],
            ",", ":");
        // Unlike AwakenReduce, the values here stay as strings under each key, through the
        // string-list variant of the converter.
        StrengthenParallel = Singleton<ToolManager>.Instance.ConverStringToDicListStr(
            (string)jsonData["StrengthenParallel"], ",", ":");
        MatID = (int)jsonData["MatID"];
        MaxMatNum = (int)jsonData["MaxMatNum"];
        StarItemID = (int)jsonData["StarItemID"];
    }
}
