/*
 * Holds one teleport point area row, with the area id, season number and area name copied straight
 * from the LitJson row.
 */
using HotUpdate;
using LitJson;

public class ConveyAreaMeta : IMeta
{
    ///传送点分区
    public int AreaId { get; private set; }

    ///传送点分区 
    public int Season { get; private set; }

    ///传送点名称
    public string AreaNane { get; private set; }

    public void Init(JsonData jsonData)
    {
        AreaId = (int)(jsonData["AreaId"]);
        Season = (int)(jsonData["Season"]);
        AreaNane = (string)(jsonData["AreaNane"]);
    }
}
