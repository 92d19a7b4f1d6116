/*
 * Loads one map transfer row that links a position on a source map to a position on a target map,
 * along with a portal name, link id and effect id.
 */
using LitJson;
using UnityEngine;

public class MapTransMeta : IMeta
{
    // 编号
    public int Id { get; set; }
    // 起始地图
    public string SourceCode { get; set; }
    // 起始地图坐标
    public Vector3 SourcePos { get; set; }
    // 指向地图
    public string TargetCode { get; set; }
    //传送门名称
    public string GotoTargetName { get; set; }
    // 指向地图坐标
    public Vector3 TargetPos { get; set; }
    //传送门配置目标
    public int targetLinkId { get; set; }
    // 传送光效Id
    public int EffectId { get; set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        SourceCode = (string)jsonData["MapCode1"];
        // The stored H value goes into the vector's y and the stored Y into z, so height becomes
        // the vertical axis.
        SourcePos = new Vector3((int)jsonData["XPos1"], (int)jsonData["HPos1"], (int)jsonData["YPos1"]);
        TargetCode = (string)jsonData["MapCode2"];
        // GotoTargetName is optional; a missing key yields an empty string instead of failing the
        // load.
        if (jsonData.ContainsKey("GotoTargetName"))
            GotoTargetName = (string)jsonData["GotoTargetName"];
        else
            GotoTargetName = "";

        TargetPos = new Vector3((int)jsonData["XPos2"], (int)jsonData["HPos2"], (int)jsonData["YPos2"]);
        targetLinkId = (int)jsonData["targetLinkId"];
        EffectId = (int)jsonData["EffectId"];
    }
}
