/*
 * Keeps challenger-map markers in dictPoints under keys of the form type * 10000000 + id.
 * OnChallengerSafeRangeUpdata gets or creates the safe-range marker, then either places and sizes
 * it from ChallengerModel's data or parks it off-screen. Outside a challenger map it clears every
 * marker. OnChallengerStageUpdata empties clearType, runs BornUpdata, then calls ClearSomeType,
 * which returns to the pool each marker whose type part is listed in clearType and empties the
 * list again.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapChallengerPanel : MapPointBasePanel
{
    public Dictionary<long, MapChallengerPointCom> dictPoints = new Dictionary<long, MapChallengerPointCom>();
    /// <summary>
    /// Marker types queued for removal by AddClearType; ClearSomeType consumes this list and
    /// empties it.
    /// </summary>
    private List<ChallengerPointType> clearType = new List<ChallengerPointType>();


    public MapChallengerPointCom GetSafeRange()
    {
        MapChallengerPointCom point;
        // The safe-range key uses id 0, so it is just SafeRange * 10000000. At most one safe-range
        // marker exists.
        if (dictPoints.ContainsKey(ConvertId((int)ChallengerPointType.SafeRange)))
        {
            point = dictPoints[ConvertId((int)ChallengerPointType.SafeRange)];
        }
        else
        {
            point = GetChallengerPointCom();
            dictPoints.Add(ConvertId((int)ChallengerPointType.SafeRange), point);
        }
        return point;
    }

    public void OnChallengerSafeRangeUpdata()
    {
        if (Singleton<MapModel>.Instance.IsChallengerMap())
        {
            ChallengerFortressSafeRangeData rangeData = Singleton<ChallengerModel>.Instance.ChallengerFortressSafeRangeData;
            MapChallengerPointCom point = GetSafeRange();
            // A zero SafePoint means there is no safe zone. The marker is then moved to -100000 on
            // both axes instead of being pooled, so the next update can reuse it.
            if (rangeData.SafePoint != Vector3.zero)
            {
                point.Show(ChallengerPointType.SafeRange);
                mapItemCom.SetPointBasePos(point, rangeData.SafePoint);
                // The "range" child is sized with the same Range for width and height, giving a
                // circle or square.
                mapItemCom.SetPointObjRange(point.GetChild("range"), rangeData.Range, rangeData.Range);
            }
            else
            {
                point.SetXY(-100000f, -100000f);
            }
        }
        else
        {
            Clear();
        }
    }
    public void OnChallengerStageUpdata()
    {
        clearType.Clear();
        BornUpdata();
        ClearSomeType();
    }

    public void OnChallengerBornIdxUpdata()
    {
        BornUpdata();
    }

    private void BornUpdata()
    {

    }

    public override List<MapPointBaseCom> GetClickPointList()
    {
        // Returns a new list, so callers can't change the dictionary through it.
        return new List<MapPointBaseCom>(dictPoints.Values);
    }

    public override void Clear()
    {
        // Keys are copied with ToList before removal, because changing the dictionary during
        // enumeration throws.
        var objs = dictPoints.Keys.Where(key => key <= uint.MaxValue).ToList();
        foreach (long key in objs)
        {
            EnqueueChallengerCom(dictPoints[key]);
            dictPoints.Remove(key);
        }
    }

    private void AddClearType(ChallengerPointType type)
    {
        clearType.Add(type);
    }
    private void ClearSomeType()
    {
        var objs = dictPoints.Keys.Where(
        key =>
        {
            // Integer division recovers the type part: key 30000005 gives 3.
            ChallengerPointType ctype = (ChallengerPointType)(key / 10000000);
            return clearType.Contains(ctype);
        }).ToList();
        foreach (long key in objs)
        {
            EnqueueChallengerCom(dictPoints[key]);
            dictPoints.Remove(key);
        }
        clearType.Clear();
    }

    private long ConvertId(int objType, long id = 0)
    {
        return objType * 10000000 + id;
    }
}
