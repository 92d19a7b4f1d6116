/*
 * Reads one season node of the world map and the layout for its two displays: a main scale and
 * offset, and a separate one for the dot view. Both come from "scale,x,y" strings where the scale
 * is a percentage. The two public setters let a debug tool overwrite these values at run time and
 * log the change.
 */
using LitJson;
using System;
using System.Numerics;
using UnityEngine;
using Vector2 = System.Numerics.Vector2;

public class WorldMapMeta : IMeta
{
    public int SeasonId { get; private set; }
    public int SeasonGroupId { get; private set; }           // 同一个时间段出现多个季节节点,用此区分
    public int MapCode { get; private set; }
    public int ConveyId { get; private set; }
    public string Btn { get; private set; }
    public float Scale { get; private set; }
    public Vector2 Offset { get; private set; }
    public float DScale { get; private set; }
    public Vector2 DOffset { get; private set; }

    public void Init(JsonData jsonData)
    {
        SeasonId = (int)jsonData["SeasonId"];
        SeasonGroupId = (int)jsonData["SeasonGroupId"];
        MapCode = (int)jsonData["MapCode"];
        ConveyId = (int)jsonData["ConveyId"];
        Btn = (string)jsonData["Btn"];
        string scaleOff = (string)jsonData["ScaleOffset"];
        // An empty column gives scale 1 and no offset.
        if (string.IsNullOrEmpty(scaleOff))
        {
            Scale = 1f;
            Offset = Vector2.Zero;
        }
        else
        {
            string[] arr = scaleOff.Split(',');
            // The scale is a percentage and the offset is not scaled; for example "150,10,-20"
            // gives scale 1.5 and offset (10, -20). Numbers are read with GlobalVar.cultureInfoCN,
            // so the decimal separator follows that culture, and fewer than three parts makes the
            // array access throw.
            Scale = float.Parse(arr[0], GlobalVar.cultureInfoCN) * 0.01f;
            Offset = new Vector2(float.Parse(arr[1], GlobalVar.cultureInfoCN), float.Parse(arr[2], GlobalVar.cultureInfoCN));
        }

        string dscaleOff = (string)jsonData["ScaleOffsetDot"];
        // Same format and defaults as the main scale and offset, but read from the dot column.
        if (string.IsNullOrEmpty(dscaleOff))
        {
            DScale = 1f;
            DOffset = Vector2.Zero;
        }
        else
        {
            string[] darr = dscaleOff.Split(',');
            DScale = float.Parse(darr[0], GlobalVar.cultureInfoCN) * 0.01f;
            DOffset = new Vector2(float.Parse(darr[1], GlobalVar.cultureInfoCN), float.Parse(darr[2], GlobalVar.cultureInfoCN));
        }
    }

    /// <summary>
    /// The scale argument is stored as given, with no 0.01 conversion, so callers pass the final
    /// factor rather than a percentage.
    /// </summary>
    public void SetScaleOffset(float scale, float x, float y)
    {
        Scale = scale;
        Offset = new Vector2(x, y);
        Debug.Log(String.Format("使用deBug工具修改了节点信息 Scale({0})_Offset({1},{2})", scale, x, y));
    }

    /// <summary>
    /// Same as SetScaleOffset, but for the dot values.
    /// </summary>
    public void SetDScaleOffset(float scale, float x, float y)
    {
        DScale = scale;
        DOffset = new Vector2(x, y);
        Debug.Log(String.Format("使用deBug工具修改了节点信息 Dot_Scale({0})_Offset({1},{2})", scale, x, y));
    }
}
