/*
 * Runs the big world map panel. OnCreate takes the message list, the map area and its map item
 * component from the generated UI wrapper, and wires the command toggle, the share toggle and the
 * developer-only debug controls. Each show refreshes the map name, the season PvP tip and the area
 * scale and offset, starts the map item update loop, then lets UpdateUI choose a layout and a
 * click mode from guild, territory and share state. Hide stops the loop, clears points and closes
 * related panels. Game events mostly go straight to the map item or message list, through listener
 * lists that add and remove the same handlers.
 */
using System;
using FairyGUI;
using UnityEngine;

public class MapBigMapSubView : UISubViewBase
{
    /// <summary>
    /// Created in OnInitUIMid and read from OnCreate onward, so that hook must run before OnCreate.
    /// </summary>
    MidMapBigMapSubView _uiMid;

    MapMsgListCom mapMsgListCom;
    MapMsgAreaCom mapMsgAreaCom;
    MapItemCom mapItemCom;

    GButton _btnXY;
    GButton _btnCRange;
    GTextInput _tMiniMapScale;
    GTextInput _tx;
    GTextInput _ty;
    GGraph _graphX;
    GGraph _graphY;
    /// <summary>
    /// Delay handle for the monster refresh on MVP maps: it is created on the first character
    /// update and only reset after that.
    /// </summary>
    Timer _refashionMonsterHandel;
    public override void OnInitUIMid()
    {
        _uiMid = new MidMapBigMapSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        mapMsgListCom = _uiMid.msgListView as MapMsgListCom;
        mapMsgAreaCom = _uiMid.mapArea as MapMsgAreaCom;
        // The map item is reached through the area, so if mapArea is not a MapMsgAreaCom the cast
        // gives null and this line throws.
        mapItemCom = mapMsgAreaCom.mapItemCom;

        mapItemCom.SetOnClickMapFindPath();

        mapItemCom.SetCommonDebugCom(_uiMid.debugCom);

        _uiMid.btnOpenCommand.onClick.Set(OnClickBtnCommand);

        _uiMid.btnTogShare.onClick.Set(OnClickBtnTogShare);

        // The debug fields are set only here; UpdataUI checks the same flag before writing to
        // them, and the handlers that read them are registered only inside this block.
        if (DeveloperMode.isEnable)
        {
            _uiMid.debug.onClick.Add(OnClickDebug);
            _btnXY = _uiMid.debugCom.GetChild("btnXY").asButton;
            _btnCRange = _uiMid.debugCom.GetChild("btnCRange").asButton;
            _tMiniMapScale = _uiMid.debugCom.GetChild("tMiniMapScale").asTextInput;
            _tx = _uiMid.debugCom.GetChild("tx").asTextInput;
            _ty = _uiMid.debugCom.GetChild("ty").asTextInput;
            _graphX = _uiMid.debugCom.GetChild("graphX").asGraph;
            _graphX.onDragStart.Set(OnTitleXDragStart);
            _graphX.onDragMove.Set(OnTitleXDragMove);
            _graphX.onDragEnd.Set(OnTitleXDragEnd);
            _graphX.draggable = true;
            _graphY = _uiMid.debugCom.GetChild("graphY").asGraph;
            _graphY.onDragStart.Set(OnTitleYDragStart);
            _graphY.onDragMove.Set(OnTitleYDragMove);
            _graphY.onDragEnd.Set(OnTitleYDragEnd);
            _graphY.draggable = true;
            _btnXY.onClick.Add(OnClickXY);
            _btnCRange.onClick.Add(OnClickCheckRange);
        }
    }

    /// <summary>
    /// The X and Y handles share this drag state, and each drag start overwrites it.
    /// </summary>
    Vector2 _posDragStart;
    float _valueDragStart;

    private void OnTitleXDragStart(EventContext context)
    {
        _posDragStart = context.inputEvent.position;
        // float.Parse throws if the input holds text that is not a number.
        _valueDragStart = float.Parse(_tx.text);
    }

