/*
 * Holds one teleport or building point row: its area, map, required level, coordinate text, cost,
 * facing and type. Init copies every column directly, and Coordinate, Cost and BuildingCost stay
 * as unparsed strings.
 */
using HotUpdate;
using LitJson;
using System;

public class ConveyMeta : IMeta
{
    public int idx { get; private set; }

    ///分区ID
    public int Area { get; private set; }

    ///传送点类型,1传送点2建筑点
    public int TypeID { get; private set; }

    ///所使用mapid
    public int MapID { get; private set; }

    ///所需等级
    public int NeedLv { get; private set; }

    ///传送点坐标
    public string Coordinate { get; private set; }

    ///消耗 元宝的消耗
    public string Cost { get; private set; }

    ///传送点类表是否显示  0显示正常传送点 是则在大世界传送列表展示	1	否则不显示
    public int ShowInBuilding { get; private set; }

    ///传送点和建筑点朝向
    public int Direction { get; private set; }

    ///建造所需道具，道具id:数量                                        废弃
    public string BuildingCost { get; private set; }
    //1传送点0 0建筑点1 2礼物块3实际发客户端吹块
    public EnumConveyType Type { get; private set; }

    //存放配置表里 地图ID的信息
    public string MapName { get; private set; }

    public void Init(JsonData jsonData)
    {
        idx = (int)(jsonData["idx"]);
        Area = (int)(jsonData["Area"]);
        // TypeID and Type are read from separate columns, and this code does not reconcile them.
        TypeID = (int)(jsonData["TypeID"]);
        MapID = (int)(jsonData["MapID"]);
        NeedLv = (int)(jsonData["NeedLv"]);
        Coordinate = (string)(jsonData["Coordinate"]);
        Cost = (string)(jsonData["Cost"]);
        ShowInBuilding = (int)(jsonData["ShowInBuilding"]);
        Direction = (int)(jsonData["Direction"]);
        BuildingCost = (string)(jsonData["BuildingCost"]);
        // The cast from int does no range check, so a number that matches no EnumConveyType member
        // is still stored as it is.
        Type = (EnumConveyType)(int)(jsonData["Type"]);
        MapName = (string)(jsonData["MapName"]);
    }
}
