/*
 * Shows the player's challenger fortress team: level, team code, remaining strongholds, points, a
 * team experience bar, and one row per member with life marks, HP and online state. UpdateView
 * rebuilds everything and runs on show and on each team or player data event, while the points and
 * team-exp property observers refresh only their own fields. While the view is shown, a 0.3 s
 * timer re-reads life and HP for the rows during battle. Clicking a row toggles that row's action
 * controller, whose observe and follow buttons send a select-observe request or start following.
 * The click also locks the AI target on that member.
 */
using NetCmd;
using UnityEngine;
using FairyGUI;
using Module.Team;
using static PropertyData;

public partial class MainChallengerTeamView : UIViewBase
{
    private GTextField _textCTLevel;
    private GTextField _textPoint;
    private GTextField _textCTName;
    private GButton _btnCTTips;
    private GTextField _textLeftCTNum; //剩余据点
    private GList _listCTTeams;
    private GComponent _oldSelectObj;
    private GProgressBar _proBarTeamLvExp;

    public override void OnCreate(object obj = null)
    {
        _textCTLevel = view.GetChild("textCTLevel").asTextField;
        _textPoint = view.GetChild("textPoint").asTextField;
        _textCTName = view.GetChild("textCTName").asTextField;
        _btnCTTips = view.GetChild("btnCTTips").asButton;
        _textLeftCTNum = view.GetChild("textLeftCTNum").asTextField;
        _listCTTeams = view.GetChild("listCTTeams").asList;
        _proBarTeamLvExp = view.GetChild("proBarTeamLvExp").asProgress;
        _btnCTTips.onClick.Set(OnClickCTTips);
        _listCTTeams.itemRenderer = OnListCTTeamsRenderer;
        _listCTTeams.onClickItem.Set(OnClickListCTTeams);
    }

