/*
 * Draws PVP range areas on the map from client and server range data. It takes MapRangeCom items
 * from GetPointRange and hands all of them back in Clear. Each call appends to rangeList, so
 * ranges drawn earlier stay until Clear runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapRangePanel : MapPointBasePanel
{
    public List<MapRangeCom> rangeList = new List<MapRangeCom>();

    public void UpdataRange(bool selectedPvPC, bool selectedPvPS)
    {
        if (selectedPvPC) {
            MapRangeData mapRangeData = Singleton<ScenePVPEditorModel>.Instance.LoadSceneClientPVPData();
            SetPointToRange(mapRangeData);
        }

        if (selectedPvPS) {
            List<MapServerRangeData> rangeDataList = Singleton<ScenePVPEditorModel>.Instance.LoadSceneServerPVPData();
            SetServerToRange(rangeDataList);
        }
    }
    /// <summary>
    /// For each server range, a centre area at 0.4 alpha is drawn from centreR, followed by one
    /// area per point. For each point, x and y are the position and z is the radius.
    /// </summary>
    public void SetServerToRange(List<MapServerRangeData> rangeDataList)
    {
        for (int i = 0; i < rangeDataList.Count; i++) {
            MapServerRangeData rangeData = rangeDataList[i];
            var centreObj = this.GetPointRange();
            rangeList.Add(centreObj);
            centreObj.ShowServer(rangeData.centreR, (EnumPVPRange)rangeData.range, mapItemCom.mapScale,0.4f);
            this.SetPointPosToRange(centreObj, rangeData.centrePoint);
            for (int j = 0; j < rangeData.points.Count; j++) {
                var obj = this.GetPointRange();
                var junItem = rangeData.points[j];
                rangeList.Add(obj);
                obj.ShowServer(junItem.z, (EnumPVPRange)rangeData.range, mapItemCom.mapScale);
                SetPointPosToRange(obj, junItem);
            }
        }
    }
    /// <summary>
    /// Each client point is packed in a Quaternion: x and y are the position, z the width and w the
    /// range kind.
    /// </summary>
    public void SetPointToRange(MapRangeData rangeData)
    {
        for (int i = 0; i < rangeData.points.Count; i++) {
            MapRangeCom obj = this.GetPointRange();
            Quaternion el = rangeData.points[i];
            rangeList.Add(obj);
            obj.Show(el.z, (EnumPVPRange)((int)el.w), mapItemCom.mapScale);
            this.SetPointPosToRange(obj, new Vector3(el.x, el.y, 0));
        }
    }

    /// <summary>
    /// Flips y against the map image height, adds the current map offset, then scales. Example: pos
    /// (100, 50), offset (10, 20), image height 1024 and scale (0.5, 0.5) give ((100 + 10) * 0.5,
    /// (1024 - 50 - 20) * 0.5) = (55, 477).
    /// </summary>
    public void SetPointPosToRange(MapRangeCom point,Vector3 pos)
    {
        _tempPos.Set(pos.x + mapItemCom.curMapOffset.x, Singleton<MapManager>.Instance.MAP_IMG_SIZE.y - pos.y - mapItemCom.curMapOffset.y, 0);
        point.xy = _tempPos * mapItemCom.mapScale;
    }

    public override void Clear()
    {
        for (int i = 0; i < rangeList.Count; i++) {
            EnqueuePointRange(rangeList[i]);
        }
        rangeList.Clear();
    }

}
