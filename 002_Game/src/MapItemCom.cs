/*
 * Draws a 2D map of the current scene: a map image plus eight point panels, each laying its own
 * layer of markers on top. Scene and game events arrive through the On* methods, which mostly
 * forward to one panel, while OnCharUpdate clears and rebuilds every panel in either full-map or
 * mini-map mode. World positions become map pixels in SetPointBasePos, and clicks go back the
 * other way in OnClickMap; both use the shared offset, map scale and MAP_IMG_SIZE.
 * ConstructFromXML must run first, since it binds the panels and gives each a back-reference to
 * this component, and a repeating timer from StartUpdate refreshes moving points.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class MapItemCom : GComponent
{
    public const string URL = "ui://Common/MapItemCom";

    /// <summary>
    /// Each panel's obj label is bound only in ConstructFromXML, so these panels cannot draw before
    /// that.
    /// </summary>
    public MapChallengerPanel challengerPanel = new MapChallengerPanel();
    public MapRangePanel rangePanel = new MapRangePanel();
    public MapCCharsPanel cCharsPanel = new MapCCharsPanel();
    public MapDotPanel dotPanel = new MapDotPanel();
    public MapPlayerTeamPanel playerTeamPanel = new MapPlayerTeamPanel();
    public MapPlayerGuidePanel playerGuidePanel = new MapPlayerGuidePanel();
    public MapSCharsPanel sCharsPanel = new MapSCharsPanel();
    public MapDupsPanel dupsPanel = new MapDupsPanel();

    private GComponent _objMap;
    private GLoader _mapImg;
    private Controller _ctStyle;

    /// <summary>
    /// Holds the same eight panels in a fixed order, with challengerPanel at index 0.
    /// OnClickHideIcon relies on that position, and OnClickMap tests clickable points in this
    /// order.
    /// </summary>
    private List<MapPointBasePanel> panels;

    /// <summary>
    /// Supplied from outside by SetMapShow and may stay null; ShowMap then only tracks the flag.
    /// </summary>
    private Controller _ctHideMap;
    bool _showMap;

    /// <summary>
    /// 地图数据刷新间隔时间计数
    /// </summary>
    private int UpdateInterval = 30;

    public enum CtHideMapValue
    {
        Show = 0,//显示
        Hide,//不显示
    }

    /// <summary>
    /// Setting false hides the map through _ctHideMap (index 1) and clears every panel's points.
    /// Setting true only shows the map; points must be rebuilt afterwards by OnCharUpdate.
    /// </summary>
    public bool ShowMap
    {
        get { return _showMap; }
        set
        {
            _showMap = value;
            if (_ctHideMap != null)
            {
                _ctHideMap.selectedIndex = _showMap ? (int)CtHideMapValue.Show : (int)CtHideMapValue.Hide;
            }
            //刷新地图时清空之前地图中的 角色 等类型的点
            if (!_showMap)
            {
                ClearCharPoints(PanelName.All);
            }
        }
    }

    /// <summary>
    /// Values match the ctStyle controller's indices: Map (0) makes OnCharUpdate do a full rebuild,
    /// MiniMap (1) the mini one.
    /// </summary>
    public enum CTStyle
    {
        Map,
        MiniMap
    }

    /// <summary>
    /// Picks the panel that ClearCharPoints empties; All has no case of its own, so it falls to the
    /// default branch that clears every panel.
    /// </summary>
    public enum PanelName
    {
        All,
        Range,
        CChars,
        Dot,
        Team,
        Guide,
        SChars,
        Dups,
        Challenger,
    }

    public MapItemCom()
    {
    }

    private Vector3 _tempPos = Vector3.zero;
    Vector2 _curMapOffset = Vector2.zero;
    /// <summary>
    /// Multiplies map-image coordinates into component pixels per axis; it is replaced from
    /// MapMeta.MapScale in UpdateMap or from the debug inputs.
    /// </summary>
    private Vector2 _mapScale = new Vector2(3, 3);
    /// <summary>
    /// Uniform scale applied to _objMap and every panel. It leaves 1 only when UseMapScale(true)
    /// was called before UpdateMap, or through the debug inputs.
    /// </summary>
    float _curMapDisplayScale = 1;

    /// <summary>
    /// Child names must exist in the package component. The panels list is built here, and then
    /// each panel receives this component so it can place points and read the scales.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        this._objMap = this.GetChild("objMap").asCom;
        this.challengerPanel.obj = this.GetChild("objChallenger").asLabel;
        this.rangePanel.obj = this.GetChild("objRange").asLabel;
        this.cCharsPanel.obj = this.GetChild("objCChars").asLabel;
        this.dotPanel.obj = this.GetChild("objDot").asLabel;
        this.playerTeamPanel.obj = this.GetChild("objPlayerTeam").asLabel;
        this.playerGuidePanel.obj = this.GetChild("objPlayerGuide").asLabel;
        this.sCharsPanel.obj = this.GetChild("objSChars").asLabel;
        this.dupsPanel.obj = this.GetChild("objDups").asLabel;

        this.panels = new List<MapPointBasePanel>() { this.challengerPanel, this.rangePanel, this.cCharsPanel, this.dotPanel,
            this.playerTeamPanel, this.playerGuidePanel, this.sCharsPanel, this.dupsPanel, };
        this._mapImg = this._objMap.GetChild("mapImg").asLoader;
        this._ctStyle = this.GetController("ctStyle");

        for (int i = 0; i < this.panels.Count; i++)
        {
            this.panels[i].SetMapItemCom(this);
        }
    }

    /// <summary>
    /// Behaves as a scene change with no event data.
    /// </summary>
    public void Show()
    {
        OnSceneChangeFinish(null);
    }

    /// <summary>
    /// Order matters: points are cleared first, then UpdateMap sets ShowMap and the scales that the
    /// later refreshes use. Without a minimap, ShowMap is false and OnCharUpdate does nothing. The
    /// two PVP buttons are read here, so SetCommonDebugCom has to run before this.
    /// </summary>
    public void OnSceneChangeFinish( object obj )
    {
        //换场景前先清空显示点
        ClearCharPoints(PanelName.All);

        UpdateMap();
        rangePanel.UpdataRange(_btnPVPClient.selected, _btnPVPServer.selected);
        // An Update event with objId 0 triggers a rebuild of all panels.
        OnCharUpdate(new UIEventParm.CharUpdate( UIEventParm.CharUpdate.OptType.Update, 0 ));

        dupsPanel.UpdateDupSpPoint();
    }

    private void UpdateMap()
    {
        MapMeta mapMeta = MapModel.Instance.mapmeta;

        if (mapMeta != null && _mapName != null)
        {
            _mapName.text = mapMeta.MapName;
        }

        // With no meta or no minimap path, the map is hidden and the image cleared, while scales
        // and offset keep their previous values.
        if (mapMeta == null || string.IsNullOrEmpty( mapMeta.MiniMapPath ))
        {
            ShowMap = false;
            this._mapImg.url = "";
            return;
        }
        ShowMap = true;
        _mapScale.Set(mapMeta.MapScale.x, mapMeta.MapScale.y);
        _curMapOffset = mapMeta.MiniMapOffset;
        // Without UseMapScale(true), the display scale keeps its previous value instead of taking
        // the meta's MiniMapScale.
        if (useMapScale)
        {
            _curMapDisplayScale = mapMeta.MiniMapScale;
        }

        this._mapImg.url = MapManager.Instance.GetMapUrl( mapMeta.MiniMapPath );

        // The same uniform scale goes to the map and to every panel, so markers stay aligned with
        // the image.
        Vector2 scale = Vector2.one * _curMapDisplayScale;
        _objMap.scale = scale;
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].obj.scale = scale;
        }
        // Debug fields show scales as percentages: a MapScale.x of 3 shows as 300, which OnClickXY
        // divides back by 100.
        if (_objDebug != null)
        {
            this._tMapScaleX.text = (_mapScale.x * 100).ToString();
            this._tMapScaleY.text = (_mapScale.y * 100).ToString();
            this._tMiniMapScale.text = (_curMapDisplayScale * 100).ToString();
            this._tx.text = _curMapOffset.x.ToString();
            this._ty.text = _curMapOffset.y.ToString();
        }
    }

    /// <summary>
    /// Converts a world position to map pixels. x is shifted by the offset, and world z becomes y
    /// flipped from the image's bottom edge; both are then multiplied by _mapScale, and world y is
    /// ignored. Example with MAP_IMG_SIZE.y 1024, offset (10,20) and scale (3,3): pos (100, _, 200)
    /// gives (110, 804), so xy is (330, 2412). A negative rotation, the default -1, sets rotation
    /// to 0.
    /// </summary>
    public void SetPointBasePos(MapPointBaseCom mapPointBase, Vector3 pos, float rotation = -1)
    {
        _tempPos.Set(
             pos.x + _curMapOffset.x,
             MapManager.Instance.MAP_IMG_SIZE.y - pos.z - _curMapOffset.y
             , 0f );
        mapPointBase.xy = _tempPos * _mapScale;

        if(rotation >= 0)
            mapPointBase.rotation = rotation;
        else
            mapPointBase.rotation = 0;
    }

    /// <summary>
    /// Scales a world-size range into pixels per axis; for example 50×20 with scale (3,3) becomes
    /// 150×60.
    /// </summary>
    public void SetPointObjRange( GObject gObject, float rangeX, float rangeY)
    {
        gObject.SetSize( rangeX * _mapScale.x, rangeY * _mapScale.y );
    }

    /// <summary>
    /// Hidden points are neither moved nor used for centering.
    /// </summary>
    public void SetPointPos(MapPointCom point, Vector3 pos, float rotation = -1)
    {
        if (point.isHide) return;

        SetPointBasePos(point, pos, rotation);

        //重新设置移动中心点
        if (_comMapParent != null && point.ctType.selectedIndex == 2)
        {
            // Centers the view on this point by subtracting its pixel position, times the panels'
            // scale, from half the parent size. For example, parent 400×300, point (330, 2412) and
            // scale 1 give (-130, -2262). That offset goes to _objMap and to all panels, so they
            // move together.
            Vector2 smallMapCenter = _comMapParent.size * 0.5f - point.xy * cCharsPanel.obj.scale;

            for (int i = 0; i < panels.Count; i++)
            {
                panels[i].obj.xy = smallMapCenter;
                _objMap.xy = smallMapCenter;
            }
        }
    }

    //全地图中点击移动
    private void OnClickMap(EventContext context)
    {
        // Reverses SetPointBasePos: local pixels are divided by _mapScale, the offset is removed
        // and y is flipped back to world z. With the same numbers, (330, 2412) returns to (100,
        // 200).
        Vector2 pos = _objMap.GlobalToLocal(context.inputEvent.position) / _mapScale;
        pos.x = pos.x - _curMapOffset.x;
        pos.y = MapManager.Instance.MAP_IMG_SIZE.y - _curMapOffset.y - pos.y;

        Vector3 worldPos = new Vector3(pos.x, 0, pos.y);
        // worldPos.y comes from the scene height at that spot. In SharePos mode, a height not
        // above 0 hides the share panel and shows a tip instead.
        worldPos.y = MapManager.Instance.GetHeightFromScene(worldPos, 200, 400);

        if (_optType == EnumMapClickOptType.Direct)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildDungeonInputView, 0, false, worldPos);
        }
        else if (_optType == EnumMapClickOptType.SharePos)
        {
            if (worldPos.y > 0)
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapSharePosView, 0, false, worldPos);
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.MapSharePosView, false);
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ChatTip_4");
            }
        }
        else
        {
            // Clickable points are tested in panel order, and the first one in range takes the
            // click and ends handling. Only when none matches does the character stop auto fight,
            // auto attack and follow, then pathfind to the clicked spot; dotPanel shows that
            // spot's integer x,z.
            foreach (MapPointBasePanel panel in panels)
            {
                List<MapPointBaseCom> listClick = panel.GetClickPointList();
                if (listClick == null) continue;

                for (int i = 0; i < listClick.Count; i++)
                {
                    if (listClick[i].isClick && Singleton<ToolManager>.Instance.CalcDistanceSquare(worldPos, listClick[i].ClickPos, true) < (listClick[i].ClickDis / _mapScale.x))
                    {
                        listClick[i].OnClickCall( context );
                        return;
                    }
                }
            }

            //点击地图移动
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
            MonoSingleton<AIManager>.Instance.StopFollow();
            Singleton<AIFindPathModel>.Instance.StartFindPath(worldPos, 0f, null, false, true, true, true, true, 100f);

            dotPanel.SetEndPosStr(string.Format("（{0},{1}）", (int)worldPos.x, (int)worldPos.z));

            Logger.Log(string.Format("#####点击坐标 {0},{1},{2}", worldPos.x, worldPos.y, worldPos.z));
        }
    }

    /// <summary>
    /// Runs UpDate every 0.05 s with no repeat limit until RemoveUpdate is called.
    /// </summary>
    public void StartUpdate()
    {
        Timers.inst.Add(0.05f, 0, this.UpDate);
    }
    public void RemoveUpdate()
    {
        Timers.inst.Remove(this.UpDate);
    }

    /// <summary>
    /// UpdateInterval starts at 30 and rises by one per tick, and it does not advance while the map
    /// is hidden. The hero updates when the counter ends in 4 or 9 (every 5 ticks, 0.25 s). Path,
    /// player, team and guide points update when it ends in 8 (every 10 ticks, 0.5 s). A value
    /// ending in 8 is 3 mod 5, so the branches never collide; the first hits are at 34 and 38.
    /// </summary>
    private void UpDate(object param)
    {
        if (!this.ShowMap)
            return;

        if (this.UpdateInterval % 5 == 4)
            this.sCharsPanel.UpdataHero(_txtPos);
        else if (this.ShowMap && this.UpdateInterval % 10 == 8)
        {
            this.OnPathUpdate();
            this.sCharsPanel.OnPointUpdate();
            this.playerTeamPanel.OnPointUpdate();
            this.playerGuidePanel.OnPointUpdate();
        }
        this.UpdateInterval++;
    }

    /// <summary>
    /// Chooses what OnClickMap does: Direct and SharePos open a panel with the world position, and
    /// any other value tests points and then pathfinds.
    /// </summary>
    EnumMapClickOptType _optType;
    public void SetClickOptType(EnumMapClickOptType type)
    {
        _optType = type;
    }
    /// <summary>
    /// 挑战副本安全区域刷新
    /// 该事件：副本类型修改  挑战副本选中改变 挑战副本地图资源加载成功
    /// </summary>
    /// <param name="obj"></param>
    public void OnChallengerSafeRangeUpdata(object obj = null)
    {
        challengerPanel.OnChallengerSafeRangeUpdata();
    }
    /// <summary>
    /// 挑战副本Stage刷新时
    /// </summary>
    /// <param name="obj"></param>
    public void OnChallengerStageUpdata(object obj)
    {
        challengerPanel.OnChallengerStageUpdata();
    }
    /// <summary>
    /// 挑战副本App刷新时
    /// </summary>
    /// <param name="obj"></param>
    public void OnChallengerBornIdxUpdata(object obj)
    {
        challengerPanel.OnChallengerBornIdxUpdata();
    }
    /// <summary>
    /// 任务接取状态刷新
    /// </summary>
    /// <param name="obj"></param>
    public void OnNpcTaskStateUpdate(object obj = null)
    {
        cCharsPanel.OnNpcTaskStateUpdate();
    }

    /// <summary>
    /// 多点寻路路径更新
    /// </summary>
    /// <param name="obj"></param>
    public void OnPathUpdate(object obj = null)
    {
        this.dotPanel.OnPathUpdate();
    }

    public void OnPointFocuStateChange(object obj)
    {
        this.sCharsPanel.OnPointFocuStateChange(obj);
    }

    /// <summary>
    /// 组队状态刷新
    /// </summary>
    /// <param name="obj"></param>
    public void OnTeamDataUpdate(object obj = null)
    {
        playerTeamPanel.UpdateEntityList();
        sCharsPanel.UpdateEntityList(MonoSingleton<CharManager>.Instance.GetAllPlayers());
    }
    /// <summary>
    /// 公会状态刷新
    /// </summary>
    /// <param name="obj"></param>
    public void OnGuildDataUpdate(object obj = null)
    {
        sCharsPanel.UpdateEntityList(MonoSingleton<CharManager>.Instance.GetAllPlayers());
    }
    /// <summary>
    /// 公会副本直通点更新
    /// </summary>
    /// <param name="obj"></param>
    public void OnGuildDupDirectUpdate(object obj = null)
    {
        dupsPanel.OnGuildDupDirectUpdate(obj);
    }
    /// <summary>
    /// 领地战集结点更新
    /// </summary>
    /// <param name="obj"></param>
    public void OnTerriWarUpdate(object obj = null)
    {
        dupsPanel.OnTerriWarUpdate(obj);
    }

    #region 刷新角色点
    /// <summary>
    /// Tells every panel which rebuild mode is in effect; it is set before any panel is refilled.
    /// </summary>
    private void SetIsFull( bool isFull)
    {
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].isFull = isFull;
        }
    }

    /// <summary>
    /// Mini rebuild: the same sequence as OnCharUpdateFull, except that isFull is false and the
    /// challenger stage is not refreshed. All panels are cleared together first, and each is
    /// cleared again right before it is refilled.
    /// </summary>
    public void OnCharUpdateMini()
    {
        SetIsFull(false);
        //先清除之前的点
        ClearCharPoints(MapItemCom.PanelName.All);
        //刷新地图安全区域
        challengerPanel.OnChallengerSafeRangeUpdata();

        //刷新地图点--人物站位时不必刷新 刷新地图上npc传送阵 副本门标点
        cCharsPanel.SetFortPoint();
        cCharsPanel.SetNpcPoint();
        cCharsPanel.SetTransPoint();

        playerTeamPanel.Clear();
        playerTeamPanel.SetPlayers();

        playerGuidePanel.Clear();
        playerGuidePanel.SetPlayers();

        sCharsPanel.Clear();
        sCharsPanel.SetPlayers();
        sCharsPanel.SetMonsters();
        sCharsPanel.UpdataHero();
    }

    /// <summary>
    /// Full-map rebuild, which also refreshes the challenger stage.
    /// </summary>
    public void OnCharUpdateFull()
    {
        SetIsFull(true);
        //先清除之前的点
        ClearCharPoints(MapItemCom.PanelName.All);
        //刷新地图安全区域
        challengerPanel.OnChallengerSafeRangeUpdata();
        challengerPanel.OnChallengerStageUpdata();

        //刷新地图点
        cCharsPanel.SetFortPoint();
        cCharsPanel.SetNpcPoint();
        cCharsPanel.SetTransPoint();

        playerTeamPanel.Clear();
        playerTeamPanel.SetPlayers();

        playerGuidePanel.Clear();
        playerGuidePanel.SetPlayers();

        sCharsPanel.Clear();
        sCharsPanel.SetPlayers();
        sCharsPanel.SetMonsters();
        sCharsPanel.UpdataHero();
    }

    /// <summary>
    /// obj must be a UIEventParm.CharUpdate, or the cast throws. objId 0 with Update rebuilds all
    /// panels in the ctStyle mode, and objId 0 with any other type does nothing. A non-zero objId
    /// updates only that entity in sCharsPanel. Nothing runs while the map is hidden.
    /// </summary>
    public void OnCharUpdate(object obj)
    {
        if (!ShowMap) return;

        UIEventParm.CharUpdate uiEvent = (UIEventParm.CharUpdate)obj;

        if (uiEvent.objId == 0)
        {
            if (uiEvent.optType == UIEventParm.CharUpdate.OptType.Update )
            {
                if (_ctStyle.selectedIndex == (int)CTStyle.Map)
                {
                    OnCharUpdateFull();
                }
                else
                {
                    OnCharUpdateMini();
                }
            }
        }
        else
        {
            sCharsPanel.OnCharUpdate(uiEvent.objId, uiEvent.optType );
        }
    }
    #endregion

    #region 地图参数设置和范围计算
    /// <summary>
    /// _mapName and _comMapParent are optional links set from outside; the code checks both for
    /// null before use.
    /// </summary>
    GTextField _mapName;
    GComponent _comMapParent;
    public void SetComMapParent(GComponent parent)
    {
        _comMapParent = parent;
    }

    public void SetMapName(GTextField title)
    {
        this._mapName = title;
    }

    GTextField _txtPos;
    public void SetTxtPos(GTextField txtPos)
    {
        this._txtPos = txtPos;
    }

    /// <summary>
    /// Read only in UpdateMap, so it must be set before the next scene change to take effect.
    /// </summary>
    bool useMapScale;
    public void UseMapScale( bool isUse)
    {
        this.useMapScale = isUse;
    }

    /// <summary>
    /// Only switches the controller; points follow the new style at the next objId 0 update.
    /// </summary>
    public void SetMapStyle(CTStyle cTStyle)
    {
        _ctStyle.selectedIndex = (int)cTStyle;
    }
    #endregion

    #region 点击设置
    public void SetOnClickMapFindPath()
    {
        this.onClick.Add( this.OnClickMap );
    }

    public void SetOnClick(EventCallback1 action ) 
    {
        onClick.Add(action);
    }

    #endregion

    #region 清除Point
    //清除该坐标组件上的点
    public void ClearCharPoints(PanelName panel)
    {
        switch (panel)
        {
            case PanelName.Challenger:
                this.challengerPanel.Clear();
                break;
            case PanelName.Range:
                this.rangePanel.Clear();
                break;
            case PanelName.CChars:
                this.cCharsPanel.Clear();
                break;
            case PanelName.Dot:
                this.dotPanel.Clear();
                break;
            case PanelName.Team:
                this.playerTeamPanel.Clear();
                break;
            case PanelName.Guide:
                this.playerGuidePanel.Clear();
                break;
            case PanelName.SChars:
                this.sCharsPanel.Clear();
                break;
            case PanelName.Dups:
                this.dupsPanel.Clear();
                break;
            default:
                for (int i = 0; i < this.panels.Count; i++)
                {
                    this.panels[i].Clear();
                }
                break;
        }
    }
    #endregion

    #region 坐标刷新
    /// <summary>
    /// 合击队员坐标刷新
    /// </summary>
    /// <param name="obj"></param>
    public void OnPlayerPosChange( object obj = null)
    {
        playerGuidePanel.UpdateEntityList();
        sCharsPanel.UpdateEntityList(MonoSingleton<CharManager>.Instance.GetAllPlayers());
    }
    #endregion

    public void OnHideChange(object obj)
    {
        this.sCharsPanel.OnHideChange(obj);
    }

    #region debug
    GComponent _objDebug;
    GTextInput _tMapScaleX;
    GTextInput _tMapScaleY;
    GTextInput _tMiniMapScale;
    GTextInput _tx;
    GTextInput _ty;
    GGraph _graphX;
    GGraph _graphY;

    GButton _btnPVPClient;
    GButton _btnPVPServer;
    GButton _btnPVPUpdate;
    GButton _btnHideIcon;

    /// <summary>
    /// Optional debug panel. It binds inputs for the scales and offset, turns graphX and graphY
    /// into draggable sliders for the offset, and wires btnXY to apply typed values. Once this is
    /// set, UpdateMap writes current values into the inputs.
    /// </summary>
    public void SetMainDebugCom( GComponent com)
    {
        _objDebug = com;
        _tMapScaleX = _objDebug.GetChild("tMapScaleX").asTextInput;
        _tMapScaleY = _objDebug.GetChild("tMapScaleY").asTextInput;
        _tMiniMapScale = this._objDebug.GetChild("tMiniMapScale").asTextInput;
        _tx = this._objDebug.GetChild("tx").asTextInput;
        _ty = this._objDebug.GetChild("ty").asTextInput;
        _graphX = _objDebug.GetChild("graphX").asGraph;
        _graphX.onDragStart.Set(OnTitleXDragStart);
        _graphX.onDragMove.Set(OnTitleXDragMove);
        _graphX.onDragEnd.Set(OnTitleXDragEnd);
        _graphX.draggable = true;
        _graphY = _objDebug.GetChild("graphY").asGraph;
        _graphY.onDragStart.Set(OnTitleYDragStart);
        _graphY.onDragMove.Set(OnTitleYDragMove);
        _graphY.onDragEnd.Set(OnTitleYDragEnd);
        _graphY.draggable = true;

        this._objDebug.GetChild("btnXY").onClick.Set(OnClickXY);
    }

    Vector2 _posDragStart;
    float _valueDragStart;
    /// <summary>
    /// Remembers the pointer position and the number in _tx; float.Parse throws if the field holds
    /// no number.
    /// </summary>
    private void OnTitleXDragStart(EventContext context)
    {
        this._posDragStart = context.inputEvent.position;
        _valueDragStart = float.Parse( _tx.text );
    }

    private void OnTitleXDragMove(EventContext context)
    {
        // The new offset x is the start value plus the horizontal drag in pixels, truncated. For
        // example, start 10 dragged 25.6 px gives 35, applied at once through OnClickXY.
        float deltaX = context.inputEvent.position.x - this._posDragStart.x;
        _tx.text = ((int)(_valueDragStart + deltaX)).ToString();
        OnClickXY();
    }

    private void OnTitleXDragEnd(EventContext context)
    {
        // Snaps the handle back to its fixed place so the next drag starts from there.
        _graphX.SetXY(0, 117);
    }

    private void OnTitleYDragStart(EventContext context)
    {
        this._posDragStart = context.inputEvent.position;
        _valueDragStart = float.Parse(_ty.text);
    }

    private void OnTitleYDragMove(EventContext context)
    {
        // Offset y is also driven by horizontal pointer movement, with the same rule as X.
        float deltaX = context.inputEvent.position.x - this._posDragStart.x;
        _ty.text = ((int)(_valueDragStart + deltaX)).ToString();
        OnClickXY();
    }

    private void OnTitleYDragEnd(EventContext context)
    {
        _graphY.SetXY(0, 146);
    }

    /// <summary>
    /// Affects later ShowMap changes; the current state is not pushed to it here.
    /// </summary>
    public void SetMapShow( Controller ctHideMap )
    {
        this._ctHideMap = ctHideMap;
    }

    /// <summary>
    /// Handlers are bound with Set, replacing earlier ones; all three PVP buttons share OnClickPVP,
    /// which reads the two toggles' states.
    /// </summary>
    public void SetCommonDebugCom(GComponent com)
    {
        _btnHideIcon = com.GetChild("btnHideIcon").asButton;
        _btnHideIcon.onClick.Set(OnClickHideIcon);

        _btnPVPClient = com.GetChild("btnPVPClient").asButton;
        _btnPVPServer = com.GetChild("btnPVPServer").asButton;
        _btnPVPUpdate = com.GetChild("btnPVPUpdate").asButton;
        _btnPVPClient.onClick.Set(OnClickPVP);
        _btnPVPServer.onClick.Set(OnClickPVP);
        _btnPVPUpdate.onClick.Set(OnClickPVP);
    }

    /// <summary>
    /// Scales are entered as percentages (300 becomes 3) and the offset as plain numbers. Every
    /// panel is then rescaled, and a full point rebuild places the markers with the new values.
    /// </summary>
    private void OnClickXY(EventContext context = null)
    {
        float valueX = float.Parse(_tx.text);
        float valueY = float.Parse(_ty.text);

        _mapScale.Set(
            float.Parse(_tMapScaleX.text) * 0.01f,
            float.Parse(_tMapScaleY.text) * 0.01f);

        _curMapDisplayScale = float.Parse(_tMiniMapScale.text) * 0.01f;
        _curMapOffset = new Vector2( valueX, valueY );

        Vector2 scale = Vector2.one * _curMapDisplayScale;
        _objMap.scale = scale;
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].obj.scale = scale;
        }

        OnCharUpdate( new UIEventParm.CharUpdate( UIEventParm.CharUpdate.OptType.Update, 0 ) );
    }

    // 行会与阵营领地点击回调
    private void OnClickPVP(EventContext context)
    {
        // Only the range panel is cleared and redrawn, using the client and server toggles as
        // flags.
        ClearCharPoints(PanelName.Range);
        rangePanel.UpdataRange(_btnPVPClient.selected, _btnPVPServer.selected);
    }

    // 关闭图标点击回调
    private void OnClickHideIcon(EventContext context)
    {
        // The loop starts at index 1, so challengerPanel stays visible while the other seven
        // follow the toggle.
        var showIcon = !_btnHideIcon.selected;
        for (int i = 1; i < panels.Count; i++)
        {
            panels[i].obj.visible = showIcon;
        }
    }
    #endregion

    #region MapInput

    /// <summary>
    /// Read-only access to the values that SetPointBasePos and OnClickMap use for conversion.
    /// </summary>
    public float curMapDisplayScale
    {
        get
        {
            return _curMapDisplayScale;
        }
    }

    public Vector2 curMapOffset
    {
        get
        {
            return _curMapOffset;
        }
    }

    public Vector2 mapScale
    {
        get
        {
            return _mapScale;
        }
    }

    #endregion
}