    private void OnTitleXDragMove(EventContext context)
    {
        // The offset moves one unit per pixel from the value at drag start. For example, a start
        // value of 120 with the pointer moved from x=300 to x=345 gives 165, truncated to an int
        // and applied at once through OnClickXY.
        float delata = context.inputEvent.position.x - _posDragStart.x;
        _tx.text = ((int)(_valueDragStart + delata)).ToString();
        OnClickXY(null);
    }

    private void OnTitleXDragEnd(EventContext context)
    {
        // Returns the handle to a fixed spot after the drag; the new value stays in the text
        // input.
        _graphX.SetXY(0, 59);
    }

    private void OnTitleYDragStart(EventContext context)
    {
        _posDragStart = context.inputEvent.position;
        _valueDragStart = float.Parse(_ty.text);
    }

    private void OnTitleYDragMove(EventContext context)
    {
        // Same arithmetic as the X handle, also driven by horizontal pointer movement.
        float delata = context.inputEvent.position.x - _posDragStart.x;
        _ty.text = ((int)(_valueDragStart + delata)).ToString();
        OnClickXY(null);
    }

    private void OnTitleYDragEnd(EventContext context)
    {
        _graphY.SetXY(0, 88);
    }

    public void UpdataUI()
    {
        mapItemCom.SetMapName(_uiMid.title);

        MapMeta meta = Singleton<MapModel>.Instance.mapmeta;
        // The season table is keyed by MapCode parsed as an int, so a non-numeric code throws
        // here.
        MapSeasonMeta mSeasonMeta = Singleton<DaoManager>.Instance.Query(DBName.MapSeasonDB, int.Parse(meta.MapCode)) as MapSeasonMeta;
        // The tip shows only when this map has a season entry and the current season is not in its
        // list; a map with no entry never shows it.
        _uiMid.pvpTips.visible = mSeasonMeta != null && !mSeasonMeta.Season.Contains(Singleton<SeasonModel>.Instance.GetCurSeason());

        mapMsgAreaCom.UpdataScaleOffest(meta.AreaScale, meta.AreaOffset);

        if (DeveloperMode.isEnable)
        {
            // The scale is shown as a percentage, and OnClickXY multiplies by 0.01 to reverse it.
            // For example, 0.75 becomes "75", which becomes 0.75 again.
            _tMiniMapScale.text = (meta.AreaScale * 100).ToString();
            _tx.text = meta.AreaOffset.x.ToString();
            _ty.text = meta.AreaOffset.y.ToString();
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // The map name, scale and offset are set before the update loop starts and before UpdateUI
        // sets the mode and points.
        UpdataUI();

        mapItemCom.ShowMap = true;
        mapItemCom.StartUpdate();

        UpdateUI(obj);

        MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/map_open.wav");

    }

    public override void OnHide()
    {
        mapItemCom.ShowMap = false;
        mapItemCom.RemoveUpdate();

        // Removes the static points that UpdateUI placed, so the next show does not stack them.
        mapItemCom.dupsPanel.ClearStaticMiniMapPoint();

        MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/map_close.wav");

        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GuildDungeonInputView, false);

        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.MapSharePosView, false);

