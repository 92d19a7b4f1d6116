/*
 * Holds one minimap marker row: map code, icon, point name and integer X, Y and H coordinates,
 * each copied unchanged from the JSON row in Init with no scaling or parsing.
 */
using UnityEngine;
using LitJson;

public class MiniMapPointMeta : IMeta
{
    public string MapCode { get; private set; }
    public string PointIcon { get; private set; }
    public int PosX { get; private set; }
    public int PosY { get; private set; }
    public int PosH { get; private set; }
    public string PointName { get; private set; }

    public void Init(JsonData jsonData)
    {
        MapCode = (string)(jsonData)["MapCode"];
        PointIcon = (string)(jsonData)["PointIcon"];
        PosX = (int)(jsonData)["PosX"];
        PosY = (int)(jsonData)["PosY"];
        PosH = (int)(jsonData)["PosH"];
        PointName = (string)(jsonData)["PointName"];
    }
}
