/*
 * Shows the world map together with a territory mode. A territory button shows the current
 * territory phase and a countdown. The ctState controller switches between pages: 0 is the normal
 * map, 1 is territory info, 2 is KaiHuang info, 3 is the player's own territory and 4 is another
 * guild's territory. OnInitUIMid binds the widgets, OnCreate builds the detail views, OnShow
 * refreshes the button and map mode and requests the territory list, and OnHide stops the
 * countdown and hides every detail view. Map point clicks arrive as an OnClickWorldMapItem event
 * carrying a map code. That code is matched against the season's territory table and routed to
 * page 2, 3 or 4 by ownership. The handlers share _terriState, _curSelectedTerri and the single
 * _terriTimer.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using LGame;
using NetCmd;
using GameFramework;
using LitJson;

public class MapWorldMapSubView : UISubViewBase
{
    private MidMapWorldMapSubView _uiMid;
    private MapWorldCom mapWorldCom;
    /// <summary>
    /// Read once at init, then used by the debug queries and passed to the map in every OnShow.
    /// </summary>
    private int _seasonId;
    private TerriInfoView _terriInfoView;
    private TerriKaiHuangInfoView _terriKaiHuangInfoView;
    private TerriMyInfoView _terriMyInfoView;
    private TerriTheirInfoView _terriTheirInfoView;
    private TerriStrategyView _terriStrategyView;

    //debug component
    GButton _btnXY;
    GButton _btnLoad;
    GTextInput _tMapId;
    GTextInput _tMiniMapScale;
    GTextInput _tx;
    GTextInput _ty;
    GTextInput _tdScale;
    GTextInput _tdx;
    GTextInput _tdy;

    //领土相关
    Controller _btnState;
    GTextField _txtDes;
    GTextField _txtTime;
    /// <summary>
    /// At most one countdown is kept; StopTimer runs before any new one starts so two timers never
    /// drive OnTimer at once.
    /// </summary>
    Timer _terriTimer;
    /// <summary>
    /// Set by OnSelectMapItem and passed to the detail views on pages 2 to 4; it is null when the
    /// clicked map code matched no territory.
    /// </summary>
    TerritoryMeta _curSelectedTerri;
    /// <summary>
    /// Computed in UpdateBtnTerriTory and read by ShowDefaultMapMode, so the button must be
    /// refreshed before the map mode is reset.
    /// </summary>
    bool _isTerriOpen;
    EnumTerriModeState _terriState;//入口状态
    Controller _ctTerriState;//领资源点时出现的状态
    CommonMoneyBarCom _comMoneyBar;

    public override void OnInitUIMid()
    {
        _uiMid = new MidMapWorldMapSubView(view);

        mapWorldCom = _uiMid.objMap.GetChild("worldMap") as MapWorldCom;
        _seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();

        // The debug fields are assigned only in developer mode; OnClickLoad and OnClickXY are
        // reachable only through these buttons, so they never see null inputs.
        if (DeveloperMode.isEnable)
        {
            _btnXY = _uiMid.debugCom.GetChild("btnXY").asButton;
            _btnLoad = _uiMid.debugCom.GetChild("btnLoad").asButton;
            _tMapId = _uiMid.debugCom.GetChild("tMapId").asTextInput;
            _tMiniMapScale = _uiMid.debugCom.GetChild("tMiniMapScale").asTextInput;
            _tx = _uiMid.debugCom.GetChild("tx").asTextInput;
            _ty = _uiMid.debugCom.GetChild("ty").asTextInput;
            _tdScale = _uiMid.debugCom.GetChild("tdScale").asTextInput;
            _tdx = _uiMid.debugCom.GetChild("tdx").asTextInput;
            _tdy = _uiMid.debugCom.GetChild("tdy").asTextInput;

            _uiMid.debug.onClick.Add(OnClickDebug);
            _btnXY.onClick.Add(OnClickXY);
            _btnLoad.onClick.Add(OnClickLoad);
        }
        _uiMid.btnKaiHuangHelp.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Guildduplicate_Tip5");
        });
        _uiMid.btnTerriWarHelp.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip12");
        });
        _ctTerriState = _uiMid.comStateTip.GetController("ctTerriState");
    }

    public override void OnCreate(object obj = null)
    {
        _terriInfoView = new TerriInfoView();
        _terriInfoView.Awake(_uiMid.comTerritoryInfo);//领土信息
        _terriKaiHuangInfoView = new TerriKaiHuangInfoView(); //开荒信息界面
        _terriKaiHuangInfoView.Awake(_uiMid.comKaiHuang);
        _terriMyInfoView = new TerriMyInfoView(); //我的领土信息界面
        _terriMyInfoView.Awake(_uiMid.comMyTerritory);
        _terriTheirInfoView = new TerriTheirInfoView(); //他人领土信息界面
        _terriTheirInfoView.Awake(_uiMid.comTheirTerritory);
        _terriStrategyView = new TerriStrategyView(); //战略侦测
        _terriStrategyView.Awake(_uiMid.comStrategy);

        _uiMid.btnTerritory.onClick.Set(OnClickTerritory);
        _btnState = _uiMid.btnTerritory.GetController("ctState");
        _txtDes = _uiMid.btnTerritory.GetChild("txtDes").asTextField;
        _txtTime = _uiMid.btnTerritory.GetChild("txtTime").asTextField;
        _uiMid.ctState.onChanged.Set(OnCtStateChange); //切换状态
        _comMoneyBar = new CommonMoneyBarCom(_uiMid.comMoneyBar, new MoneyTypeInfo[] { Constant.MoneyType.GuildAoKeLaCoin, Constant.MoneyType.RadianceGuild });
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Must run before ShowDefaultMapMode, which depends on the _isTerriOpen value this call
        // sets.
        UpdateBtnTerriTory();
        ShowDefaultMapMode();
        mapWorldCom.SetSeasonId(_seasonId);
        ReqTerriInfo();
        _comMoneyBar.OnEnable();
    }

    public override void OnHide()
    {
        // Stopping the countdown here keeps OnTimer from writing into the button while the view is
        // hidden.
        StopTimer();
        _terriInfoView.Hide();
        _terriKaiHuangInfoView.Hide();
        _terriMyInfoView.Hide();
        _terriTheirInfoView.Hide();
        mapWorldCom.ClearSelect();
        _terriStrategyView.Hide();
        _comMoneyBar.OnDisable();
    }

    //------------------------debug----------------------
    private void OnClickDebug(EventContext context)
    {
        _uiMid.debug.visible = false;
        _uiMid.debugCom.visible = true;
    }

    /// <summary>
    /// Fills the debug inputs from the map record for this season and map code. Scales are shown as
    /// whole percents, so a Scale of 0.85 appears as "85". Offsets are truncated to int. int.Parse
    /// throws if the map id box is not numeric.
    /// </summary>
    private void OnClickLoad(EventContext context)
    {
        var mapcode = int.Parse(_tMapId.text);
        GameData data = new GameData();
        data["season"] = _seasonId;
        data["mapCode"] = mapcode;
        var meta = Singleton<DaoManager>.Instance.Query(DBName.WorldMapDB, data, false) as WorldMapMeta;
        if (meta == null) return;
        _tx.text = ((int)meta.Offset.X).ToString();
        _ty.text = ((int)meta.Offset.Y).ToString();
        _tMiniMapScale.text = ((int)(meta.Scale * 100)).ToString();
        _tdx.text = ((int)meta.DOffset.X).ToString();
        _tdy.text = ((int)meta.DOffset.Y).ToString();
        _tdScale.text = ((int)(meta.DScale * 100)).ToString();
    }

    /// <summary>
    /// Reverses OnClickLoad: percent inputs are multiplied by 0.01, so "85" becomes 0.85. The
    /// values are written into the WorldMapMeta returned by the query, then UpdateChars redraws the
    /// map with them.
    /// </summary>
    private void OnClickXY(EventContext context)
    {
        int mapcode = int.Parse(_tMapId.text);
        float x = float.Parse(_tx.text);
        float y = float.Parse(_ty.text);
        float scale = float.Parse(_tMiniMapScale.text) * 0.01f;
        float dx = float.Parse(_tdx.text);
        float dy = float.Parse(_tdy.text);
        float dscale = float.Parse(_tdScale.text) * 0.01f;
        GameData data = new GameData();
        data["season"] = _seasonId;
        data["mapCode"] = mapcode;
        var meta = Singleton<DaoManager>.Instance.Query(DBName.WorldMapDB, data, false) as WorldMapMeta;
        if (meta == null) return;
        meta.SetScaleOffset(scale, x, y);
        meta.SetDScaleOffset(dscale, dx, dy);
        mapWorldCom.UpdateChars();
    }

    //------------------------debug----------------------
    #region 领土部分

    /// <summary>
    /// 设置领土按钮显示状态
    /// </summary>
    private void UpdateBtnTerriTory()
    {
        // With no season the button is hidden and territory counts as closed, which makes
        // ShowDefaultMapMode force page 0.
        if (Singleton<SeasonModel>.Instance.GetCurSeason() <= 0)
        {
            _uiMid.btnTerritory.visible = false;
            _isTerriOpen = false;
            return;
        }
        int leftOpenTime = 0;
        // In the closed branch leftOpenTime is treated as an absolute server time: 1000100 with
        // server time 1000000 gives a 100-second countdown. In the open branch it is replaced by
        // the phase's remaining seconds.
        _isTerriOpen = Singleton<TerritoryModel>.Instance.GetIsFunTerriOpen(out leftOpenTime);

        if (_isTerriOpen)
        {
            _terriState = Singleton<TerritoryModel>.Instance.GetTerriModeState();
            // KaiHuang and RaidLock use button page 1. If TerritoryWar is already open, Tip13 is
            // shown and the method returns before any countdown starts; otherwise Tip3 is shown
            // and the countdown below still runs.
            if (_terriState == EnumTerriModeState.KaiHuang || _terriState == EnumTerriModeState.RaidLock)//开荒状态
            {
                _btnState.selectedIndex = 1;
                if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerritoryWar, false))
                {
                    _txtDes.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip13");
                    return;
                }
                else _txtDes.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip3");
            }
            else if (_terriState == EnumTerriModeState.Declare)
            {
                // Declare, DeclareLock and Battle share button page 2 and differ only in text; any
                // other open state leaves the button page and text unchanged.
                _btnState.selectedIndex = 2;
                _txtDes.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip5");
            }
            else if (_terriState == EnumTerriModeState.DeclareLock)
            {
                _btnState.selectedIndex = 2;
                _txtDes.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip6");
            }
            else if (_terriState == EnumTerriModeState.Battle)
            {
                _btnState.selectedIndex = 2;
                _txtDes.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip8");
            }
            leftOpenTime = Singleton<TerritoryModel>.Instance.GetTerriStateRemainTime(_terriState);//显示的领土倒计时
            if (leftOpenTime > 0)
            {
                StopTimer();
                _terriTimer = Singleton<TimeManager>.Instance.StartTimer(leftOpenTime, 1, OnTimer, true);
            }
        }
        else
        {
            // NotOpen makes OnTimer write the countdown into the button title instead of _txtTime.
            _terriState = EnumTerriModeState.NotOpen;

            StopTimer();

            if (leftOpenTime > 0)
            {
                _terriTimer = Singleton<TimeManager>.Instance.StartTimer(leftOpenTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer, true);
                // Page 0 is selected only when an opening time is known; otherwise the button
                // keeps its previous page.
                _btnState.selectedIndex = 0;
            }
        }
    }

    /// <summary>
    /// While time remains, the countdown goes to the button title for NotOpen, to TerriTory_47 for
    /// Declare and Battle, and to TerriTory_48 for DeclareLock. KaiHuang and RaidLock write
    /// nothing. At zero the timer is dropped and UpdateBtnTerriTory recomputes the phase, which may
    /// start the next phase's countdown.
    /// </summary>
    private void OnTimer(float leftTime, bool isEnd)
    {
        if (leftTime > 0)
        {
            using (zstring.Block())
            {
                if (_terriState == EnumTerriModeState.NotOpen)
                    _uiMid.btnTerritory.title = Singleton<TimeManager>.Instance.GetCountdownTime((int)leftTime, true, false);
                else if (_terriState == EnumTerriModeState.Declare)
                    _txtTime.text = LanguageManager.GetZFormat("TerriTory_47", Singleton<TimeManager>.Instance.GetCountdownTime((int)leftTime, true, false));
                else if (_terriState == EnumTerriModeState.DeclareLock)
                    _txtTime.text = LanguageManager.GetZFormat("TerriTory_48", Singleton<TimeManager>.Instance.GetCountdownTime((int)leftTime, true, false));
                else if (_terriState == EnumTerriModeState.Battle)
                    _txtTime.text = LanguageManager.GetZFormat("TerriTory_47", Singleton<TimeManager>.Instance.GetCountdownTime((int)leftTime, true, false));
            }
        }
        else
        {
            StopTimer();
            UpdateBtnTerriTory();
        }
    }

    private void StopTimer()
    {
        if (_terriTimer != null)
        {
            _terriTimer.Stop();
            _terriTimer = null;
        }
    }

    /// <summary>
    /// Page 0 returns the map to Normal mode and redraws the points. Pages 2 to 4 hand the current
    /// selection to their view. The strategy view is added on pages 3 and 4 only when TerriStrategy
    /// is open.
    /// </summary>
    private void OnCtStateChange()
    {
        if (_uiMid.ctState.selectedIndex == 0)
        {
            Singleton<TerritoryModel>.Instance.SetCurWorldMapMode(EnumWorldMapMode.Normal);
            mapWorldCom.UpdateChars();
        }
        else if (_uiMid.ctState.selectedIndex == 1)
        {
            _terriInfoView.Show();
        }
        else if (_uiMid.ctState.selectedIndex == 2)
        {
            _terriKaiHuangInfoView.Show(0, _curSelectedTerri);
        }
        else if (_uiMid.ctState.selectedIndex == 3)
        {
            _terriMyInfoView.Show(0, _curSelectedTerri);
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerriStrategy, false))
                _terriStrategyView.Show(0, _curSelectedTerri);
        }
        else if (_uiMid.ctState.selectedIndex == 4)
        {
            _terriTheirInfoView.Show(0, _curSelectedTerri);
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerriStrategy, false))
                _terriStrategyView.Show(0, _curSelectedTerri);
        }
    }

    //打开领土界面 点击
    private void OnClickTerritory()
    {
        // Entering territory mode needs the territory function open, the Season function open and
        // guild membership, checked in that order.
        int time;
        bool funOpen = Singleton<TerritoryModel>.Instance.GetIsFunTerriOpen(out time);
        bool seasonOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Season, false);

        if (funOpen && seasonOpen)//打开领土界面 前提 功能开放 && 赛季开放
        {
            bool hasGuild = Singleton<GuildModel>.Instance.HasGuild();
            if (!hasGuild)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_86");
                return;
            }
            // Switches to page 1 and Territory mode, then redraws so each map point picks up its
            // territory state.
            _uiMid.ctState.selectedIndex = 1;
            Singleton<TerritoryModel>.Instance.SetCurWorldMapMode(EnumWorldMapMode.Territory);
            mapWorldCom.UpdateChars();

            //红点去掉
            Singleton<TerritoryModel>.Instance.SetRemindState(true);
            // Red type 45 is the same type bound to the territory button in OnAddUIListener, so
            // this refresh clears the button's red dot.
            Singleton<RedManager>.Instance.UpdateRedType(45);

        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_1");
        }
    }

    /// <summary>
    /// obj is the int map code broadcast by MapWorldPointCom. Territory MapCode is stored as text
    /// and parsed for each row of the linear scan. If no row matches, the selection becomes null
    /// and the page stays as it was.
    /// </summary>
    private void OnSelectMapItem(object obj)//领土界面选中资源点
    {
        int mapcode = (int)obj;
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        if (curSeason <= 0)
            return;
        var terriList = (Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB) as TerritoryDao).QueryAllBySeason(curSeason);
        if (terriList.Count <= 0)
            return;
        _curSelectedTerri = null;
        for (int i = 0; i < terriList.Count; i++)
        {
            if (int.Parse(terriList[i].MapCode) == mapcode)  //命中领土资源点 从TerritoryMeta
            {
                _curSelectedTerri = terriList[i];
                break;
            }
        }
        if (_curSelectedTerri != null)
        {
            TerritoryInfo info = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(_curSelectedTerri.TerritoryId);//从服务器推送的信息
            // An owner of 0 or missing server info means the point is unclaimed and goes to page
            // 2. An owned point goes to page 3 when the owner is the player's guild, otherwise to
            // page 4.
            if (info != null && info.OwnerId > 0)
            {
                if (Singleton<GuildModel>.Instance.GetGuildId() == info.OwnerId)
                {
                    _uiMid.ctState.selectedIndex = 3;
                    // Called directly after setting the index so the view is refreshed with the
                    // new selection even when the page number did not change.
                    OnCtStateChange();
                }
                else
                {
                    _uiMid.ctState.selectedIndex = 4;
                    OnCtStateChange();
                }
            }
            else//开荒状态 选中后显示
            {
                _uiMid.ctState.selectedIndex = 2;
                OnCtStateChange();
            }
        }
    }

    /// <summary>
    /// Hidden on page 3 and shown again, the view returns to page 1. Pages 2 to 4 collapse to 1
    /// because they depend on a selection; changing the index fires OnCtStateChange through
    /// onChanged.
    /// </summary>
    private void ShowDefaultMapMode()  //切换时进行重置
    {
        if (!_isTerriOpen)//领土界面未开启
            _uiMid.ctState.selectedIndex = 0;

        if (_uiMid.ctState.selectedIndex == 0)
        {
            Singleton<TerritoryModel>.Instance.SetCurWorldMapMode(EnumWorldMapMode.Normal);
        }
        else
        {
            if (_uiMid.ctState.selectedIndex == 2 || _uiMid.ctState.selectedIndex == 3 || _uiMid.ctState.selectedIndex == 4)
            {
                _uiMid.ctState.selectedIndex = 1;
            }
            else
                OnCtStateChange();
            Singleton<TerritoryModel>.Instance.SetCurWorldMapMode(EnumWorldMapMode.Territory);
        }
    }

    private void ReqTerriInfo()
    {
        int leftOpenTime = 0;
        // The territory list is requested only while the territory function is open.
        if (!Singleton<TerritoryModel>.Instance.GetIsFunTerriOpen(out leftOpenTime))
            return;
        Singleton<TerritoryModule>.Instance.SendTerritoryOpt((int)EnumTdOptType.List);
    }

    #endregion

    /// <summary>
    /// Handles BackToNormalMap by returning to page 0 in Normal mode and redrawing the points.
    /// </summary>
    private void OnBackToNormalMap(object obj = null)
    {
        _uiMid.ctState.selectedIndex = 0;
        Singleton<TerritoryModel>.Instance.SetCurWorldMapMode(EnumWorldMapMode.Normal);
        mapWorldCom.UpdateChars();
    }

    private void OnBackToTerriInfo(object obj = null)
    {
        _uiMid.ctState.selectedIndex = 1;
    }

    /// <summary>
    /// Redraws the points with fresh territory data; the state tip shows page 1 only once
    /// TerritoryWar is open.
    /// </summary>
    private void OnTerriInfo(object obj = null)
    {
        mapWorldCom.UpdateChars();
        bool isOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerritoryWar, false);
        _ctTerriState.selectedIndex = isOpen ? 1 : 0;
    }

    private void UpdateMoneyBar(object obj = null)
    {
        _comMoneyBar.UpdateMoneyCount();
    }

    /// <summary>
    /// Each listener added here has a matching removal in OnRemoveUIListener with the same handler;
    /// the two lists must be kept in step.
    /// </summary>
    public override void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnClickWorldMapItem, OnSelectMapItem);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.BackToNormalMap, OnBackToNormalMap);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.BackToTerriInfo, OnBackToTerriInfo);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnTerriInfo, OnTerriInfo);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GuildMyGuildInfoChange, UpdateMoneyBar);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnTerritory, 45, 40, 0);
    }

    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnClickWorldMapItem, OnSelectMapItem);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.BackToNormalMap, OnBackToNormalMap);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.BackToTerriInfo, OnBackToTerriInfo);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnTerriInfo, OnTerriInfo);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.GuildMyGuildInfoChange, UpdateMoneyBar);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnTerritory);
    }
}