        // The share toggle is turned off on hide, so each show starts outside share mode.
        _uiMid.btnTogShare.selected = false;
    }

    public void UpdateUI(object obj = null)
    {
        if (Singleton<MapModel>.Instance.IsMVPMap())
        {
            Singleton<MonsterSiegeModule>.Instance.SendMVPIsLandMonsterPos();
        }

        //这个大地图家族副本特有
        if ((Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon() || Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang() || Singleton<TerritoryModel>.Instance.IsInTerriWar())
            && Singleton<GuildDungeonModel>.Instance.IsHaveAuthority())
        {
            // Any boxed bool selects the command toggle, false as well as true; the value itself
            // is not read.
            if (obj != null && obj is bool)
            {
                _uiMid.btnOpenCommand.selected = true;
            }
            else
            {
                _uiMid.btnOpenCommand.selected = false;
            }
            // Layout 1 is used only in guild dungeon or territory states with authority, layout 0
            // otherwise; the share check below runs after this one, so layout 2 wins while
            // sharing.
            _uiMid.ctShowType.selectedIndex = 1;
        }
        else
        {
            //切换其他地图隐藏
            _uiMid.ctShowType.selectedIndex = 0;
            _uiMid.btnOpenCommand.selected = false;
        }
        if (_uiMid.btnTogShare.selected)
        {
            _uiMid.ctShowType.selectedIndex = 2;
        }


        EnumMapClickOptType clickOptType;

        // Sharing sets the mode while on; otherwise it comes from the command toggle.
        if (_uiMid.btnTogShare.selected)
        {
            clickOptType = EnumMapClickOptType.SharePos;
        }
        else if (_uiMid.btnOpenCommand.selected)
        {
            clickOptType = EnumMapClickOptType.Direct;
        }
        else
        {
            clickOptType = EnumMapClickOptType.Defalult;
        }

        // The click mode is set before Show, and the metas are initialised before the list shows.
        mapItemCom.SetClickOptType(clickOptType);
        
        mapItemCom.Show();

        mapMsgListCom.InitMetas();

        mapMsgListCom.Show();

        mapItemCom.dupsPanel.SetStaticMiniMapPoint();

        mapMsgAreaCom.UpdataExample();
    }

    public override void OnAddUIListener()
    {
        // Each handler added here has a matching removal in OnRemoveUIListener; both lists must
        // change together.
        AddListener(UIEventType.OnCharUpdate, OnCharUpdate);
        AddListener(UIEventType.OnFindPathUpdate, mapItemCom.OnPathUpdate);
        AddListener(UIEventType.OnNpcTaskStateUpdate, mapItemCom.OnNpcTaskStateUpdate);
        AddListener(UIEventType.OnMiniMapPointFocusChange, mapItemCom.OnPointFocuStateChange);
        AddListener(UIEventType.TeamDataChange, mapItemCom.OnTeamDataUpdate);
        AddListener(UIEventType.GuildMyGuildMebChange, mapItemCom.OnGuildDataUpdate);
        AddListener(UIEventType.MonsterInvadeNpcInfo, mapMsgListCom.UpdataMonsterSieges);
        // UpdateUI gets the event payload as obj, so after a scene change the command toggle is
        // selected only if that payload is a bool.
        AddListener(UIEventType.OnSceneChangeFinish, UpdateUI);
        AddListener(UIEventType.GuildDupDirectList, mapItemCom.OnGuildDupDirectUpdate);
        AddListener(UIEventType.DungeonStatusChange, OnDungeonStausChange);
        AddListener(UIEventType.TerriWarNpcChange, mapMsgListCom.UpdataTerriWarCrystal);
        AddListener(UIEventType.OnTerriWarInfo, mapItemCom.OnTerriWarUpdate);
        AddListener(UIEventType.OnPlayerPosChange, mapItemCom.OnPlayerPosChange);
        AddListener(UIEventType.ChallengerSafeRangeUpdata, mapItemCom.OnChallengerSafeRangeUpdata);
        AddListener(UIEventType.ChallengerStage, mapItemCom.OnChallengerStageUpdata);
        AddListener(UIEventType.ChallengerBornIdx, mapItemCom.OnChallengerBornIdxUpdata);
        AddListener(UIEventType.OnBuffHideChange, mapItemCom.OnHideChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnCharUpdate, OnCharUpdate);
        RemoveListener(UIEventType.OnFindPathUpdate, mapItemCom.OnPathUpdate);
        RemoveListener(UIEventType.OnNpcTaskStateUpdate, mapItemCom.OnNpcTaskStateUpdate);
        RemoveListener(UIEventType.OnMiniMapPointFocusChange, mapItemCom.OnPointFocuStateChange);
        RemoveListener(UIEventType.TeamDataChange, mapItemCom.OnTeamDataUpdate);
        RemoveListener(UIEventType.GuildMyGuildMebChange, mapItemCom.OnGuildDataUpdate);
        RemoveListener(UIEventType.MonsterInvadeNpcInfo, mapMsgListCom.UpdataMonsterSieges);
        RemoveListener(UIEventType.OnSceneChangeFinish, UpdateUI);
        RemoveListener(UIEventType.GuildDupDirectList, mapItemCom.OnGuildDupDirectUpdate);
        RemoveListener(UIEventType.DungeonStatusChange, OnDungeonStausChange);
        RemoveListener(UIEventType.TerriWarNpcChange, mapMsgListCom.UpdataTerriWarCrystal);
        RemoveListener(UIEventType.OnTerriWarInfo, mapItemCom.OnTerriWarUpdate);
        RemoveListener(UIEventType.OnPlayerPosChange, mapItemCom.OnPlayerPosChange);
        RemoveListener(UIEventType.ChallengerSafeRangeUpdata, mapItemCom.OnChallengerSafeRangeUpdata);
        RemoveListener(UIEventType.ChallengerStage, mapItemCom.OnChallengerStageUpdata);
        RemoveListener(UIEventType.ChallengerBornIdx, mapItemCom.OnChallengerBornIdxUpdata);
        RemoveListener(UIEventType.OnBuffHideChange, mapItemCom.OnHideChange);
    }

    public void OnCharUpdateCall()
    {

    }

    void OnClickDebug(EventContext context)
    {
        _uiMid.debug.visible = false;
        _uiMid.debugCom.visible = true;
    }

    /// <summary>
    /// Applies the three debug inputs to the map area: the scale input is a percentage, and x and y
    /// are the raw offset.
    /// </summary>
    void OnClickXY(EventContext context)
    {
        float x = float.Parse(_tx.text);
        float y = float.Parse(_ty.text);
        float scale = float.Parse(_tMiniMapScale.text) * 0.01f;
        mapMsgAreaCom.UpdataScaleOffest(scale, new Vector2(x, y));
    }

    void OnCharUpdate(object obj)
    {
        mapItemCom.OnCharUpdate(obj);
        if (Singleton<MapModel>.Instance.IsMVPMap())
        {
            // This is a debounce: several character updates within the five-frame delay lead to a
            // single monster refresh, because later calls reset the same timer.
            if (this._refashionMonsterHandel == null)
            {
                this._refashionMonsterHandel = Singleton<TimeManager>.Instance.DelayDoByFrame(5, this.mapMsgListCom.RefashionMonsters);
            }
            else
            {
                Singleton<TimeManager>.Instance.ReSetTimer(this._refashionMonsterHandel);
            }
        }
    }

    void OnClickBtnCommand()
    {
        // Reads the toggle after the click has flipped it, shows the matching tip, and sets Direct
        // or Default mode.
        EnumMapClickOptType clickOptType = EnumMapClickOptType.Defalult;
        if (_uiMid.btnOpenCommand.selected == true)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_28");
            clickOptType = EnumMapClickOptType.Direct;
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_29");
        }
        mapItemCom.SetClickOptType(clickOptType);

        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GuildDungeonInputView, false);
    }

    private void OnDungeonStausChange(object obj)
    {
        mapItemCom.dupsPanel.UpdateDupSpPoint();
    }
    void OnClickBtnTogShare()
    {
        EnumMapClickOptType clickOptType = EnumMapClickOptType.Defalult;
        if (_uiMid.btnTogShare.selected == true)
        {
            clickOptType = EnumMapClickOptType.SharePos;
            _uiMid.ctShowType.selectedIndex = 2;
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ChatTip_8");
        }
        else
        {
            clickOptType = EnumMapClickOptType.Defalult;
            // Turning share off restores the layout from before share mode. For example, layout 1,
            // then share on (2), then share off returns to 1.
            _uiMid.ctShowType.selectedIndex = _uiMid.ctShowType.previousIndex;
        }
        mapItemCom.SetClickOptType(clickOptType);
    }

    private void OnClickCheckRange()
    {
        ChallengerFortressSafeRangeData data = Singleton<ChallengerModel>.Instance.ChallengerFortressSafeRangeData;
        float range = data.Range;
        // Compares squared distances, so no square root is needed. For example, a range of 10
        // gives a limit of 100, and a squared distance of 150 logs "outside". A range of 0 or less
        // always logs "inside".
        if (data.Range > 0 && Singleton<ToolManager>.Instance.CalcDistanceSquare(MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), data.SafePoint) > (range * range))
        {
            Logger.Log($"角色处于圈外 playPos{MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos()} pointPos{data.SafePoint} range{data.Range}");
        }
        else
        {
            Logger.Log($"角色处于圈内 playPos{MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos()} pointPos{data.SafePoint} range{data.Range}");
        }
    }
}
