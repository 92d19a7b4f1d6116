/*
 * Shows a championship team panel in one of two modes chosen by the ctMode controller: index 0
 * lists the player's own team, and index 1 (observer mode) shows the two teams of the match being
 * watched, one per tab. In observer mode, ReqObTeamInfo records both team ids and sends one
 * team-info request per team. Each reply arrives through UpdateObTeam, which fills that team's
 * player list, and UpdateOb then renders the list for the selected tab. A timer started in OnShow
 * and stopped in OnHide drives OnTimer, which refreshes the support button's cooldown text and,
 * during a battle, the HP bars of the visible rows.
 */
using FairyGUI;
using GameFramework;
using LitJson;
using NetCmd;
using System.Collections.Generic;
using System;
using Module.Team;

/// <summary>
/// 竞技赛队伍界面
/// </summary>
public class MainChampionTeamView : UIViewBase
{
    GTextField _textPoint;
    GTextField _textCTName;
    GList _listCTTeams;
    /// <summary>
    /// Row whose cBtn controller was last switched to its action menu, or null when none is open;
    /// OnClickListCTTeams uses it to close the previous menu and to toggle the same row off.
    /// </summary>
    GComponent _oldSelectObj;
    Controller _ctMode;
    Timer _timer;
    /// <summary>
    /// Ids of the two teams in the observed match, set by ReqObTeamInfo; tab 0 maps to team A and
    /// tab 1 to team B throughout the class.
    /// </summary>
    uint _teamAId, _teamBId;
    /// <summary>
    /// Names from the latest team-info replies; UpdateOb only overwrites the title when these are
    /// non-empty.
    /// </summary>
    string _teamAName, _teamBName;
    GTextField _textObName;
    GList _listObTeams;
    /// <summary>
    /// Players of team A, replaced wholesale by UpdateObTeam and read by index in
    /// OnListObTeamsRenderer.
    /// </summary>
    private List<ChampionshipPlayerInfo> _playerList1 = new List<ChampionshipPlayerInfo>();
    /// <summary>
    /// Players of team B, the counterpart of _playerList1 for tab 1.
    /// </summary>
    private List<ChampionshipPlayerInfo> _playerList2 = new List<ChampionshipPlayerInfo>();
    Controller _ctTab;
    GButton _btnSupport;
    /// <summary>
    /// True while the support button shows a countdown, so UpdateSupportTimes restores the default
    /// title once when the cooldown ends rather than on every tick.
    /// </summary>
    bool _timeingSupport;

    public override void OnCreate(object obj = null)
    {
        _textPoint = this.view.GetChild("textPoint").asTextField;
        _textCTName = this.view.GetChild("textCTName").asTextField;
        _listCTTeams = this.view.GetChild("listCTTeams").asList;
        _ctMode = this.view.GetController("ctMode");

        _listCTTeams.itemRenderer = OnListCTTeamsRenderer;
        _listCTTeams.onClickItem.Set(OnClickListCTTeams);

        GComponent com = this.view.GetChild("comTeamOb").asCom;
        _textObName = com.GetChild("textObName").asTextField;
        _listObTeams = com.GetChild("listObTeams").asList;
        _listObTeams.itemRenderer = OnListObTeamsRenderer;

        _ctTab = com.GetController("ctTab");
        _ctTab.onChanged.Set(OnTabChanged);

        _btnSupport = view.GetChild("btnSupport").asButton;
        _btnSupport.onClick.Set(OnClickSupport);
    }

    /// <summary>
    /// Only allowed in observer mode, and only once the support cooldown (a server-time second
    /// value on the hero) has passed. The supported team is the one on the current tab.
    /// </summary>
    void OnClickSupport(EventContext context)
    {
        if (!Singleton<HeroModel>.Instance.IsObMod())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Championships_17");
            return;
        }

