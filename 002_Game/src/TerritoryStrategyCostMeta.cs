/*
 * Maps one row of territorystrategycost.json to a StrategyId, the TerritoryId it belongs to and
 * its CostOklaScore, all copied without parsing.
 */
using LitJson;
using UnityEngine;

[MetaClass("territorystrategycost.json",DBName.TerritoryStrategyCostDB,"StrategyId")]
public class TerritoryStrategyCostMeta : IMeta {
    public int StrategyId { get; private set; }
    public int TerritoryId { get; private set; }
    public int CostOklaScore {get;private set;}

    public void Init(JsonData jsonData)
    {
        StrategyId = (int)jsonData["StrategyId"];
        TerritoryId = (int)jsonData["TerritoryId"];
        CostOklaScore = (int)jsonData["CostOklaScore"];
    }
}
