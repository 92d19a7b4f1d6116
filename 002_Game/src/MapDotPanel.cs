/*
 * Draws the auto-path as a trail of dots. OnPathUpdate reads the path from AIFindPathModel,
 * reverses it while dropping points with a negative x or z, and appends the hero's position. It
 * then resamples the points at a spacing set by the display scale. Every density-th sample, plus
 * the last one, gets a pooled marker with sequential ids from 0. Id 0 is the labelled TargetPoint.
 * Markers left over from a longer earlier path stay in dictPoints, parked off-screen. SetEndPosStr
 * relabels marker 0.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapDotPanel : MapPointBasePanel
{
    public Dictionary<long, MapPointCom> dictPoints = new Dictionary<long, MapPointCom>();
    public List<Vector3> path = new List<Vector3>();
    public List<Vector3> listPath = new List<Vector3>();
    private string _endPosStr = String.Empty;

    public void OnPathUpdate()
    {
        List<Vector3> paths = Singleton<AIFindPathModel>.Instance.GetPathPointList();
        if (paths.Count > 0)
        {
            path.Clear();
            listPath.Clear();
            // j runs from Count-1 down to 0, which reverses the list: with 3 points, j takes 2, 1,
            // 0.
            for (int i = 1; i < paths.Count + 1; i++)  // 去掉 -1 的车站节点
            {
                int j = paths.Count - i;
                if (!(paths[j].x < 0f) && !(paths[j].z < 0f))
                {
                    path.Add(paths[j]);
                }
            }

            // The hero's position ends up last, so listPath[0] comes from the last point of the
            // model's list.
            path.Add(MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());  //添加终点

            // Sample spacing is 5 divided by the display scale; a scale of 2 gives one sample per
            // 2.5 units.
            Singleton<MapManager>.Instance.SamplePointsAtDistance(path, 5 / this.mapItemCom.curMapDisplayScale, ref listPath);// 采样点

            int density = GetPathDensityByMapScale();
            int lastIndex = listPath.Count - 1;
            int index = 0;
            // Every existing dot is parked first, so dots not reused this round stay hidden
            // instead of showing a stale path.
            foreach (KeyValuePair<long, MapPointCom> pair in dictPoints)
            {
                pair.Value.SetXY(100000f, 100000f);
            }
            for (int i = 0; i < listPath.Count; i++)
            {
                // With density 3 and 10 samples (lastIndex 9), samples 0, 3, 6 and 9 get markers
                // with ids 0 to 3.
                if (i % density == 0 || i == lastIndex)
                {
                    MapPointCom point;
                    long pId = index++;
                    if (!dictPoints.TryGetValue(pId, out point))
                    {
                        point = GetPointCom();
                        dictPoints.Add(pId, point);
                    }
                    if (i > 0)
                    {
                        point.Show(pId, MapPointCom.CtType.PathPoint, false, "", ObjType.Unknown, "", false);
                    }
                    else
                    {
                        _endPosStr = string.Format("（{0},{1}）", (int)listPath[i].x, (int)listPath[i].z);
                        point.Show(pId, MapPointCom.CtType.TargetPoint, false, "", ObjType.Unknown, _endPosStr, false);
                        // Moves the target marker to the end of obj's child list so it draws above
                        // the path dots.
                        obj.SetChildIndex(point, obj.numChildren);
                    }
                    mapItemCom.SetPointPos(point, listPath[i]);
                }
            }
        }
        else
        {
            this.Clear();
        }
    }
    
    private int GetPathDensityByMapScale()
    {
        // density = ceil(3 / mapScale.x): a scale of 0.5 gives 6 and 2 gives 2. Any scale of 3 or
        // more gives 1, so every sample is shown.
        float pathDensity = Mathf.Ceil(1 / (mapItemCom.mapScale.x / 3f));
        return (int)pathDensity;
    }


    public override void Clear()
    {
        // Keys are only read here, and the dictionary is emptied after the loop, so enumeration is
        // never disturbed.
        foreach (var key in dictPoints.Keys)
        {
            this.EnqueuePointCom(dictPoints[key]);
        }
        dictPoints.Clear();

        _endPosStr = string.Empty;
    }

    public void SetEndPosStr(string v)
    {
        _endPosStr = v;
        MapPointCom com;
        // Id 0 is always the target marker when a path exists, so only its label is refreshed.
        if(dictPoints.TryGetValue(0, out com))
        {
            com.Show(0, MapPointCom.CtType.TargetPoint, false, "", ObjType.Unknown, _endPosStr);
        }
    }
}
