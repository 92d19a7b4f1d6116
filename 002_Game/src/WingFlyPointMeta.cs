/*
 * Reads one flight point of a wing route from a JSON table row. All coordinates are stored in the
 * table as integers and scaled by 0.0001 into Unity vectors.
 */
using LitJson;
using UnityEngine;

public class WingFlyPointMeta : IMeta
{
    public int FlyPointID { get; private set; }
    public int MapID { get; private set; }
    public Vector3 Point { get; private set; }
    public Vector3 PreControlPos { get; private set; }
    public Vector3 FolControlPos { get; private set; }
    public Vector3 Normal { get; private set; }

    public void Init(JsonData jsonData)
    {
        FlyPointID = (int)jsonData["FlyPointID"];
        MapID = (int)jsonData["MapID"];
        int _PointX = (int)jsonData["PointX"];
        int _PointY = (int)jsonData["PointY"];
        int _PointH = (int)jsonData["PointH"];
        int _PreControlPosX = (int)jsonData["PreControlPosX"];
        int _PreControlPosY = (int)jsonData["PreControlPosY"];
        int _PreControlPosZ = (int)jsonData["PreControlPosZ"];
        int _FolControlPosX = (int)jsonData["FolControlPosX"];
        int _FolControlPosY = (int)jsonData["FolControlPosY"];
        int _FolControlPosZ = (int)jsonData["FolControlPosZ"];
        // The table's Y column goes into the vector's Z and the height column into Y, so the
        // table's ground plane maps onto Unity's XZ plane; for example PointX 12345, PointH 20000
        // and PointY -5000 give (1.2345, 2.0, -0.5).
        Point = new Vector3(_PointX * 0.0001f, _PointH * 0.0001f, _PointY * 0.0001f);
        // Unlike Point, both control positions keep their X, Y and Z columns in the same order,
        // with only the 0.0001 scaling applied.
        PreControlPos = new Vector3(_PreControlPosX * 0.0001f, _PreControlPosY * 0.0001f, _PreControlPosZ * 0.0001f);
        FolControlPos = new Vector3(_FolControlPosX * 0.0001f, _FolControlPosY * 0.0001f, _FolControlPosZ * 0.0001f);
        // The normal does not come from the table and is set to straight up for every point.
        Normal = Vector3.up;
    }
}