    private Timer _timer;
    private ChallengerFortressTeamMeta _curChallengerFortressTeamMeta = null;

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Started only when none exists, so showing the view again does not stack timers; OnHide
        // stops and clears it.
        if (_timer == null)
            _timer = TimeManager.Instance.StartTimer(0, 0.3f, OnTimer);
        UpdateView();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ChallengerFortressTeamUpdate, ChallengerFortressTeamUpdate);
        AddListener(UIEventType.ChallengerFortressPlayerDataUpdate, ChallengerFortressPlayerDataUpdate);
        AddListener(UIEventType.TeamDataChange, OnTeamDataChange);
        PropertyObserverManager.Instance.AddMineListener((int)PropCode.Attr_ChallengerPoints, OnChallengerPoints);
        PropertyObserverManager.Instance.AddMineListener((int)PropCode.Attr_ChallengerTeamExp, OnChallengerTeamExp);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ChallengerFortressTeamUpdate, ChallengerFortressTeamUpdate);
        RemoveListener(UIEventType.ChallengerFortressPlayerDataUpdate, ChallengerFortressPlayerDataUpdate);
        RemoveListener(UIEventType.TeamDataChange, OnTeamDataChange);
        PropertyObserverManager.Instance.RemoveMineListener((int)PropCode.Attr_ChallengerPoints,
            OnChallengerPoints);
        PropertyObserverManager.Instance.RemoveMineListener((int)PropCode.Attr_ChallengerTeamExp,
            OnChallengerTeamExp);
    }

    public override void OnHide()
    {
        // Clearing the cached team meta means the first exp-bar update after the next show has
        // nothing to compare against, so no exp or level-up tips appear for changes made while
        // hidden.
        _curChallengerFortressTeamMeta = null;
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }

    /// <summary>
    /// 团队Id格式化
    /// </summary>
    public static string FormatCode(uint number)
    {
        // Pads the number to at least two digits after the fixed prefix: 5 gives T.1005 and 123
        // gives T.10123.
        return string.Format("T.10{0:D2}", number);
    }

    /// <summary>
    /// 显示队伍信息
    /// </summary>
    public void UpdateView(object obj = null)
    {
        UpdateProBarTeamLvExp();
        _textCTLevel.text = LanguageManager.GetFormat("ChallengerText_1",
            ChallengerModel.Instance.TeamLevel.ToString());
        _textCTName.text = FormatCode(ChallengerModel.Instance.TeamNumber);
        _textLeftCTNum.text = LanguageManager.GetFormat("ChallengerText_2",
            ChallengerModel.Instance.LeftTeam.ToString());
        _textPoint.text = LanguageManager.GetFormat("ChallengerText_4",
            (int)HeroModel.Instance.GetIntProp(PropCode.Attr_ChallengerPoints));
        var memberInfoList = ChallengerModel.Instance.MemberInfoList;
        // A null member list empties the rows; otherwise setting numItems re-renders every row
        // through OnListCTTeamsRenderer.
        if (memberInfoList != null)
        {
            _listCTTeams.numItems = memberInfoList.Count;
        }
        else
        {
            _listCTTeams.numItems = 0;
        }
    }

    private void UpdateProBarTeamLvExp()
    {
        var serverCfg = ChallengerModel.Instance.GetChallengerFortressServerCfg();

        if (serverCfg == null)
            _proBarTeamLvExp.visible = false;
        else
        {
            var teamId = serverCfg.TeamID;
            var teamLevel = (int)ChallengerModel.Instance.TeamLevel;
            // The team meta is keyed by the server config's team id combined with the current team
            // level through ConvertId; a missing config or meta hides the bar.
            var challengerFortressTeamMeta =
                DaoManager.Instance.Query(DBName.ChallengerFortressTeamDB,
                    ChallengerFortressTeamDao.ConvertId (teamId, teamLevel)) as
                    ChallengerFortressTeamMeta;
            if (challengerFortressTeamMeta == null)
                _proBarTeamLvExp.visible = false;
            else
            {
                // The gain and level-up tips compare only against a meta cached by an earlier call
                // since the last OnHide.
                if (_curChallengerFortressTeamMeta != null)
                {
                    var oldVal = _proBarTeamLvExp.value;
                    // The bar still holds the previous exp, so the difference is the gain: with
                    // the bar at 40 and exp now 55, a tip for 15 is shown. A zero or negative
                    // difference shows no tip.
                    var curVal = HeroModel.Instance.GetIntProp(PropCode.Attr_ChallengerTeamExp) - oldVal;
                    if (curVal > 0)
                        ToolManager.Instance.ShowLineTip(
                            LanguageManager.GetFormat("ChallengerText_7", curVal));
                    // The level-up tip needs the same team id and a higher level than the cached
                    // meta.
                    if (challengerFortressTeamMeta.TeamID == _curChallengerFortressTeamMeta.TeamID)
                    {
                        if (challengerFortressTeamMeta.Level > _curChallengerFortressTeamMeta.Level)
                            ToolManager.Instance.ShowLineTip(LanguageManager.Get("ChallengerText_8"));
                    }
                }

                // The maximum is the current level's Experience, and the meta is cached for the
                // next comparison.
                _proBarTeamLvExp.max = challengerFortressTeamMeta.Experience;
                _proBarTeamLvExp.value = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_ChallengerTeamExp);
                _curChallengerFortressTeamMeta = challengerFortressTeamMeta;
            }
        }
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // Rows are refreshed only while the view is visible and the challenger model reports a
        // battle.
        if (!visible)
            return;

        if (!ChallengerModel.Instance.IsBattle())
            return;

        var memberInfos = ChallengerModel.Instance.MemberInfoList;
        for (int i = 0; i < memberInfos.Count; i++)
        {
            if (memberInfos[i] != null)
            {
                // Relies on row i showing member i, as the renderer fills rows by index; indexes
                // beyond the list's children are skipped.
                if (i >= 0 && i < _listCTTeams.numChildren)
                {
                    var cTeamMemberInfo = ChallengerModel.Instance.MemberInfoList[i];
                    if (cTeamMemberInfo != null)
                    {
                        var memberInfo = TeamModel.Instance.GetTeamMebInfoById(cTeamMemberInfo.PlayerID.ToString());
                        var child = _listCTTeams.GetChildAt(i).asCom;
                        // A member with no team-model entry, which the renderer may draw from
                        // HeroModel for the local player, is updated only when the list
                        // re-renders.
                        if (child is not null && memberInfo is not null)
                        {
                            UpdataData(cTeamMemberInfo, child);
                            UpdataHp(cTeamMemberInfo, memberInfo, child);
                        }
                    }
                }
            }
        }
    }

    private void ChallengerFortressPlayerDataUpdate(object obj)
    {
        UpdateView();
    }

    private void ChallengerFortressTeamUpdate(object obj)
    {
        UpdateView();
    }

    private void OnTeamDataChange(object obj)
    {
        UpdateView();
    }

    /// <summary>
    /// 显示团队说明
    /// </summary>
    private void OnClickCTTips(EventContext context)
    {
        var serverCfg = ChallengerModel.Instance.GetChallengerFortressServerCfg();

        if (serverCfg == null)
            return;

        var teamId = serverCfg.TeamID;
        var teamLevel = (int)ChallengerModel.Instance.TeamLevel;
        var challengerFortressTeamMeta =
            DaoManager.Instance.Query(DBName.ChallengerFortressTeamDB,
                ChallengerFortressTeamDao.ConvertId (teamId, teamLevel)) as
                ChallengerFortressTeamMeta;

        if (challengerFortressTeamMeta == null)
            return;

        // Opens the interface help whose id is the current team meta's TIPS field; with no config
        // or no meta, nothing opens.
        ToolManager.Instance.ShowInterfaceHelpById(challengerFortressTeamMeta.TIPS);
    }

    private void OnChallengerPoints(Property _)
    {
        _textPoint.text = LanguageManager.GetFormat("ChallengerText_4",
            (int)HeroModel.Instance.GetIntProp(PropCode.Attr_ChallengerPoints));
    }

    private void OnChallengerTeamExp(Property _)
    {
        UpdateProBarTeamLvExp();
    }

    private void OnListCTTeamsRenderer(int index, GObject item)
    {
        var com = item.asCom;
        var ctrlType = com.GetController("ctrlType");
        var imageLeader = com.GetChild("imageLeader").asImage;
        var textTitle = com.GetChild("textTitle").asTextField;
        var loaderJob = com.GetChild("loaderJob").asLoader;
        var textPlayerName = com.GetChild("textPlayerName").asTextField;
        var textTimer = com.GetChild("textTimer").asTextField;
        var textLineOut = com.GetChild("textLineOut").asTextField;
        var imageOver = com.GetChild("imageOver").asImage;
        var textOver = com.GetChild("textOver").asTextField;
        var imageLine = com.GetChild("imageLine").asImage;
        var cTeamMember = ChallengerModel.Instance.MemberInfoList[index];
        // Each row reads the member at its own index in MemberInfoList, so the list count set in
        // UpdateView must match that list.
        textTitle.text = LanguageManager.GetFormat("ChallengerText_5", cTeamMember.Pos.ToString());
        var memberId = cTeamMember.PlayerID.ToString();
        var memberInfo = TeamModel.Instance.GetTeamMebInfoById(memberId);
        if (memberInfo == null)
        {
            // Without a team entry, the row is drawn from HeroModel when the member id equals the
            // local player's id parsed as a ulong. Any other such member is shown offline with
            // null data, so OnClickListCTTeams ignores clicks on it.
            if (cTeamMember.PlayerID == ulong.Parse(HeroModel.Instance.GetPlayerId()))
            {
                imageLeader.visible = false;
                loaderJob.url = ToolManager.Instance.GetJobIconUrl(HeroModel.Instance.GetJob(true));
                textPlayerName.text = string.Format("{0} ({1})", HeroModel.Instance.GetHeroName(),
                    LanguageManager.GetFormat("Global_Lv", HeroModel.Instance.GetLevel()));
                UpdataData(cTeamMember, com);
                UpdataHp(cTeamMember, memberInfo, com);
            }
            else
            {
                item.data = null;
                imageLeader.visible = false;
                ctrlType.selectedIndex = (int)TeamMemState.OffLine;
            }
        }
        else
        {
            // Rows can be reused, so any row other than the selected one has its action controller
            // reset to 0.
            if (_oldSelectObj != null && _oldSelectObj != com)
            {
                com.GetController("cBtn").selectedIndex = 0;
            }

            // OnClickListCTTeams reads the member back from item.data.
            item.data = cTeamMember;
            // The leader image shows only when Captain equals 1.
            imageLeader.visible = memberInfo.Captain == 1;
            loaderJob.url = ToolManager.Instance.GetJobIconUrl(memberInfo.Job);
            textPlayerName.text = string.Format("{0} ({1})", memberInfo.PlayerName,
                LanguageManager.GetFormat("Global_Lv", memberInfo.Level));
            UpdataData(cTeamMember, com);
            UpdataHp(cTeamMember, memberInfo, com);
            var cBtn = com.GetController("cBtn");
            var _btnObTo = com.GetChild("btnObTo").asButton;
            // Set replaces the handler left by an earlier render of this row, so repeated renders
            // do not pile up click handlers.
            _btnObTo.onClick.Set(() =>
            {
                cBtn.selectedIndex = 0;
                ChallengerModule.Instance.SendChallengerFortressSelectObserve(cTeamMember.Pos);
            });
            var _btnFollowTo = com.GetChild("btnFollowTo").asButton;
            _btnFollowTo.onClick.Set(() =>
            {
                cBtn.selectedIndex = 0;
                OnBtnFollowToClick(memberInfo.PlayerId, memberInfo.PlayerName);
            });
        }
    }

    /// <summary>
    /// 看装备
    /// </summary>
    private void ClickLookPlayer(string playerName, string playerId)
    {
        CharModule.Instance.RequestRoleInfo(playerName, playerId);
    }

    /// <summary>
    /// 跟随队友
    /// </summary>
    private void OnBtnFollowToClick(string playerId, string playerName)
    {
        MonoSingleton<AIManager>.Instance.StartFollowTeamPlayer(playerId, playerName);
    }

    /// <summary>
    /// 角色点击事件
    /// </summary>
    private void OnClickListCTTeams(EventContext context)
    {
        if (context.data is GComponent c)
        {
            // Rows without member data, or whose member has no team-model entry, ignore the click.
            var challengerFortressTeamMember = c.data as ChallengerFortressTeamMember;
            if (challengerFortressTeamMember == null)
                return;
            var memberInfo =
                TeamModel.Instance.GetTeamMebInfoById(challengerFortressTeamMember.PlayerID.ToString());
            if (memberInfo == null)
                return;
            var cBtn = c.GetController("cBtn");
            // Any open row is closed first; clicking the row that was open only closes it, which
            // makes the click a toggle.
            if (_oldSelectObj != null)
            {
                _oldSelectObj.GetController("cBtn").selectedIndex = 0;
                if (_oldSelectObj == c)
                {
                    _oldSelectObj = null;
                    return;
                }
                else
                {
                    _oldSelectObj = null;
                }
            }

            // The local player's own row, matched by name, opens no actions, but the lock target
            // below is still set.
            if (memberInfo.PlayerName != HeroModel.Instance.GetHeroName())
            {
                _oldSelectObj = c;
                if (HeroModel.Instance.IsObMod())
                {
                    // In observe mode on a challenger map with LifeCount 1 or less, the controller
                    // goes to index 2; otherwise it goes to 1.
                    if (MapModel.Instance.IsChallengerMap()
                        && ChallengerModel.Instance.LifeCount <= 1)
                        cBtn.selectedIndex = 2;
                    else
                        cBtn.selectedIndex = 1;
                }
                else
                {
                    cBtn.selectedIndex = 1;
                }

                var _btnObTo = c.GetChild("btnObTo").asButton;
                _btnObTo.onClick.Set(() =>
                {
                    cBtn.selectedIndex = 0;
                    ChallengerModule.Instance.SendChallengerFortressSelectObserve(challengerFortressTeamMember.Pos);
                });
                var _btnFollowTo = c.GetChild("btnFollowTo").asButton;
                _btnFollowTo.onClick.Set(() =>
                {
                    cBtn.selectedIndex = 0;
                    OnBtnFollowToClick(memberInfo.PlayerId, memberInfo.PlayerName);
                });
            }

            // Runs for any member with a team entry, including the local player; the agent is
            // looked up by player id.
            var target = CharManager.Instance.GetAgentByPlayerId(memberInfo.PlayerId);
            MonoSingleton<AIManager>.Instance.SetLockTarget(target);
        }
    }

    public void UpdataData(ChallengerFortressTeamMember cTeamMember, GComponent com)
    {
        var ctrlType = com.GetController("ctrlType");
        var lifeCount = cTeamMember.LifeCount;
        // The index is 1 when the member has lives left and 0 otherwise.
        ctrlType.selectedIndex = lifeCount > 0 ? 1 : 0;
    }

    public void UpdataHp(ChallengerFortressTeamMember cTeamMember, TeamMemberInfo member, GComponent com)
    {
        var hp1 = com.GetChild("textHP_1").asTextField;
        var hp2 = com.GetChild("textHP_2").asTextField;
        var proHp = com.GetChild("proHp").asProgress;
        var lifeCount = cTeamMember.LifeCount;
        // With no lives, the texts are cleared, the bar is zeroed, and no HP source is read.
        if (lifeCount <= 0)
        {
            hp1.text = "";
            hp2.text = "";
            proHp.value = 0;
            return;
        }

        // The current life is not counted, so the marks show the spare lives. LifeCount 3 gives
        // left 2 and the text 11; LifeCount 6 gives left 5, shown as 1 and X5; LifeCount 1 gives
        // empty texts while HP still updates.
        var left = lifeCount - 1;
        if (left > 3)
        {
            hp1.text = "1";
            hp2.text = string.Format("X{0}", left);
        }
        else
        {
            var marks = "";
            for (int i = 0; i < left; i++)
            {
                marks += "1";
            }

            hp1.text = marks;
            hp2.text = "";
        }

        // With no team entry, only the local player, matched by id, gets an HP value; any other
        // member keeps the bar's previous value.
        if (member == null)
        {
            if (cTeamMember.PlayerID == ulong.Parse(HeroModel.Instance.GetPlayerId()))
            {
                proHp.value = HeroModel.Instance.heroData.GetHpPercent() * 100;
            }
        }
        else
        {
            // With a team entry, the local player is matched by name and uses its own HP percent,
            // scaled by 100 for the bar.
            if (HeroModel.Instance.GetHeroName() == member.PlayerName)
            {
                proHp.value = HeroModel.Instance.heroData.GetHpPercent() * 100;
            }
            else
            {
                var target = CharManager.Instance.GetAgentByPlayerId(member.PlayerId);
                // A live, undestroyed agent gives its current HP percent; otherwise the bar falls
                // back to the Hp from the team data.
                if (target != null && target.isDestroy == false)
                {
                    var data = target.GetComponent<ComProperty>(true).propertyData as PlayerPropertyData;
                    proHp.value = data.GetHpPercent() * 100;
                }
                else
                {
                    proHp.value = member.Hp;
                }
            }
        }
    }
}
