/*
 * Holds one monster-spawn reference row: map id and monster id kept as strings, an integer X/Y/H
 * position and a range, all copied unchanged from JSON by Init.
 */
using LitJson;

public class MonsterRefMeta : IMeta
{
    public int Idx { get; private set; }

    /// <summary>
    /// 地图编号
    /// </summary>
    public string MapId { get; private set; }
    /// <summary>
    /// 怪物ID
    /// </summary>
    public string MonsterIdx { get; private set; }

    /// <summary>
    /// 坐标
    /// </summary>
    public int Xpos { get; private set; }
    public int Ypos { get; private set; }
    public int Hpos { get; private set; }

    /// <summary>
    /// 范围
    /// </summary>
    public int Range { get; private set; }


    public void Init(JsonData jsonData)
    {
        Idx =(int)jsonData["Idx"];
        MapId = (string)jsonData["MapId"];
        // Here MonsterIdx is a string, while MonsterMeta keeps its id as an int. Matching the two
        // needs a conversion.
        MonsterIdx = (string)jsonData["MonsterIdx"];
        Xpos = (int)jsonData["Xpos"];
        Ypos = (int)jsonData["Ypos"];
        Hpos = (int)jsonData["Hpos"];
        Range = (int)jsonData["Range"];
    }
}
