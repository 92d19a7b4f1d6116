/*
 * Manages dungeon and territory-war hint markers in dictDupPoints. UpdateDupSpPoint picks what to
 * load from the guild dungeon or territory state and from curDungeonMeta.Ext. Each loader takes a
 * pooled MapDupPointCom from GetPointDup, registers it, fills its data, shows it and places it
 * with SetPointPosToDep. Before rebuilding, each refresh removes the previous markers of the same
 * ObjType with ClearDupPointsByObjType, which hides each one, resets its rotation and returns it
 * to the pool. Clear returns every marker.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Dungeon hint markers and commands. Static hint ids are 0 or negative, command ids are negative
/// multiples of 100, and territory-war ids count up from 1.
/// </summary>
public class MapDupsPanel : MapPointBasePanel
{
    public Dictionary<long, MapDupPointCom> dictDupPoints = new Dictionary<long, MapDupPointCom>();

    /// <summary>
    /// Reused across calls to collect keys before removal.
    /// </summary>
    private List<long> keysToRemove = new List<long>();

    public void UpdateDupSpPoint()
    {
        // With Ext "1" the mode-dependent points load; with Ext "2" the plain assist points load.
        // Direction markers refresh in both cases. A territory war loads its points plus
        // directions, and any other state loads nothing.
        if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon() || Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang()) // 目前只有星管议会模式有随机点特殊标志
        {
            if (Singleton<DungeonModel>.Instance.curDungeonMeta != null && Singleton<DungeonModel>.Instance.curDungeonMeta.Ext == "1") // 是议会
            {
                this.SetDupSpPointWithStatus();

            }
            else if (Singleton<DungeonModel>.Instance.curDungeonMeta != null && Singleton<DungeonModel>.Instance.curDungeonMeta.Ext == "2")// 是施工榜
            {
                this.SetDupSpPoint();
            }

            OnGuildDupDirectUpdate(null);
        }
        else if (Singleton<TerritoryModel>.Instance.IsInTerriWar()) 
        {
            OnTerriWarUpdate(null);
            OnGuildDupDirectUpdate(null);
        }



    }

    /// <summary>
    /// 加载带状态的特殊点
    /// </summary>
    public void SetDupSpPointWithStatus()
    {
        int mode = Singleton<DungeonModel>.Instance.GetDungeonState();

        // A mode of 0 or less returns before clearing, so existing static markers stay as they
        // are.
        if (mode <= 0)// 没有激活防守副本，这里不加载  mode = 1, 防守模式
        {
            return;
        }

        this.ClearStaticMiniMapPoint();
        DuplicateAssistMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;

        // mode selects one "|" segment, so mode 2 takes the second. Inside it, ":" separates
        // points and "," separates coordinates. The icon and text lists must have at least as many
        // entries as points, or indexing throws.
        string[] MiniMapPoss = meta.MiniMapPos.Split("|")[mode - 1].Split(":"); //(x,z,y):(x,z,y):(x,z,y)

        string[] MiniMapIcons = meta.PointIcon.Split("|")[mode - 1].Split(",");

        string[] MiniMapTexts = meta.Text.Split("|")[mode - 1].Split(",");

        for (int i = 0; i < MiniMapPoss.Length; i++)
        {
            MapDupPointCom point = GetPointDup();
            point.IsEntity = false;
            MapDupPointCom.CtType cType = point.GetPointType(ObjType.MiniMapDupSpPoint);

            string[] poss = MiniMapPoss[i].Split(",");
            int id = this.ConvertDupSpPointId(i);
            dictDupPoints.Add(id, point);
            point.SetDupSpPointData(MiniMapTexts[i], MiniMapIcons[i]);
            point.Show(id, cType, ObjType.MiniMapDupSpPoint);
            // Tuple order is x, then Unity z, then height: "120000,50000,3000" becomes (12, 0.3,
            // 5).
            _tempPos.Set(int.Parse(poss[0]) * 0.0001f, int.Parse(poss[2]) * 0.0001f, int.Parse(poss[1]) * 0.0001f);
            SetPointPosToDep(point, _tempPos);
        }
    }

    
    /// <summary>
    /// 加载副本辅助提示点
    /// </summary>
    public void SetDupSpPoint()
    {
        DuplicateAssistMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;

        // In this format "|" separates points, while icons and texts are "," lists indexed the
        // same way.
        string[] MiniMapPoss = meta.MiniMapPos.Split("|");//|连接的是 x,z(y)
        string[] MiniMapIcons = meta.PointIcon.Split(",");
        string[] MiniMapTexts = meta.Text.Split(",");

        // Old static markers are removed first, because the -10 * i keys would otherwise collide
        // on Add.
        this.ClearStaticMiniMapPoint();

        for (int i = 0; i < MiniMapPoss.Length; i++)
        {
            MapDupPointCom point = GetPointDup();
            point.IsEntity = false;
            MapDupPointCom.CtType cType = point.GetPointType(ObjType.MiniMapDupSpPoint);

            string[] poss = MiniMapPoss[i].Split(",");
            int id = this.ConvertDupSpPointId(i);
            dictDupPoints.Add(id, point);
            point.SetDupSpPointData(MiniMapTexts[i], MiniMapIcons[i]);
            point.Show(id, cType, ObjType.MiniMapDupSpPoint);
            _tempPos.Set(int.Parse(poss[0]) * 0.0001f, int.Parse(poss[2]) * 0.0001f, int.Parse(poss[1]) * 0.0001f);
            SetPointPosToDep(point, _tempPos);
        }
    }


    public override void Clear()
    {
        foreach (var dicPoint in dictDupPoints)
        {
            PushPointToDup(dicPoint.Value);
        }
        dictDupPoints.Clear();
    }

    private int ConvertDupSpPointId(int index)  // 用负数代表静态资源
    {
        // Index 0 gives 0, 1 gives -10 and 2 gives -20.
        return index * -10;
    }

    public int ConvertDupDirectId(int id)  // 用负数代表静态资源
    {
        // DirectIndex 3 gives -300.
        return id * -100;
    }

    /// <summary>
    /// 副本指引的回调
    /// </summary>
    public void OnGuildDupDirectUpdate(object obj) 
    {
        // Every refresh rebuilds all direction markers from GetCommondList.
        this.ClearDupPointsByObjType(ObjType.GuildDupDirect);
        var commandList = Singleton<GuildDungeonModel>.Instance.GetCommondList();
        if (commandList.Count > 0)
        {
            for (int i = 0; i < commandList.Count; i++)
            {
                var dupDirectInfo = commandList[i];
                MapDupPointCom point = GetPointDup();
                point.IsEntity = false;
                MapDupPointCom.CtType cType = point.GetPointType(ObjType.GuildDupDirect);
                long id = ConvertDupDirectId(dupDirectInfo.DirectIndex);
                // Only the first command with a given id is added.
                if (!dictDupPoints.ContainsKey(id))
                {
                    dictDupPoints.Add(id, point);
                    //点的位置
                    Vector3 pos = new Vector3(dupDirectInfo.DirectX * 0.0001f, dupDirectInfo.DirectH * 0.0001f, dupDirectInfo.DirectY * 0.0001f);
                    SetPointPosToDep(point, pos);

                    //点的类型
                    point.SetDupDirectPointData(dupDirectInfo);
                    //点的显示
                    point.Show(id, cType, ObjType.GuildDupDirect);

                }
            }
        }
    }

    /// <summary>
    /// 领土战小地图标点数据刷新
    /// </summary>
    public void OnTerriWarUpdate(object obj) 
    {
        this.ClearDupPointsByObjType(ObjType.TerriWarSpPoint);//清理领土战的标点

        List<TerriWarMiniPointInfo> pointInfos = Singleton<TerritoryModel>.Instance.GetAllTeriWarMiniPoint();
        int index = 1;
        if (pointInfos.Count > 0) 
        {
            for (int i = 0; i < pointInfos.Count; i++) 
            {
                TerriWarMiniPointInfo terriWarMiniPointInfo = pointInfos[i];
                MapDupPointCom point = GetPointDup();
                point.IsEntity = false;
                MapDupPointCom.CtType cType = point.GetPointType(ObjType.TerriWarSpPoint);
                // Ids are list positions plus one, 1..n, so they are rebuilt after the old territory-war
                // points have been cleared.
                long id = index;
                index++;
                if (!dictDupPoints.ContainsKey(id))
                {
                    dictDupPoints.Add(id, point);
                    //点的位置
                    Vector3 pos = new Vector3(terriWarMiniPointInfo.posX * 0.0001f, terriWarMiniPointInfo.posY * 0.0001f, terriWarMiniPointInfo.posZ * 0.0001f);
                    SetPointPosToDep(point, pos);

                    //点的类型
                    point.SetTerriWarSpPointData(terriWarMiniPointInfo.type);
                    //点的显示
                    point.Show(id, cType, ObjType.TerriWarSpPoint);

                }
            }
        }
    }

    public void SetPointPosToDep(MapDupPointCom point, Vector3 pos, float rotation = -1)
    {
        // Converts map units to image space. x is shifted by curMapOffset.x, and the vertical axis
        // is flipped: with MAP_IMG_SIZE.y 1024, z 200 and offset.y 24, it gives 800. The result is
        // then multiplied by mapScale.
        _tempPos.Set(pos.x + mapItemCom.curMapOffset.x,
            Singleton<MapManager>.Instance.MAP_IMG_SIZE.y - pos.z - mapItemCom.curMapOffset.y, 0f);
        point.xy = _tempPos * mapItemCom.mapScale;
        // The default -1 leaves the marker's rotation unchanged.
        if (rotation >= 0)
            point.rotation = rotation;
    }

    /// <summary>
    /// 根据类型显示的
    /// </summary>
    /// <param name="objType"></param>
    /// <returns></returns>
    public List<MapDupPointCom> GetDupPointsByObjType(ObjType objType)
    {
        // Returns a new list holding the matching markers; the dictionary itself is not exposed.
        List<MapDupPointCom> searchDups = new List<MapDupPointCom>();
        foreach (var dicPoint in dictDupPoints.Values)
        {
            if (dicPoint.objType == objType)
                searchDups.Add(dicPoint);
        }
        return searchDups;
    }

    private void PushPointToDup(MapDupPointCom point)
    {
        point.Hide();
        // Rotation is zeroed so that a marker reused from the pool doesn't keep an old angle.
        point.rotation = 0;
        EnqueuePointDup(point);
    }
    private void ClearDupPointsByObjType(ObjType objType)
    {
        // Keys are gathered in a first pass, because removing entries while enumerating the
        // dictionary throws.
        keysToRemove.Clear();

        foreach (var dicPoint in dictDupPoints)
        {
            if (dicPoint.Value.objType == objType)
            {
                keysToRemove.Add(dicPoint.Key);
            }
        }

        foreach (var key in keysToRemove)
        {
            PushPointToDup(dictDupPoints[key]);
            dictDupPoints.Remove(key);
        }
    }


    public void SetStaticMiniMapPoint()
    {
        List<MiniMapPointMeta> metas = (Singleton<DaoManager>.Instance.GetDao(DBName.MiniMapPointDB) as MiniMapPointDao).QueryOne(Singleton<MapModel>.Instance.mapCode);
        if (metas.Count < 0)
        {
            return;
        }

        for (int i = 0; i < metas.Count; i++)
        {
            MapDupPointCom point = GetPointDup();
            point.IsEntity = false;
            MapDupPointCom.CtType cType = point.GetPointType(ObjType.MiniMapDupSpPoint);

            // Uses the same -10 * i ids and type as SetDupSpPoint, so ClearStaticMiniMapPoint
            // removes markers from either source.
            int id = this.ConvertDupSpPointId(i);
            dictDupPoints.Add(id, point);
            MiniMapPointMeta meta = metas[i];
            point.SetDupSpPointData(meta.PointName, meta.PointIcon);
            point.Show(id, cType, ObjType.MiniMapDupSpPoint);
            // PosH fills the Unity y slot and PosY fills z.
            _tempPos.Set(meta.PosX * 0.0001f, meta.PosH * 0.0001f, meta.PosY * 0.0001f);
            SetPointPosToDep(point, _tempPos);
        }
    }

    public void ClearStaticMiniMapPoint()
    {
        ClearDupPointsByObjType(ObjType.MiniMapDupSpPoint);
    }

}
