/*
 * Scrolling world map that places one point component per map from MapModel and shows an arrow
 * while more lies below. SetSeasonId rebuilds the points and the background only when the season
 * changes; for the same season it just refreshes the existing points. Each point is tied to the
 * ctPointSelect controller, with its index in sorted order as its page id.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using LitJson;
using UnityEngine;

/**世界地图 */
public class MapWorldCom : GComponent
{
    public const string URL = "ui://Map/MapWorldCom";

    private int _seasonId;
    private GLoader _icon;
    private Dictionary<int, MapWorldPointCom> _chars;
    private List<WorldMapData> metas;
    private Controller _ctPointSelect;
    private GImage _arrow;

    public override void ConstructFromXML(XML xml)
    {
        _arrow = this.GetChild("arrow").asImage;
        _icon = this.GetChild("icon").asLoader;
        _chars = new Dictionary<int, MapWorldPointCom>();
        _ctPointSelect = GetController("ctPointSelect");
        scrollPane.onScroll.Add(OnScroll);
    }

    private void OnScroll(EventContext context)
    {
        UpdataArrow();
    }

    private void UpdataArrow()
    {
        // The arrow shows while scrollingPosY plus viewHeight is below 1395: a view of 600 at
        // scroll 700 gives 1300 and shows it, while scroll 800 hides it. Its y follows the scroll
        // with a fixed 767 offset, so it keeps one place in the view.
        _arrow.visible = 1395 - scrollPane.viewHeight - scrollPane.scrollingPosY > 0;
        _arrow.SetXY(_arrow.x, scrollPane.scrollingPosY + 767);
    }
        

    public void SetSeasonId(int seasonId)
    {
        if (_seasonId == seasonId)
        {
            UpdateChars();
            return;
        }
        _seasonId = seasonId; 
        SetChars();
        SetMapBg();
        UpdataArrow();
    }

    public void UpdateChars()
    {
        foreach (var point in _chars.Values)
        {
            // A refresh passes null meta and data to each existing point instead of rebuilding it.
            point.SetData(null, null);
        }
    }

    private void SetMapBg()
    {
        SeasonMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, _seasonId) as SeasonMeta;
        if (meta == null)
        {
            return;
        }

        _icon.url = Singleton<MapModel>.Instance.GetWorldMapBgPath(meta.WorldMap);
    }

    private void SetChars()
    {
        // Old points are hidden and disposed before the dictionary is cleared, so a season change
        // never stacks two sets of points.
        foreach(var point in _chars.Values)
        {
            GObject comp = point;
            comp.visible = false;
            comp.Dispose();
        }
        _chars.Clear();

        metas = Singleton<MapModel>.Instance.GetWorldMapMetas();
        
        if (metas == null || metas.Count == 0)
        {
            return;
        }
        
        // Entries are sorted by their last meta: higher Offset.Y first, then lower Offset.X. Y 5
        // comes before Y 2, and with equal Y, X 1 comes before X 4.
        metas.Sort((a, b) =>
        {
            WorldMapMeta mateA = a.mates[^1];
            WorldMapMeta mateB = b.mates[^1];
            return -mateA.Offset.Y.CompareTo(mateB.Offset.Y) != 0 ? (-mateA.Offset.Y.CompareTo(mateB.Offset.Y)) : mateA.Offset.X.CompareTo(mateB.Offset.X);
        });
        
        for (int i = 0; i < metas.Count; i++)
        {
            WorldMapData data = metas[i];
            WorldMapMeta meta = data.mates[^1];
            MapWorldPointCom point = UIPackage.CreateObject("Map", Constant.WorldChars) as MapWorldPointCom;
            point.SetData(meta, data);
            // Points are keyed by MapCode through Add, which throws on a repeated code.
            _chars.Add(meta.MapCode, point);
            AddChild(point);
            point.relatedController = _ctPointSelect;
            // Controller page i selects the i-th point in sorted order, so the sort decides which
            // page maps to which point.
            point.relatedPageId = i.ToString();
        }
    }
    
    public void ClearSelect()
    {
        foreach(var point in _chars.Values)
        {
            point.HideCall();
        }
    }
}
