/*
 * Records which seasons have opened a map; ToolManager parses the '|'-separated Season column into
 * an integer list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MapSeasonMeta : IMeta
{
    // 城区Code码
    public int MapCode { get; private set; }
    // 赛季已开放
    public List<int> Season { get; private set; }

    public void Init(JsonData jsonData)
    {
        MapCode = (int)jsonData["MapCode"];
        Season = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["Season"],"|");
    }
}
