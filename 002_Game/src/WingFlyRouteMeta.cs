/*
 * Reads one wing flight route from a JSON table row: its points, unlock cost, timing and camera
 * views. Point ids are gathered into one ordered list that starts with the take-off point. The
 * camera column is split into timed view segments, each built as a PerspectiveData and then
 * ordered by start time, so the list can be walked in time order during the flight.
 */
using LitJson;
using System;
using System.Collections.Generic;

public class WingFlyRouteMeta : IMeta
{
    /// <summary>
    /// 路线ID
    /// </summary>
    public int FlyRouteID { get; private set; }
    /// <summary>
    /// 路线名字
    /// </summary>
    public string FlyRouteName { get; private set; }
    /// <summary>
    /// 起飞NPC
    /// </summary>
    public int StartPointNPC { get; private set; }
    /// <summary>
    /// 起始飞行点
    /// </summary>
    public int StartPoint { get; private set; }
    /// <summary>
    /// 中间途径点
    /// </summary>
    public List<int> MiddlePoint { get; private set; }
    /// <summary>
    /// 终点传送点
    /// </summary>
    public int EndPoint { get; private set; }
    /// <summary>
    /// 飞行路程属性加成
    /// </summary>
    public List<AttrInfo> NeedAttr { get; private set; }
    /// <summary>
    /// 解锁路线消耗技能点
    /// </summary>
    public int NeedSkillPoint { get; private set; }

    /// <summary>
    /// 航线开始表现
    /// </summary>
    public int StartEffect { get; private set; }
    /// <summary>
    /// 飞行时间
    /// </summary>
    public float RouteTime { get; private set; }
    /// <summary>
    /// 使用间隔CD
    /// </summary>
    public int RouteCD { get; private set; }
    /// <summary>
    /// 路线视角
    /// </summary>
    public List<PerspectiveData> Perspective { get; private set; }

    public void Init(JsonData jsonData)
    {
        FlyRouteID = (int)jsonData["FlyRouteID"];
        FlyRouteName = (string)jsonData["FlyRouteName"];
        StartPointNPC = (int)jsonData["StartPointNPC"];
        StartPoint = (int)jsonData["StartPoint"];
        // Holds only the comma-separated middle ids at this point; the start point is added to the
        // front further down.
        MiddlePoint = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["MiddlePoint"], ",");
        EndPoint = (int)jsonData["EndPoint"];
        // An empty attribute column gives an empty list instead of a parsed one, so NeedAttr is
        // never left null for callers that iterate it.
        if (string.IsNullOrEmpty((string)jsonData["NeedAttr"]))
        {
            NeedAttr = new List<AttrInfo>();
        }
        else
        {
            NeedAttr = Singleton<ToolManager>.Instance.ConvertStringToAttrInfoList((string)jsonData["NeedAttr"], ",", ":");
        }
        NeedSkillPoint = (int)jsonData["NeedSkillPoint"];
        StartEffect = (int)jsonData["StartEffect"];
        // The table stores milliseconds; for example 2500 becomes 2.5 seconds.
        RouteTime = (int)jsonData["RouteTime"] * 0.001f;
        RouteCD = (int)jsonData["RouteCD"];
        // Done after StartPoint is read, so the list runs start point first and then the middle
        // points in table order; EndPoint is not added to it.
        MiddlePoint.Insert(0, StartPoint);
        Perspective = new List<PerspectiveData>();
        // Segments are separated by ';' and the fields inside each segment by ','.
        string[] front = ((string)jsonData["Perspective"]).Split(new char[] { ';' }, StringSplitOptions.None);
        for (int i = 0; i < front.Length; i++)
        {
            string[] later = front[i].Split(",", StringSplitOptions.None);
            // An entry with at least eight fields also carries an offset; a shorter one is passed
            // with five fields and the offset falls back to zero, so every entry needs at least
            // five fields.
            if (later.Length >= 8)
                Perspective.Add(new PerspectiveData(later[0], later[1], later[2], later[3], later[4], later[5], later[6], later[7]));
            else
                Perspective.Add(new PerspectiveData(later[0], later[1], later[2], later[3], later[4]));
        }
        // Orders the views by start time so they can be read in time order; entries with the same
        // start time have no guaranteed order, because List.Sort is not stable.
        Perspective.Sort((a, b) => { return a.startTime.CompareTo(b.startTime); });
    }
}


/// <summary>
/// 视角信息
/// </summary>
public class PerspectiveData
{
    /// <summary>
    /// 视角开始时间
    /// </summary>
    public int startTime { get; private set; }
    /// <summary>
    /// 视角结束时间
    /// </summary>
    public int endTime { get; private set; }
    /// <summary>
    /// 视角位置
    /// </summary>
    public UnityEngine.Vector3 lookAtPos { get; private set; }
    /// <summary>
    /// 视角偏移
    /// </summary>
    public UnityEngine.Vector3 formPos { get; private set; }
    /// <summary>
    /// 是否为过渡视角
    /// </summary>
    public bool isTween { get; private set; }
    /// <summary>
    /// Each argument is integer text and int.Parse throws on anything else. Both positions are
    /// scaled by 0.0001, so "15000" becomes 1.5. The offset arguments default to "0", which gives a
    /// zero offset for five-field entries.
    /// </summary>
    public PerspectiveData(string sTime, string eTime, string lPosX, string lPosY, string lPosZ, string fPosX = "0", string fPosY = "0", string fPosZ = "0")
    {
        startTime = int.Parse(sTime);
        endTime = int.Parse(eTime);
        lookAtPos = new UnityEngine.Vector3(int.Parse(lPosX), int.Parse(lPosY), int.Parse(lPosZ)) * 0.0001f;
        formPos = new UnityEngine.Vector3(int.Parse(fPosX), int.Parse(fPosY), int.Parse(fPosZ)) * 0.0001f;
        // Only a view that starts at time 0 counts as a non-transition view; any other start time
        // marks it as a transition.
        isTween = startTime != 0 ? true : false;
    }
}
