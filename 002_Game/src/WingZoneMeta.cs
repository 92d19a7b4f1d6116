/*
 * Reads one wing zone row: a map code, the name of a go-to prompt, and a centre point and range.
 * All come from integers scaled by 0.0001.
 */
using LitJson;
using UnityEngine;

public class WingZoneMeta : IMeta
{
    public int Id { get; private set; }
    public string MapCode { get; private set; }
    /// <summary>
    /// 提示跳转名字
    /// </summary>
    public string GotoTargetName { get; private set; }
    public Vector3 Pos { get; private set; }
    public float Range { get; private set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        MapCode = (string)jsonData["MapCode"];
        GotoTargetName = (string)jsonData["GotoTargetName"];
        float xPos = (int)jsonData["XPos1"];
        float yPos = (int)jsonData["YPos1"];
        float hPos = (int)jsonData["HPos1"];

        // The table's Y goes into the vector's Z and the height into Y, so the ground plane maps
        // to Unity's XZ plane.
        Pos = new Vector3(xPos * 0.0001f, hPos * 0.0001f, yPos * 0.0001f);
        // Uses the same 0.0001 scaling as the position, so a range of 50000 becomes 5.0.
        Range = (int)jsonData["Range"] * 0.0001f;
    }
}
