/*
 * Shared base for map marker panels. It holds the parent label, the MapItemCom used to place
 * markers, and paired get and return helpers for four kinds of marker components pooled in
 * MapModel. Each pair uses one pool key, and each return clears the component before enqueueing
 * it. SetMapItemCom must be called before subclasses place markers, because they call mapItemCom
 * directly.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using FairyGUI;

public class MapPointBasePanel
{
    /// <summary>
    /// Passed to every dequeue call together with the pool key and the resource URL.
    /// </summary>
    public GLabel obj = null;
    protected MapItemCom mapItemCom = null;

    public bool isFull = false;
    /// <summary>
    /// 删除全部点位
    /// </summary>
    public virtual void Clear()
    {

    }

    /// <summary>
    /// 设置代理商
    /// </summary>
    /// <param name="mapItemCom"></param>
    public void SetMapItemCom(MapItemCom mapItemCom)
    {
        this.mapItemCom = mapItemCom;
    }

    /// <summary>
    /// 获取可以点击确认的点位列表
    /// </summary>
    /// <returns></returns>
    public virtual List<MapPointBaseCom> GetClickPointList()
    {
        // The default returns null, so callers must handle a panel that has no clickable points.
        return null;
    }

    protected Vector3 _tempPos = Vector3.zero;
    /// <summary>
    /// 获取节点
    /// </summary>
    /// <returns></returns>
    public MapPointCom GetPointCom()
    {
        MapPointCom param = Singleton<MapModel>.Instance.DequeuePointCom<MapPointCom>("Com", "ui://Common/MapPointCom", obj);
        // Only this getter resets the component after dequeue; the range, dup and challenger
        // getters return it as it comes from the pool.
        param.Reset();
        return param;
    }
    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="point"></param>
    public void EnqueuePointCom(MapPointCom point)
    {
        point.Clear();
        // Uses the same pool key as GetPointCom.
        Singleton<MapModel>.Instance.EnqueuePointCom("Com", point);
    }

    /// <summary>
    /// 获取节点
    /// </summary>
    /// <returns></returns>
    public MapRangeCom GetPointRange()
    {
        MapRangeCom param = Singleton<MapModel>.Instance.DequeuePointCom<MapRangeCom>("Range", "ui://Common/MapRangeCom", obj);
        return param;
    }
    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="point"></param>
    public void EnqueuePointRange(MapRangeCom point)
    {
        point.Clear();
        Singleton<MapModel>.Instance.EnqueuePointCom("Range", point);
    }

    /// <summary>
    /// 获取节点
    /// </summary>
    /// <returns></returns>
    public MapDupPointCom GetPointDup()
    {
        MapDupPointCom param = Singleton<MapModel>.Instance.DequeuePointCom<MapDupPointCom>("Dup", "ui://Common/MapDupPointCom", obj);
        return param;
    }
    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="point"></param>
    public void EnqueuePointDup(MapDupPointCom point)
    {
        point.Clear();
        Singleton<MapModel>.Instance.EnqueuePointCom("Dup", point);
    }

    /// <summary>
    /// 获取节点
    /// </summary>
    /// <returns></returns>
    public MapChallengerPointCom GetChallengerPointCom()
    {
        MapChallengerPointCom param = Singleton<MapModel>.Instance.DequeuePointCom<MapChallengerPointCom>("Challenger", "ui://Common/MapChallengerPointCom", obj);
        return param;
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="point"></param>
    public void EnqueueChallengerCom(MapChallengerPointCom point)
    {
        point.Clear();
        Singleton<MapModel>.Instance.EnqueuePointCom("Challenger", point);
    }
}
