/*
 * Places fixed markers for the current map: fort positions, task NPCs and transfer points. Each
 * Set method reads the records for Singleton<MapModel>.Instance.mapCode and takes a pooled
 * MapPointCom from GetPointCom. It registers the marker in dictPoints under a composite id from
 * ConvertId, shows it, and positions it through mapItemCom.SetPointPos after scaling the stored
 * integer coordinates by 0.0001. OnNpcTaskStateUpdate brings the NPC markers in line with current
 * task visibility, reusing markers already present and returning hidden ones through
 * EnqueuePointCom. Clear returns markers to the pool.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapCCharsPanel : MapPointBasePanel
{
    /// <summary>
    /// Keyed by ConvertId(objType, id), so a fort and an NPC with the same record id get different
    /// keys.
    /// </summary>
    public Dictionary<long, MapPointCom> dictPoints = new Dictionary<long, MapPointCom>();


    public void SetFortPoint()
    {
        List<MonsterRefPositionMeta> metas = (Singleton<DaoManager>.Instance.GetDao(DBName.MonsterRefPositionDB) as MonsterRefPositionDao).GetMapMetas(Singleton<MapModel>.Instance.mapCode);
        foreach (MonsterRefPositionMeta meta in metas)
        {
            MapPointCom point = GetPointCom();
            point.IsEntity = false;
            // ConvertId multiplies the type by 10000000 and adds the id; type 2 with id 15 gives
            // 20000015.
            long mpId = ConvertId((int)ObjType.Fort, meta.PositionID);
            MapPointCom.CtType cType = point.GetPointType(ObjType.Fort, meta.MonsterType.ToString());

            // Dictionary.Add throws on an existing key, so calling this again without first
            // removing the fort entries raises ArgumentException.
            dictPoints.Add(mpId, point);
            point.Show(mpId, cType, false, "", ObjType.Fort, "", false);
            // Stored coordinates are integers scaled by 10000, so Xpos 123450 becomes 12.345. The
            // height field fills the Unity y slot and Ypos fills z.
            _tempPos.Set(meta.Xpos * 0.0001f, meta.Hpos * 0.0001f, meta.Ypos * 0.0001f);
            mapItemCom.SetPointPos(point, _tempPos);
        }
    }
    // 任务NPC
    public void SetNpcPoint()
    {
        List<NpcListMeta> metas = (Singleton<DaoManager>.Instance.GetDao(DBName.NpcListDB) as NpcListDao).GetMapMetas(Singleton<MapModel>.Instance.mapCode);
        foreach (NpcListMeta meta in metas)
        {
            // This is the exact inverse of the removal test in OnNpcTaskStateUpdate: a marker
            // appears only when GetTaskNpcIsVisbile is false and the record is not flagged
            // IsHideInList.
            if (!Singleton<NpcModule>.Instance.GetTaskNpcIsVisbile(meta.NpcCode) && !meta.IsHideInList)
            {
                MapPointCom point = GetPointCom();
                point.IsEntity = false;
                // int.Parse throws FormatException unless NpcCode is a plain integer string.
                long mpId = ConvertId((int)ObjType.NPC, int.Parse(meta.NpcCode));
                MapPointCom.CtType cType = point.GetPointType(ObjType.NPC, meta.NpcCode);

                dictPoints.Add(mpId, point);
                // Only the Npc marker type gets an icon looked up from MapManager; other NPC
                // marker types show with an empty icon.
                if (cType == MapPointCom.CtType.Npc)
                {
                    point.Show(mpId, cType, false, Singleton<MapManager>.Instance.GetNpcMapIconByNpcId(meta.NpcCode), ObjType.NPC, "", false);
                }
                else
                {
                    point.Show(mpId, cType, false, "", ObjType.NPC, "", false);
                }
                _tempPos.Set(meta.Xpot * 0.0001f, meta.Hpot * 0.0001f, meta.Ypot * 0.0001f);
                mapItemCom.SetPointPos(point, _tempPos);
            }
        }
    }

    // 传送门
    public void SetTransPoint()
    {
        List<MapTransMeta> metas = Singleton<MapModel>.Instance.GetMapTransMeta(Singleton<MapModel>.Instance.mapCode);
        foreach (MapTransMeta meta in metas)
        {
            MapPointCom point = GetPointCom();
            point.IsEntity = false;
            long mpId = ConvertId((int)ObjType.MapTrans, meta.Id);
            MapPointCom.CtType cType = point.GetPointType(ObjType.MapTrans, "");

            dictPoints.Add(mpId, point);
            // The target map's MapMeta is read only for its name; mmeta is dereferenced only when
            // GotoTargetName is null or empty.
            MapMeta mmeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, meta.TargetCode) as MapMeta;
            point.Show(mpId, cType, false, "", ObjType.MapTrans, string.IsNullOrEmpty(meta.GotoTargetName) ? mmeta.MapName : meta.GotoTargetName);
            // SourcePos components are used in x, y, z order with no swap, unlike the fort and NPC
            // records.
            _tempPos.Set(meta.SourcePos.x * 0.0001f, meta.SourcePos.y * 0.0001f, meta.SourcePos.z * 0.0001f);
            mapItemCom.SetPointPos(point, _tempPos);
        }
    }

    // npc任务状态改变
    public void OnNpcTaskStateUpdate(object obj = null)
    {
        // Rereads every NPC record for the map so that each one is either removed or shown and
        // repositioned.
        List<NpcListMeta> metas = (Singleton<DaoManager>.Instance.GetDao(DBName.NpcListDB) as NpcListDao).GetMapMetas(Singleton<MapModel>.Instance.mapCode);
        for (int i = 0; i < metas.Count; i++)
        {
            NpcListMeta meta = metas[i];
            long mpId = ConvertId((int)ObjType.NPC, int.Parse(meta.NpcCode));
            if (Singleton<NpcModule>.Instance.GetTaskNpcIsVisbile(meta.NpcCode) || meta.IsHideInList)
            {
                if (dictPoints.ContainsKey(mpId))
                {
                    EnqueuePointCom(dictPoints[mpId]);
                    dictPoints.Remove(mpId);
                }
            }
            else
            {
                MapPointCom point;
                // An existing marker is reused and only re-shown, so repeated state updates never
                // hit a duplicate Add.
                if (!dictPoints.TryGetValue(mpId, out point))
                {
                    point = GetPointCom();
                    point.IsEntity = false;
                    dictPoints.Add(mpId, point);
                }
                MapPointCom.CtType cType = point.GetPointType(ObjType.NPC, meta.NpcCode);
                if (cType == MapPointCom.CtType.Npc)
                {
                    point.Show(mpId, cType, false, Singleton<MapManager>.Instance.GetNpcMapIconByNpcId(meta.NpcCode), ObjType.NPC, "", false);
                }
                else
                {
                    point.Show(mpId, cType, false, "", ObjType.NPC, "", false);
                }
                _tempPos.Set(meta.Xpot * 0.0001f, meta.Hpot * 0.0001f, meta.Ypot * 0.0001f);
                mapItemCom.SetPointPos(point, _tempPos);
            }
        }
    }

    private long ConvertId(int objType, long id)
    {
        // Composite key: type in the high part and id in the low part. Ids are assumed below
        // 10000000 so they don't spill into the type part.
        return objType * 10000000 + id;
    }

    public override void Clear()
    {
        // Only keys up to uint.MaxValue are released. The keys are copied with ToList first,
        // because removing from the dictionary while enumerating Keys would throw
        // InvalidOperationException.
        var objs = dictPoints.Keys.Where(key => key <= uint.MaxValue).ToList();
        foreach (long key in objs)
        {
            EnqueuePointCom(dictPoints[key]);
            dictPoints.Remove(key);
        }
    }
}
