/*
 * Holds one named spawn-position row: position id and name, map id, integer X/Y/H coordinates, and
 * the level and type of the monster placed there. Init copies every field from JSON unchanged.
 */
using LitJson;

public class MonsterRefPositionMeta : IMeta
{
    /// <summary>
    /// 坐标Id
    /// </summary>
    public int PositionID { get; private set; }

    /// <summary>
    /// 坐标名称
    /// </summary>
    public string PositionName { get; private set; }

   /// <summary>
   /// 地图Id
   /// </summary>
    public int MapID { get; private set; }

    /// <summary>
    /// 坐标
    /// </summary>
    public int Xpos { get; private set; }
    public int Ypos { get; private set; }
    public int Hpos { get; private set; }

    /// <summary>
    /// 怪物等级
    /// </summary>
    public int LV { get; private set; }

    /// <summary>
    /// 怪物类型
    /// </summary>
    public int MonsterType { get; private set; }

    public void Init(JsonData jsonData)
    {
        PositionID = (int)jsonData["PositionID"];
        PositionName = (string)jsonData["PositionName"];
        // The key is "MapID" and the value is an int, unlike the string MapId that MonsterRefMeta
        // reads.
        MapID = (int)jsonData["MapID"];
        // Coordinates are kept as the raw integers from the row, with no scaling applied.
        Xpos = (int)jsonData["Xpos"]; 
        Ypos = (int)jsonData["Ypos"]; 
        Hpos = (int)jsonData["Hpos"]; 
        LV = (int)jsonData["LV"];
        MonsterType = (int)jsonData["MonsterType"];
    }
}
