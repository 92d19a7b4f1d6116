/*
 * Loads one map row and turns several packed string columns into typed values. These are a
 * property dictionary, the minimap scale and offset, the battle-area scale and offset, and a
 * standing-revive flag. Init reads the columns in order and hands the property string to
 * AnalysisProperty. Float values are parsed with GlobalVar.cultureInfoCN, so the expected decimal
 * format follows that culture rather than the device's. Percentage-style integers are scaled by
 * 0.01.
 */
using System.Collections.Generic;
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine;

public class MapMeta : IMeta
{
    // 城区Code码
    public string MapCode { get; private set; }
    // 需求等级
    public int NeedLevel { get; private set; }
    // 等级区间
    public string LevelInterval { get; private set; }
    // 城区名称
    public string MapName { get; private set; }
    // 所属城市
    public int MainCity { get; private set; }
    // GS标识
    public int GsId { get; private set; }
    //赛季ID 
    public int SeasonId { get; private set; }
    // 是否多人地图
    public int IsMultiPlayer { get; private set; }
    // 背景音乐Id
    public string MusicId { get; private set; }
    // 地图类型
    public EnumSceneType ActivityType { get; private set; }
    // 城区属性
    public Dictionary<string, string> Property { get; private set; }
    // 界面主体贴图名称
    public string ResCode { get; private set; }
    // 界面缩略图名称
    public string MiniMapPath { get; private set; }
    // 界面缩略图格子长宽
    public Vector2 MapScale { get; private set; }
    // 界面缩略图坐标调整比例
    public float MiniMapScale { get; private set; }
    // 界面缩略图坐标调整
    public Vector2 MiniMapOffset { get; private set; }
    // 战斗缩放比例，刀塔地图显示
    public float AreaScale { get; private set; }
    // 战斗坐标偏移，刀塔地图显示
    public Vector2 AreaOffset { get; private set; }
    // 战斗Code
    public string Area { get; private set; }
    // 对白人物模型Code
    public string Effects { get; private set; }
    // 镜头抖动类型
    public string CameraEffect { get; private set; }
    // 站立复活
    public bool Stand{ get; private set; }

    public void Init(JsonData jsonData)
    {
        MapCode = (string)jsonData["MapCode"];
        NeedLevel = (int)jsonData["NeedLevel"];
        LevelInterval = (string)jsonData["LevelInterval"];
        MapName = (string)jsonData["MapName"];
        MainCity = (int)jsonData["MainCity"];
        GsId = (int)jsonData["GsId"];
        SeasonId = (int)jsonData["SeasonId"];
        IsMultiPlayer = (int)jsonData["IsMultiPlayer"];
        MusicId = (string)jsonData["MusicId"];
        ActivityType = (EnumSceneType)((int)jsonData["ActivityType"]);
        Property = AnalysisProperty((string)jsonData["Property"]);

        ResCode = (string)jsonData["ResCode"];
        MiniMapPath = (string)jsonData["MiniMapPath"];

        {
            // Expects at least five comma-separated values. With fewer, MiniMapOffset is zero
            // while MapScale and MiniMapScale keep their default zero values.
            string[] values = ((string)jsonData["MiniMapScaleOffset"]).Split(",");
            MiniMapOffset = Vector2.zero;
            if (values.Length >= 5)
            {
                // The first three values are hundredths. For example "250,100,80,5,-3" gives
                // MapScale (2.5, 1.0), MiniMapScale 0.8 and MiniMapOffset (5, -3).
                MapScale = new Vector2(float.Parse(values[0], GlobalVar.cultureInfoCN) * 0.01f, float.Parse(values[1], GlobalVar.cultureInfoCN) * 0.01f);
                MiniMapScale = int.Parse(values[2]) * 0.01f;
                MiniMapOffset = new Vector2(float.Parse(values[3], GlobalVar.cultureInfoCN), float.Parse(values[4], GlobalVar.cultureInfoCN));
            }
        }

        string AreaScaleOffset = (string)jsonData["AreaScaleOffset"];
        // An empty column means no adjustment: scale 1 and a zero offset.
        if (string.IsNullOrEmpty(AreaScaleOffset))
        {
            AreaScale = 1.0f;
            AreaOffset = Vector2.zero;
        }
        else
        {
            string[] values = AreaScaleOffset.Split(",");
            // The first value is a percentage; for example "120,4,6" gives AreaScale 1.2 and
            // AreaOffset (4, 6). Fewer than three values throws.
            AreaScale = int.Parse(values[0]) * 0.01f;
            AreaOffset = new Vector2(float.Parse(values[1], GlobalVar.cultureInfoCN), float.Parse(values[2], GlobalVar.cultureInfoCN));
        }

        Area = (string)jsonData["Area"];
        Effects = (string)jsonData["Effects"];
        CameraEffect = (string)jsonData["CameraEffect"];

        // FightArgs is a '|'-separated list of flags; Stand stays false unless the exact token
        // Stand appears.
        string[] _values = ((string)jsonData["FightArgs"]).Split("|");
        foreach (string _value in _values)
        {
            if (_value == "Stand")
                Stand = true;
        }
    }

    /// <summary>
    /// 解析属性位标来确定每个值是否存在
    /// </summary>
    /// <param name="Property"></param>
    /// <returns></returns>
    private Dictionary<string, string> AnalysisProperty(string Property)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        string[] entries = Property.Split(',');
        // The lookarounds capture everything between the first '(' and the last ')' while leaving
        // the brackets themselves outside the match.
        string expression = @"(?i)(?<=\()(.*)(?=\))";
        Regex regex = new Regex(expression);
        foreach (string str in entries)
        {
            // For "Safe(1)", Replace gives "Safe()" and Match gives "1", and trimming two
            // characters then removes the empty brackets so the key is "Safe". An entry without
            // brackets keeps its full text as the key, with an empty value.
            string key = regex.Replace(str, "");
            string value = regex.Match(str).Value;

            if (!string.IsNullOrEmpty(value))
                key = key.Substring(0, key.Length - 2);
            // Dictionary.Add throws if two entries produce the same key.
            values.Add(key, value);
        }
        return values;
    }
}
