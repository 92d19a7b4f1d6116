/*
 * Runs the team screen. OnCreate binds the buttons and the member list. When the panel is shown or
 * a TeamDataChange event arrives, everything is redrawn from TeamModel state. OnShow may first ask
 * the server to create the team or change its target to a TeamMeta passed in, then calls
 * UpdateView and UpdateCDRecruit. UpdateView reads the current target row from TeamDB to set
 * controllers, button visibility and the tower cost strip. It also works out the kick state again
 * from the last clicked cell. A timer shows the recruit cooldown and is stopped on disable or when
 * the cooldown ends.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using Module.Team;
public class TeamPanel : UIPanelBase
{
    public enum MatchType
    {
        Dungeon,
        Pvp,
    }

    /// <summary>
    /// Generated view wrapper built in OnInitUIMid; every other method reads it, so OnInitUIMid
    /// must run before OnCreate.
    /// </summary>
    private MidTeamPanel _midTeamPanel;
    private TeamMeta _meta;
    private MatchType _matchType;
    int _nextRecruitTime;
    /// <summary>
    /// Wrapper cache keyed by rendered list cell; entries are added on a cell's first render and
    /// never removed here, so a recycled cell keeps its TeamMebItem and only receives new data.
    /// </summary>
    private Dictionary<GComponent, TeamMebItem> _listResultItem;
    /// <summary>
    /// Cell the user last clicked; UpdateView uses it to decide the kick controller again after
    /// team data changes.
    /// </summary>
    private GComponent _listResultCurItem;
    /// <summary>
    /// Set in UpdateView from the target row's TypeValue, or 0 when that text is empty.
    /// </summary>
    private int _curDungeonId;
    int _DungeonValue;
    CommmonBgCom _commmonBgCom;

    GImage _cdImg;
    GTextField _cdText;
    /// <summary>
    /// Handle returned by TimeManager.StartTimer; null whenever no cooldown display is running, and
    /// KillCdTime stops and clears it.
    /// </summary>
    Timer _cdTimer;

    public override void OnInitUIMid()
    {
        _midTeamPanel = new MidTeamPanel(view);
        // Cooldown overlay children of the recruit button, looked up once so UpdateCDRecruit and
        // OnTimer can toggle them.
        _cdImg = _midTeamPanel.btnRecruit.GetChild("cdImg").asImage;
        _cdText = _midTeamPanel.btnRecruit.GetChild("cdText").asTextField;
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        _commmonBgCom = _midTeamPanel.imgBgCom.asCom as CommmonBgCom;
        _commmonBgCom.Init(this, "");

        // Created here, before any list render, because OnItemRender and OnClickItem index into
        // it.
        _listResultItem = new Dictionary<GComponent, TeamMebItem>();
        _midTeamPanel.btnSetTittle.onClick.Set(OnSetTittle);
        _midTeamPanel.btnRecruit.onClick.Set(OnRecruit);
        _midTeamPanel.btnOpenApply.onClick.Set(OnOpenApply);
        _midTeamPanel.btnChangeName.visible = false;
        _midTeamPanel.btnOpenDungeon.onClick.Set(OnOpenDungeon);
        _midTeamPanel.btnDungeonMacth.onClick.Set(OnDungeonMatch);
        _midTeamPanel.btnCancelMatch.onClick.Set(OnClickCancelMatch);
        _midTeamPanel.btnQuit.onClick.Set(OnQuit);
        _midTeamPanel.btnKick.onClick.Set(OnKick);
        // Called for each visible cell when UpdateView sets numItems.
        _midTeamPanel.listResult.itemRenderer = OnItemRender;
        _midTeamPanel.listResult.onClickItem.Set(OnClickItem);
        _matchType = MatchType.Dungeon;

        // 限时副本
        _midTeamPanel.limitEnterBtn.onClick.Set(OnClickLimitEnterBtn);
        // 生死塔副本
        _midTeamPanel.enterBtn.onClick.Set(OnClickEnterBtn);

        _midTeamPanel.allCostLoad.onClick.Set(OnClickAllCostLoad);
        _midTeamPanel.costLoad.onClick.Set(OnClickCostLoad);
        // Scrolling the wide member list refreshes the left and right arrow hints.
        _midTeamPanel.listResult.scrollPane.onScroll.Add(UpdateArrow);
    }

    void OnClickAllCostLoad(EventContext context)
    {
        // Looks up the current season stage's BloodDupId dungeon (stage number, then SeasonStageDB
        // row, then DuplicateDB row) and shows the tip for its TeamCost item; returns quietly if
        // the dungeon row is not found.
        int curStage = Singleton<SeasonModel>.Instance.GetCurStage();
        SeasonStageMeta seasonStageMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curStage) as SeasonStageMeta;
        DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, seasonStageMeta.BloodDupId) as DuplicateMeta;
        if (dungeonMeta == null) return;
        Singleton<ToolManager>.Instance.ShowItemTip(dungeonMeta.TeamCost.itemId, null);
    }

    void OnClickCostLoad(EventContext context)
    {
        // Same lookup as OnClickAllCostLoad, but the tip is for DuplicateCost, the item shown by
        // costLoad.
        int curStage = Singleton<SeasonModel>.Instance.GetCurStage();
        SeasonStageMeta seasonStageMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curStage) as SeasonStageMeta;
        DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, seasonStageMeta.BloodDupId) as DuplicateMeta;
        if (dungeonMeta == null) return;
        Singleton<ToolManager>.Instance.ShowItemTip(dungeonMeta.DuplicateCost.itemId, null);
    }

    void OnClickEnterBtn(EventContext context)
    {
        // Returns without entering when the BloodyTower function is not open; otherwise enters the
        // current stage's BloodDupId dungeon with 1 as the second argument, where the limited-time
        // button passes 2.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.BloodyTower)) return;
        int curStage = Singleton<SeasonModel>.Instance.GetCurStage();
        SeasonStageMeta seasonStageMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curStage) as SeasonStageMeta;
        DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, seasonStageMeta.BloodDupId) as DuplicateMeta;
        Singleton<DungeonModel>.Instance.EnterDungeon(dungeonMeta.DuplicateId, 1);
    }

    void OnClickLimitEnterBtn(EventContext context)
    {
        // Same gate and dungeon as OnClickEnterBtn; the only difference is the second argument, 2
        // instead of 1.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.BloodyTower)) return;
        int curStage = Singleton<SeasonModel>.Instance.GetCurStage();
        SeasonStageMeta seasonStageMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curStage) as SeasonStageMeta;
        DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, seasonStageMeta.BloodDupId) as DuplicateMeta;
        Singleton<DungeonModel>.Instance.EnterDungeon(dungeonMeta.DuplicateId, 2);
    }

    void OnSetTittle(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamTittleSetPanel);
    }

    void OnRecruit(EventContext context)
    {
        Singleton<TeamModel>.Instance.SendCaptainCall();
    }

    void OnOpenApply(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamApplyPanel);
    }

    void OnOpenDungeon(EventContext context)
    {
        // Reads the team's target row. It returns for DungeonValue 0, for tower targets, which use
        // their own enter buttons, and for team or devil targets whose function is not yet open.
        // Otherwise TypeValue is parsed as the dungeon id; for example, "1203" leads to
        // EnterDungeon(1203, 0).
        int idx = Singleton<TeamModel>.Instance.GetTargetIdx();
        TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, idx) as TeamMeta;
        if (meta.DungeonValue == 0)
            return;
        if (meta.DungeonValue == EnumTeamType.DungeonTower)
            return;
        if (meta.DungeonValue == EnumTeamType.DungeonTeam && !Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Duplication))
            return;
        if (meta.DungeonValue == EnumTeamType.DungeonDevil && !Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Epic))
            return;
        Singleton<DungeonModel>.Instance.EnterDungeon(int.Parse(meta.TypeValue), 0);
    }
    void OnDungeonMatch(EventContext context)
    {
    }

    void OnClickCancelMatch(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowLineTip("功能未开启");
    }
    void OnQuit(EventContext context)
    {
        // Only sends the request; the panel changes when the resulting team events arrive.
        Singleton<TeamModel>.Instance.SendLeaveTeam();
    }

    void OnKick(EventContext context)
    {
        // The list's selected index is used as the member index; OnShow sets it to -1, and the
        // null check covers an index with no member.
        TeamMemberInfo info = Singleton<TeamModel>.Instance.GetTeamMebInfoByIndex(_midTeamPanel.listResult.selectedIndex);
        if (info != null)
        {
            Singleton<TeamModel>.Instance.SendKickTeam(info.PlayerId, info.PlayerName);
        }
    }

    /// <summary>
    /// On a cell's first render, creates and Awakes its TeamMebItem. Every render then calls Show
    /// and SetData(index), so a reused cell shows the member at its new index.
    /// </summary>
    void OnItemRender(int index, GObject item)
    {
        GComponent com = item as GComponent;
        if (com != null)
        {
            if (_listResultItem.ContainsKey(com) == false)
            {
                _listResultItem.Add(com, new TeamMebItem());
                _listResultItem[com].Awake(com);
            }
            _listResultItem[com].Show();
            _listResultItem[com].SetData(index);
        }
    }

    void OnClickItem(EventContext context)
    {
        // Kick state is reset to 0 first, then set to 1 only for a leader clicking a filled cell
        // that is not their own. A click on another member also opens that player's tips, found
        // through the wrapper's stored index.
        _listResultCurItem = (context.data as GComponent);
        _midTeamPanel.ckick.selectedIndex = 0;
        TeamMebItem showItem;
        if (_listResultCurItem != null && _listResultItem.TryGetValue(_listResultCurItem, out showItem))
        {
            if (showItem.HasMeb() && Singleton<TeamModel>.Instance.IsTeamLeader() && showItem.IsMe() == false)
            {
                _midTeamPanel.ckick.selectedIndex = 1;
            }
            if (showItem.IsMe() == false)
            {
                TeamMemberInfo teamMebInfo = Singleton<TeamModel>.Instance.GetTeamMebInfoByIndex(showItem._data);
                if (teamMebInfo != null)
                {
                    Singleton<ToolManager>.Instance.ShowPlayerTips(teamMebInfo.Job, teamMebInfo.Sex, teamMebInfo.PlayerName, teamMebInfo.Level);
                }
            }
        }
    }

    private void UpdateView(object obj = null)
    {
        // cUi index: 0 for a leader with voice off, 1 for a leader with voice on, 2 for any
        // non-leader.
        if (Singleton<TeamModel>.Instance.IsTeamLeader())
        {
            if (Singleton<TeamModel>.Instance.IsOpenVoice())
            {
                _midTeamPanel.cUi.selectedIndex = 1;
            }
            else
            {
                _midTeamPanel.cUi.selectedIndex = 0;
            }
        }
        else
        {
            _midTeamPanel.cUi.selectedIndex = 2;
        }

        UpdateRed();

        _midTeamPanel.labTittle.text = Singleton<TeamModel>.Instance.GetTeamNameByType(3);
        _midTeamPanel.labTeamName.text = Singleton<TeamModel>.Instance.GetTeamNameByType(1);
        int idx = Singleton<TeamModel>.Instance.GetTargetIdx();
        // Only a positive target index updates the dungeon fields and buttons; with no target they
        // keep their earlier values.
        if (idx > 0)
        {
            TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, idx) as TeamMeta;
            if (meta != null)
            {
                if (string.IsNullOrEmpty(meta.TypeValue))
                {
                    _curDungeonId = 0;
                }
                else
                {
                    _curDungeonId = int.Parse(meta.TypeValue);
                }
                _DungeonValue = (int)meta.DungeonValue;
                _midTeamPanel.cMatch.selectedIndex = meta.ShowMatch ? 1 : 0;
                // The open-dungeon button needs a leader, non-empty BtnValue text, and a target
                // row other than Idx 20 or 21; its title is that BtnValue.
                _midTeamPanel.btnOpenDungeon.visible = Singleton<TeamModel>.Instance.IsTeamLeader() && !string.IsNullOrEmpty(meta.BtnValue) && meta.Idx != 20 && meta.Idx != 21;
                _midTeamPanel.btnOpenDungeon.title = meta.BtnValue;

            }
        }

        int maxNum = Singleton<TeamModel>.Instance.GetMaxTeamMember();
        _midTeamPanel.listResult.numItems = maxNum;
        // Layout switch at five slots: for example, maxNum 5 gives index 0 with no arrows, and
        // maxNum 8 gives index 1 and an arrow update.
        _midTeamPanel.ctMembers.selectedIndex = maxNum <= 5 ? 0 : 1;
        if (maxNum > 5)
        {
            UpdateArrow();
        }
        // Kick UI (ckick 1) needs all of these: the selected cell holds a member, the viewer is
        // leader, and that cell is not the viewer's own.
        if (_listResultCurItem != null)
        {
            TeamMebItem showItem;
            if (_listResultItem.TryGetValue(_listResultCurItem, out showItem) && showItem.HasMeb() && Singleton<TeamModel>.Instance.IsTeamLeader() && !showItem.IsMe())
            {
                _midTeamPanel.ckick.selectedIndex = 1;
            }
            else
            {
                _midTeamPanel.ckick.selectedIndex = 0;
            }
        }
        else
        {
            _midTeamPanel.ckick.selectedIndex = 0;
        }
        // Hidden by default; shown only to a leader whose target has a TypeValue or is the tower.
        _midTeamPanel.btnRecruit.visible = false;
        if (idx > 0)
        {
            TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, idx) as TeamMeta;
            if (meta != null)
            {
                _midTeamPanel.btnRecruit.visible = Singleton<TeamModel>.Instance.IsTeamLeader() && (!string.IsNullOrEmpty(meta.TypeValue) || meta.DungeonValue == EnumTeamType.DungeonTower);
            }
        }

        UpdateDungeonTower();
    }

    /// <summary>
    /// Becomes true on the first arrow update in the wide layout and is not reset in this class, so
    /// only that first call forces the default arrows.
    /// </summary>
    bool _isInited = false;
    void UpdateArrow()
    {
        // Narrow layout has no scrolling, so arrows are left alone.
        if(_midTeamPanel.ctMembers.selectedIndex == 0)return;

        if(!_isInited)
        {
            _isInited = true;
            _midTeamPanel.imgRight.visible = true;
            _midTeamPanel.imgLeft.visible = false;
            return;
        }
        
        // Left arrow shows once scrolled past the start; right arrow hides at the right edge.
        _midTeamPanel.imgLeft.visible = _midTeamPanel.listResult.scrollPane.posX>0;
        _midTeamPanel.imgRight.visible = !_midTeamPanel.listResult.scrollPane.isRightMost;
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        // obj, when given, is a TeamMeta to target. With no team, a create request is sent using
        // its Idx and Level. With a team on another target, a change request keeps the current
        // auto-join, guild and password settings. Server replies come back later as TeamDataChange
        // events.
        _meta = null;
        if (obj != null)
        {
            _meta = obj as TeamMeta;
            if (Singleton<TeamModel>.Instance.HasTeam() == false)
            {
                Singleton<TeamModule>.Instance.SendCreateTeam(_meta.Idx, _meta.Level, true);
            }
            else
            {
                var curTeam = Singleton<TeamModel>.Instance.GetTeamInfo();
                if (curTeam.TeamTargetIdx != _meta.Idx)
                {
                    Singleton<TeamModule>.Instance.SendChangeTeam(_meta.Idx, _meta.Level, curTeam.IsAutoJoin == 1, curTeam.IsGuild == 1, curTeam.Pwd);
                }
            }
        }
        // Clears selection before drawing, so OnKick finds no member until the user picks one.
        _midTeamPanel.listResult.selectedIndex = -1;
        UpdateView();
        UpdateCDRecruit();
    }

    /// <summary>
    /// Also runs on bag changes, so the owned counts stay current. For a tower target it shows both
    /// cost items as "need/owned"; for example, cost 2 with 5 in the bag reads "2/5".
    /// </summary>
    void UpdateDungeonTower(object obj = null)
    {
        int idx = Singleton<TeamModel>.Instance.GetTargetIdx();
        if (idx != 0)
        {
            TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, idx) as TeamMeta;
            if (meta.DungeonValue == EnumTeamType.DungeonTower)
            {
                _midTeamPanel.dungeonTower.visible = true;
                int curStage = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
                DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curStage) as DuplicateMeta;
                _midTeamPanel.allCostLoad.url = Singleton<ToolManager>.Instance.GetItemIconById(dungeonMeta.TeamCost.itemId);
                _midTeamPanel.allCostText.text = dungeonMeta.TeamCost.itemCount.ToString() + "/" + Singleton<ItemModel>.Instance.GetItemCount(dungeonMeta.TeamCost.itemId).ToString();
                _midTeamPanel.costLoad.url = Singleton<ToolManager>.Instance.GetItemIconById(dungeonMeta.DuplicateCost.itemId);
                _midTeamPanel.costText.text = dungeonMeta.DuplicateCost.itemCount.ToString() + "/" + Singleton<ItemModel>.Instance.GetItemCount(dungeonMeta.DuplicateCost.itemId).ToString();
            }
            else
            {
                _midTeamPanel.dungeonTower.visible = false;
            }
        }
        else
        {
            _midTeamPanel.dungeonTower.visible = false;
        }
    }

    public void UpdateCDRecruit(object obj = null)
    {
        // When TeamModule reports a recruit call, it shows the cooldown overlay and restarts the
        // timer. The old timer is killed first so repeated RecriteSucess events don't stack
        // timers.
        if (Singleton<TeamModule>.Instance.GetIsCalled())
        {
            _cdImg.visible = true;
            _cdText.visible = true;
            KillCdTime();
            _cdTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        }
        else
        {
            _cdImg.visible = false;
            _cdText.visible = false;
        }
    }

    void OnTimer(float arg1, bool arg2)
    {
        // Each tick reads the remaining seconds from TeamModule rather than counting locally; at 0
        // or below it stops the timer and hides the overlay.
        int second = Singleton<TeamModule>.Instance.GetCalledCd();
        if (second > 0)
        {
            _cdText.text = second.ToString();
        }
        else
        {
            KillCdTime();
            _cdText.visible = false;
            _cdImg.visible = false;
        }
    }

    void UpdateRed(object obj = null)
    {
        // Red dot only for a leader with pending applications.
        _midTeamPanel.imgRed.visible = Singleton<TeamModel>.Instance.IsTeamLeader() && Singleton<TeamModel>.Instance.HasApply();
    }

    public override void OnHide()
    {

    }

    public override void OnEnable()
    {

    }

    public override void OnDisable()
    {
        // Stops the cooldown timer when the panel is disabled; OnHide leaves it running.
        KillCdTime();
    }

    void KillCdTime()
    {
        if (_cdTimer != null)
        {
            _cdTimer.Stop();
            _cdTimer = null;
        }
    }

    public override void OnAddUIListener()
    {
        // Each listener added here is removed in OnRemoveUIListener with the same handler.
        AddListener(UIEventType.TeamDataChange, UpdateView);
        AddListener(UIEventType.TeamApplyListChange, UpdateRed);
        AddListener(UIEventType.RecriteSucess, UpdateCDRecruit);
        AddListener(UIEventType.OnBagChange, UpdateDungeonTower);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TeamDataChange, UpdateView);
        RemoveListener(UIEventType.TeamApplyListChange, UpdateRed);
        RemoveListener(UIEventType.RecriteSucess, UpdateCDRecruit);
        RemoveListener(UIEventType.OnBagChange, UpdateDungeonTower);
    }
}