        int stime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ChampionshipSupportTime);
        if (stime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Championships_18", Singleton<TimeManager>.Instance.GetCountdownTime(stime)));
            return;
        }

        // Tab 0 picks team A, any other tab picks team B.
        uint teamId = _ctTab.selectedIndex == 0 ? _teamAId : _teamBId;

        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.Support, 0, 0, teamId, 0);
    }

    void OnTabChanged(EventContext context)
    {
        UpdateOb();
    }

    /// <summary>
    /// Reads from whichever player list matches the current tab, so numItems must have been set
    /// from that same list (UpdateOb does this) or the index can run past the list.
    /// </summary>
    void OnListObTeamsRenderer(int index, GObject item)
    {
        ChampionshipPlayerInfo playerInfo;
        if (_ctTab.selectedIndex == 0)
        {
            playerInfo = _playerList1[index];
        }
        else
        {
            playerInfo = _playerList2[index];
        }

        GLabel labItem = (GLabel)item;
        labItem.title = playerInfo.Name;

        GButton buttonOb = labItem.GetChild("btnOb").asButton;
        buttonOb.data = playerInfo.Id;
        // Set replaces any earlier handler, so a reused row does not stack click handlers; the
        // player id travels in the button's data.
        buttonOb.onClick.Set(OnClickBtnOb);
    }

    /// <summary>
    /// Requests to observe the clicked player on the current tab's team, at the model's current
    /// observe index. Clicking the player already observed sends nothing.
    /// </summary>
    void OnClickBtnOb(EventContext context)
    {
        ulong playerId = (ulong)(context.sender as GButton).data;
        uint teamId = _ctTab.selectedIndex == 0 ? _teamAId : _teamBId;
        ulong myObId = (ulong)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Observe);
        if (playerId == myObId)
        {
            return;
        }
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.Observe, 0, Singleton<ChampionshipsModel>.Instance.ObIndex, teamId, playerId);
    }

    /// <summary>
    /// The timer is created only if none exists, so showing the view again does not start a second
    /// one. The mode is picked from the hero's observer state each time the view opens.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        if (_timer == null)
        {
            _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.3f, OnTimer, true);
        }

        if (Singleton<HeroModel>.Instance.IsObMod())
        {
            _ctMode.selectedIndex = 1;
            ReqObTeamInfo();
        }
        else
        {
            _ctMode.selectedIndex = 0;
            UpdateView();
        }
    }

    public override void OnAddUIListener()
    {
        this.AddListener(UIEventType.TeamDataChange, OnTeamDataChange);
        this.AddListener(UIEventType.OnChampionshipsPlayerInfo, UpdateView);
        this.AddListener(UIEventType.OnChampionshipsObserveUpdate, ReqObTeamInfo);
        this.AddListener(UIEventType.OnChampionshipsTeamInfoACK, UpdateObTeam);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Observe, OnObserveChange);
    }

    /// <summary>
    /// Only switches into observer mode; leaving observer mode does not switch the controller back
    /// here.
    /// </summary>
    void OnObserveChange(PropertyData.Property property)
    {
        if (Singleton<HeroModel>.Instance.IsObMod())
        {
            _ctMode.selectedIndex = 1;
            ReqObTeamInfo();
        }
    }

    public override void OnRemoveUIListener()
    {
        this.RemoveListener(UIEventType.TeamDataChange, OnTeamDataChange);
        this.RemoveListener(UIEventType.OnChampionshipsPlayerInfo, UpdateView);
        this.RemoveListener(UIEventType.OnChampionshipsObserveUpdate, ReqObTeamInfo);
        this.RemoveListener(UIEventType.OnChampionshipsTeamInfoACK, UpdateObTeam);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_Observe, OnObserveChange);
    }

    /// <summary>
    /// Restores the support button's default title so a countdown does not linger while hidden.
    /// </summary>
    public override void OnHide()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
        this._btnSupport.title = LanguageManager.Get("Championships_19");
    }

    /// <summary>
    /// Turns a numeric team name into a display code by zero-padding it to at least two digits
    /// after a fixed prefix: "7" gives "T.1007" and "123" gives "T.10123". int.Parse throws if the
    /// name is not an integer.
    /// </summary>
    public static string FormatCode(string name)
    {
        return string.Format("T.10{0:D2}", int.Parse(name));
    }

    public void UpdateView(object obj = null)
    {
        // Without a team name there is nothing to show, and FormatCode would fail on it, so the
        // view is left as it was.
        if (string.IsNullOrEmpty(Singleton<ChampionshipsModel>.Instance.MyTeamName))
        {
            return;
        }
        _textCTName.text = FormatCode(Singleton<ChampionshipsModel>.Instance.MyTeamName);
        _textPoint.text = LanguageManager.GetFormat("ChallengerText_4", Singleton<ChampionshipsModel>.Instance.MyScore);

        List<TeamMemberInfo> teamMembers = Singleton<TeamModel>.Instance.GetTeamMebs();
        if (teamMembers != null)
        {
            // Setting numItems makes the list call OnListCTTeamsRenderer for each member index.
            _listCTTeams.numItems = teamMembers.Count;
        }
        else
        {
            _listCTTeams.numItems = 0;
        }
    }

    /// <summary>
    /// Looks up the battle of the current stage at the model's observe index. If there is none, the
    /// stored team ids stay unchanged and no request is sent.
    /// </summary>
    private void ReqObTeamInfo(object obj = null)
    {
        EnumChampionStage stage = Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage();
        ChampionshipBattleInfo stageInfo = Singleton<ChampionshipsModel>.Instance.GetChampionshipStageInfo(stage, Singleton<ChampionshipsModel>.Instance.ObIndex);
        if (stageInfo == null)
        {
            return;
        }
        _teamAId = stageInfo.TeamA.Id;
        _teamBId = stageInfo.TeamB.Id;
        // Two requests are sent, one per team; the replies come back separately through
        // UpdateObTeam.
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.ReqTeamInfo, (uint)stage, stageInfo.Index, _teamAId, 0);
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.ReqTeamInfo, (uint)stage, stageInfo.Index, _teamBId, 0);

    }

    /// <summary>
    /// Shows the name and player rows of the team on the current tab. When that team's name has not
    /// arrived yet, the previous title text is kept.
    /// </summary>
    public void UpdateOb(object obj = null)
    {
        if (_ctTab.selectedIndex == 0)
        {
            if (!string.IsNullOrEmpty(_teamAName))
            {
                _textObName.text = Singleton<ChampionshipsModel>.Instance.FormatTeamName(_teamAName);
            }
            _listObTeams.numItems = _playerList1.Count;
        }
        else
        {
            if (!string.IsNullOrEmpty(_teamBName))
            {
                _textObName.text = Singleton<ChampionshipsModel>.Instance.FormatTeamName(_teamBName);
            }
            _listObTeams.numItems = _playerList2.Count;
        }
    }

    /// <summary>
    /// Ignores replies that are not team info, belong to neither observed team, or arrive after
    /// observer mode has ended. If the reply is for the team currently being observed, its tab is
    /// selected first, which may also fire OnTabChanged. The list is then refreshed.
    /// </summary>
    void UpdateObTeam(object obj = null)
    {
        ChampionshipTeamInfo teamInfo = obj as ChampionshipTeamInfo;
        if (teamInfo == null)
        {
            return;
        }
        if (teamInfo.Id != _teamAId && teamInfo.Id != _teamBId)
        {
            return;
        }
        if (!Singleton<HeroModel>.Instance.IsObMod())
        {
            return;
        }
        if (teamInfo.Id == _teamAId)
        {
            if (Singleton<ChampionshipsModel>.Instance.ObTeamId == teamInfo.Id)
            {
                _ctTab.selectedIndex = 0;
            }
            _playerList1.Clear();
            _playerList1.AddRange(teamInfo.PlayerList);
            _teamAName = teamInfo.Name;
        }
        else if (teamInfo.Id == _teamBId)
        {
            if (Singleton<ChampionshipsModel>.Instance.ObTeamId == teamInfo.Id)
            {
                _ctTab.selectedIndex = 1;
            }
            _playerList2.Clear();
            _playerList2.AddRange(teamInfo.PlayerList);
            _teamBName = teamInfo.Name;
        }
        UpdateOb();
    }

    /// <summary>
    /// Cooldown text is refreshed on every tick, even when hidden or out of battle; the HP bars are
    /// updated only while the view is visible and a battle is running.
    /// </summary>
    private void OnTimer(float leftTime, bool isEnd)
    {
        UpdateSupportTimes();
        if (!this.visible || !Singleton<ChampionshipsModel>.Instance.IsBattle())
        {
            return;
        }

        if(_ctMode.selectedIndex == 0)
        {
            List<TeamMemberInfo> teamMembers = Singleton<TeamModel>.Instance.GetTeamMebs();
            for (int i = 0; i < teamMembers.Count; i++)
            {
                TeamMemberInfo member = teamMembers[i];
                // Rows are fetched by child position, so members beyond the list's current
                // children are skipped.
                if (i >= 0 && i < _listCTTeams.numChildren)
                {
                    GComponent content = _listCTTeams.GetChildAt(i).asCom;
                    if (content != null && member != null)
                    {
                        UpdataHp(member, content);
                    }
                }
            }
        }
        else
        {
            // Only the team on the current tab is refreshed, matching what OnListObTeamsRenderer
            // shows.
            List<ChampionshipPlayerInfo> obList = _ctTab.selectedIndex == 0 ? _playerList1 : _playerList2;
            for (int i = 0;  i < obList.Count; ++i)
            {
                ChampionshipPlayerInfo member = obList[i];
                if (i >= 0 && i < _listObTeams.numChildren)
                {
                    GComponent content = _listObTeams.GetChildAt(i).asCom;
                    if (content != null && member != null)
                    {
                        UpdataObHp(member, content);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the remaining cooldown in seconds on the support button. For example, with stime 30
    /// seconds ahead of server time, the count 30 is formatted into the title.
    /// </summary>
    void UpdateSupportTimes()
    {
        int stime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ChampionshipSupportTime);
        if (stime <= Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            if (_timeingSupport)
            {
                this._btnSupport.title = LanguageManager.Get("Championships_19");
                _timeingSupport = false;
            }
            return;
        }

        if (!_timeingSupport)
        {
            _timeingSupport = true;
        }

        this._btnSupport.title = LanguageManager.GetFormat("SkillView_SkillLevelCost", stime - Singleton<TimeManager>.Instance.ServerTimeSecInt);
    }

    void OnTeamDataChange(object obj)
    {
        UpdateView();
    }

    /// <summary>
    /// Fills one row of the own-team list and wires its action buttons. Handlers are installed with
    /// Set so each render replaces the previous ones on a reused row, and each closure captures
    /// this index's member.
    /// </summary>
    void OnListCTTeamsRenderer(int index, GObject item)
    {
        GComponent content = item.asCom;
        Controller cType = content.GetController("ctrlType");
        GImage imgLeader = content.GetChild("imageLeader").asImage;
        GTextField textTitle = content.GetChild("textTitle").asTextField;
        GLoader loaderJob = content.GetChild("loaderJob").asLoader;
        GTextField textPlayerName = content.GetChild("textPlayerName").asTextField;
        GTextField textLineOut = content.GetChild("textLineOut").asTextField;
        GImage imageLine = content.GetChild("imageLine").asImage;
        TeamMemberInfo memberInfo = Singleton<TeamModel>.Instance.GetTeamMebInfoByIndex(index);

        textTitle.text = LanguageManager.GetFormat("ChallengerText_5", index + 1);
        // A recycled row that is not the remembered selection has its action menu closed, so it
        // does not show the state of a previous member.
        if (_oldSelectObj != null && _oldSelectObj != content)
        {
            content.GetController("cBtn").selectedIndex = 0;
        }

        content.data = memberInfo;
        imgLeader.visible = (memberInfo.Captain == 1);
        loaderJob.url = Singleton<ToolManager>.Instance.GetJobIconUrl(memberInfo.Job);
        textPlayerName.text = string.Format("{0} ({1})", memberInfo.PlayerName, LanguageManager.GetFormat("Global_Lv", memberInfo.Level));

        UpdataHp(memberInfo, content);

        content.GetChild("btnQuit").asButton.onClick.Set(delegate ()
        {
            Singleton<TeamModel>.Instance.SendLeaveTeam();
        });

        content.GetChild("btnKick").asButton.onClick.Set(delegate ()
        {
            Singleton<TeamModel>.Instance.SendKickTeam(memberInfo.PlayerId, memberInfo.PlayerName);
        });

        content.GetChild("btnChangeLoader").asButton.onClick.Set(delegate ()
        {
            Singleton<TeamModel>.Instance.SendTransferCaptain(memberInfo.PlayerName, memberInfo.PlayerId);
        });

        content.GetChild("btnApplyCaptain").asButton.onClick.Set(delegate ()
        {
            Singleton<TeamModel>.Instance.SendApplyCaptain(ulong.Parse(Singleton<HeroModel>.Instance.GetPlayerId()), Singleton<HeroModel>.Instance.GetHeroName());
        });

        content.GetChild("btnFollow").asButton.onClick.Set(delegate ()
        {
        });

        content.GetChild("btnAddFriend").asButton.onClick.Set(delegate ()
        {
            Singleton<FriendModel>.Instance.SendAddBestFriend(memberInfo.PlayerName);
        });

        content.GetChild("btnAddLeader").asButton.onClick.Set(delegate ()
        {
            Singleton<FriendModel>.Instance.SendAddBestFriend(memberInfo.PlayerName);
        });

        //展示玩家详情
        content.GetChild("btnLookInfo").asButton.onClick.Set(delegate ()
        {
            ClickLookPlayer(memberInfo.PlayerName, memberInfo.PlayerId);
        });
        //展示玩家详情
        content.GetChild("btnLook").asButton.onClick.Set(delegate ()
        {
            ClickLookPlayer(memberInfo.PlayerName, memberInfo.PlayerId);
        });
        //跟随
        content.GetChild("btnFollowTo").asButton.onClick.Set(delegate ()
        {
            OnBtnFollowToClick(memberInfo.PlayerId, memberInfo.PlayerName);
        });
    }
    
    //查看队员信息
    void ClickLookPlayer(string playerName, string playerId)
    {
        Singleton<CharModule>.Instance.RequestRoleInfo(playerName, playerId, 0, 0);
    }

    //跟随队员
    void OnBtnFollowToClick(string playerId, string playerName)
    {
        MonoSingleton<AIManager>.Instance.StartFollowTeamPlayer(playerId, playerName);
    }

    /// <summary>
    /// Toggles the action menu of a clicked row: any open menu is closed first, and clicking the
    /// same row again only closes it. Another player's row opens menu state 5; the hero's own row
    /// opens nothing. In both cases the member becomes the AI's lock target.
    /// </summary>
    void OnClickListCTTeams(EventContext context)
    {
        GComponent content = context.data as GComponent;
        if (context.data as GComponent != null)
        {
            TeamMemberInfo memberInfo = content.data as TeamMemberInfo;
            if (memberInfo == null)
            {
                return;
            }
            Controller controller = content.GetController("cBtn");
            //把上个被选中的恢复
            if (_oldSelectObj != null)
            {
                _oldSelectObj.GetController("cBtn").selectedIndex = 0;
                if (_oldSelectObj == content)
                {
                    _oldSelectObj = null;
                    return;
                }
                else
                {
                    _oldSelectObj = null;
                }
            }

            if (memberInfo.PlayerName != Singleton<HeroModel>.Instance.GetHeroName())
            {
                _oldSelectObj = content;
                // btnLookAt is wired here rather than in the renderer so it captures this row's
                // controller and member.
                controller.selectedIndex = 5;

                content.GetChild("btnLookAt").asButton.onClick.Set(delegate ()
                {
                    controller.selectedIndex = 0;
                    Singleton<ToolManager>.Instance.ShowPlayerTips(memberInfo.Job, memberInfo.Sex, memberInfo.PlayerName, memberInfo.Level);
                });
            }

            //设置AI目标选中
            MonoSingleton<AIManager>.Instance.SetLockTarget(MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(memberInfo.PlayerId));
        }
    }

    /// <summary>
    /// Fills the bar on a 0 to 100 scale. The hero uses its own data, a live entity uses its
    /// property data, and otherwise the member's stored Hp is used as-is.
    /// </summary>
    public void UpdataHp(TeamMemberInfo member, GComponent com)
    {
        GProgressBar proHp = com.GetChild("proHp").asProgress;

        if(Singleton<HeroModel>.Instance.GetHeroName() == member.PlayerName)
        {
            proHp.value = Singleton<HeroModel>.Instance.heroData.GetHpPercent() * 100;
        }
        else
        {
            Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(member.PlayerId);
            if (entity != null && !entity.isDestroy)
            {
                PlayerPropertyData propertyData = entity.GetComponent<ComProperty>().propertyData as PlayerPropertyData;
                proHp.value = propertyData.GetHpPercent() * 100f;
            }
            else
            {
                proHp.value = member.Hp;
            }
        }
    }

    /// <summary>
    /// Like UpdataHp but matches players by id converted to text. With no live entity the bar keeps
    /// whatever value it already had.
    /// </summary>
    public void UpdataObHp(ChampionshipPlayerInfo member, GComponent com)
    {
        GProgressBar proHp = com.GetChild("proHp").asProgress;

        if (Singleton<HeroModel>.Instance.GetPlayerId() == member.Id.ToString())
        {
            proHp.value = Singleton<HeroModel>.Instance.heroData.GetHpPercent() * 100;
        }
        else
        {
            Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(member.Id.ToString());
            if (entity != null && !entity.isDestroy)
            {
                PlayerPropertyData propertyData = entity.GetComponent<ComProperty>().propertyData as PlayerPropertyData;
                proHp.value = propertyData.GetHpPercent() * 100f;
            }
        }
    }
}
