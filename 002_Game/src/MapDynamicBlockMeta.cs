/*
 * Loads one dynamic map obstacle row: position, scale, angle and type as stored integers, plus box
 * extents parsed from a comma-separated string.
 */
using System;
using LitJson;
using UnityEngine;

public class MapDynamicBlockMeta : IMeta
{
    // 编号
    public int Key { get; private set; }
    // 地图
    public string MapCode { get; private set; }
    // X
    public int PosX { get; private set; }
    // Y
    public int PosY { get; private set; }
    // H
    public int PosH { get; private set; }
    // 缩放
    public int Scale { get; private set; }
    // 角度
    public int Angle { get; private set; }
    // 类型
    public EnumObstacleType Type { get; private set; }
    // 障碍选择的模型尺寸
    public Vector3 Extents { get; private set; }

    public void Init(JsonData jsonData)
    {
        Key = (int)jsonData["Key"];
        MapCode = (string)jsonData["MapCode"];

        PosX = (int)jsonData["PosX"];
        PosY = (int)jsonData["PosY"];
        PosH = (int)jsonData["PosH"];

        Scale = (int)jsonData["Scale"];
        Angle = (int)jsonData["Angle"];

        Type = (EnumObstacleType)((int)jsonData["Type"]);
        string HalfExtents = (string)jsonData["HalfExtents"];

        // With fewer than three values, Extents falls back to a fixed default size.
        string[] values = HalfExtents.Split(',');
        if (values.Length < 3)
        {
            Extents = new Vector3(11.0f, 5.5f, 1.0f);
        }
        else
        {
            // Each stored integer is multiplied by 0.0002; for example "5000,2500,10000" gives
            // (1.0, 0.5, 2.0). Any values after the third are ignored.
            Extents = new Vector3(int.Parse(values[0]) * 0.0002f, int.Parse(values[1]) * 0.0002f, int.Parse(values[2]) * 0.0002f);
        }
    }
}
