/*
 * Keeps the client's view of the player's team, built from server messages, and tells the UI after
 * each change through UIMgr broadcasts. The On... handlers turn NewTeamInfo and NewTeamMemberInfo
 * protocol objects into local TeamInfo and TeamMemberInfo objects, sort the members and store
 * them. The same handlers also keep lists of join applications, teams that invited the player,
 * paged team listings and per-target team counts. Most Send... methods run checks or a
 * confirmation dialog and then pass the request to TeamModule. Init must run first: it creates the
 * collections and starts a timer whose OnTimer tick lets a leader kick members whose offline
 * deadline has passed and offers a recruit broadcast. A null _teamInfo means the player has no
 * team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using NetCmd;
using GameFramework;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Module.Team;
using Module.Relation;

/// <summary>
/// Reached through Singleton&lt;TeamModel&gt;.Instance. Other methods here also reach themselves
/// that way, so every caller shares one set of team state.
/// </summary>
public class TeamModel : Singleton<TeamModel>
{
    /// <summary>
    /// Used for three different limits, all in server seconds: the offline-kick deadline (now +
    /// 120), the minimum gap between recruit prompts in OnTimer, and the captain-application
    /// cooldown in SendApplyCaptain. Example: a member seen going offline at server time 2000 gets
    /// a deadline of 2120.
    /// </summary>
    private const int RemoveTimeSecond = 120;        //离线自动踢人时间
    /// <summary>
    /// Null means no team. UpdateTeamInfo either replaces it with a fresh conversion or patches its
    /// fields in place, and ClearTeamInfo sets it back to null.
    /// </summary>
    private TeamInfo _teamInfo;
    /// <summary>
    /// Holds the last proto passed to UpdateTeamInfo as it arrived, with no sorting or conversion.
    /// Add/remove-member and single-member updates change _teamInfo but not this copy.
    /// </summary>
    private NewTeamInfo _teamProtoInfo; //协议返回的原版队伍信息
    /// <summary>
    /// Maps a display slot to a listed team. Paged results use slot (page - 1) * 5 + i and nearby
    /// results use slot i. The map is cleared whenever SendGetTeamList starts a new query.
    /// </summary>
    private Dictionary<int, TeamSampleInfo> _teamAllMap;
    /// <summary>
    /// Maps a target index to its team count, rebuilt by each OnGetTargetList. A target missing
    /// from the last reply reads as 0 in GetTeamCount.
    /// </summary>
    private Dictionary<int, int> _allTeamCount;
    /// <summary>
    /// Holds the same counts as a list sorted by ascending TargetIdx. Each OnGetTargetList replaces
    /// it with a new list.
    /// </summary>
    private List<TeamTargetCount> _allTeamTarget;
    /// <summary>
    /// Holds applications to join, shown to the captain. It is kept free of duplicate PlayerName
    /// values on insert and cleared by Clear and ClearApply.
    /// </summary>
    private List<NewTeamMemberInfo> _applyList;
    /// <summary>
    /// Returns the live list, not a copy, so callers see later additions and clears.
    /// </summary>
    public List<TeamInfo> BeInviteList => _beinviteList;
    /// <summary>
    /// Holds every other player seen in this team, keyed by PlayerId and storing the member object
    /// itself. Entries are added or overwritten by UpdateOldMebs and removed only when InitOldMebs
    /// clears the map, so players who have left stay listed for GetOldMebs.
    /// </summary>
    private Dictionary<string, TeamMemberInfo> _oldMebs;
    /// <summary>
    /// Maps a player name to the server second of the last invite sent to that player.
    /// CheckInviteAllow uses it to enforce a 300-second gap.
    /// </summary>
    private Dictionary<string, int> _inviteCache; //组队邀请、申请缓存

    /// <summary>
    /// Holds the invitations this player has sent, appended by OnTeamInvite.
    /// </summary>
    private List<NewTeamInviteReq> _inviteList;
    /// <summary>
    /// Holds the teams that have invited this player, kept unique by Id. UpdateTeamInfo and Clear
    /// empty it, since an invitation list is of no use once a team is joined or dropped.
    /// </summary>
    private List<TeamInfo> _beinviteList;
    /// <summary>
    /// When true, OnTeamBroInviteNtf drops every recruit broadcast before it reaches the invite
    /// panel.
    /// </summary>
    public bool isIgnoreInvite;//为真时忽略组队招募邀请

    /// <summary>
    /// Holds the handle returned by TimeManager.StartTimer in Init.
    /// </summary>
    private Timer _UpdateTimer;

    public enum GroupType
    {
        Daily,
        Dungeon,
        Dojo,
        PVP,
        Arena
    }

    /// <summary>
    /// Holds the server second after which OnTimer may show the next recruit prompt. It starts at
    /// 0, so the first qualifying tick can prompt at once.
    /// </summary>
    private int _lastRecuritTime;
    /// <summary>
    /// 是否有队伍
    /// </summary>
    /// <returns></returns>
    public bool HasTeam()
    {
        if(_teamInfo!=null)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Returns true only when the player is not in this team and the given property data reports a
    /// nonzero team id, meaning they belong to some other team. playerData is read only after the
    /// own-team check, so it must be non-null for anyone outside the team.
    /// </summary>
    public bool GetHasTeamById(string playerId, CharPropertyData playerData)
    {
        if (IsMyTeamMeb(playerId))
        {
            return false;
        }

        if (playerData.GetTeamId() == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Must run before any handler below, since they all use these collections without creating
    /// them. Only _applyList and _inviteCache have a lazy fallback elsewhere.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _teamAllMap = new Dictionary<int, TeamSampleInfo>();
        _allTeamCount = new Dictionary<int, int>();
        _allTeamTarget = new List<TeamTargetCount>();
        _oldMebs = new Dictionary<string, TeamMemberInfo>();
        _inviteCache = new Dictionary<string, int>();
        _applyList = new List<NewTeamMemberInfo>();
        _inviteList = new List<NewTeamInviteReq>();
        _beinviteList = new List<TeamInfo>();

        // Starts the TimeManager timer that drives OnTimer, so the offline-kick and recruit-prompt
        // checks run without any caller.
        _UpdateTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1.0f, OnTimer, true);
        
        // Copies the hero's next-follow-captain time property into TeamModule.lastFollowTime each
        // time it changes, cast from its stored integer value to int.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_NextFollowTeamCaptainTime, prop =>
        {
            Singleton<TeamModule>.Instance.lastFollowTime = (int)prop.intVal;
        });
    }

    //定时器，处理离线踢人
    private void OnTimer(float arg1, bool arg2)
    {
        // Ticks do nothing when there is no team. During a battle the kick and prompt logic is put
        // off until the battle ends.
        if (!HasTeam())
        {
            return;
        }

        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            return;
        }

        // Only the leader sends kicks. A member is due when ClientRemovalTeamTime is positive (0
        // means online or no deadline) and already earlier than the server time. Example: deadline
        // 2120, tick at server time 2121 → kick sent. The request is sent again on each tick while
        // the member is still listed.
        if (IsTeamLeader())
        {
            // Reuses one scratch list. Matches are gathered first and kicks sent after, so the
            // member list is not walked while requests go out.
            _removeMems.Clear();
            for (int i = 0; i < _teamInfo.MemberList.Count; i++)
            {
                var mem = _teamInfo.MemberList[i];
                if (mem.ClientRemovalTeamTime > 0 && mem.ClientRemovalTeamTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
                {
                    _removeMems.Add(mem);
                }
            }

            for (int i = 0; i < _removeMems.Count; i++)
            {
                Singleton<TeamModule>.Instance.SendKickTeam(_removeMems[i].PlayerId, _removeMems[i].PlayerName);
            }
        }
        // Placed after the kick step, so the tutorial stops only the recruit prompt and not the
        // offline kicks.
        if (Singleton<UserGuideModule>.Instance.IsUserGuiding())
        {
            return;
        }
        // Limits the prompt to one check window per 120 seconds. Example: at server time 5000 the
        // next allowed time becomes 5120, so the next check can happen at 5121 or later, whether
        // or not a dialog was shown.
        if (_lastRecuritTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            _lastRecuritTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + RemoveTimeSecond;
            //提示游戏组队中          
            if (Singleton<DungeonModel>.Instance.curDungeonId > 0 && _teamInfo != null && IsTeamLeader() &&
                GetMemberCount() < 3 && Singleton<DungeonModel>.Instance.curDungeonMeta.EnterLimit == 0 &&
                !Singleton<DungeonModel>.Instance.IsOverWin())
            {
                // The dialog closes by itself after keepTime 5 with the Cancel choice. The OK
                // button still runs IsCanCaptainCall, which can block the broadcast and show its
                // own tip.
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                    LanguageManager.Get("TeamRecruitTishi_3"), () =>
                    {
                        if (IsCanCaptainCall())
                        {
                            Singleton<TeamModule>.Instance.SendBroInvite(0);
                        }
                    }, cType: UIParamTipCheck.CtType.OkAndCancel, okStr: LanguageManager.Get("Global_CancelCD"), keepTime: 5, keepType: UIParamTipCheck.KeepType.Cancel);
            }
        }
    }
    
    
    /// <summary>
    /// Scratch list used only by OnTimer and cleared at the start of each leader pass.
    /// </summary>
    private List<TeamMemberInfo> _removeMems = new List<TeamMemberInfo>();

    /// <summary>
    /// Builds both outputs in one pass over every TeamDB row, each treated as a TeamMeta. titleCfg
    /// gets one parent entry per distinct KindName, in first-seen order, copied from that kind's
    /// first row. infoCfg groups all rows, the first row included, under their KindName in table
    /// order. Example: rows A/kind1, B/kind1, C/kind2 give titles [kind1 from A, kind2 from C] and
    /// groups {kind1: [A, B], kind2: [C]}.
    /// </summary>
    public void GetTitleCfg(out List<TeamMeta> titleCfg, out Dictionary<string, List<TeamMeta>> infoCfg)
    {
        List<IMeta> dataList = Singleton<DaoManager>.Instance.QueryAll(DBName.TeamDB);
        infoCfg = new Dictionary<string, List<TeamMeta>>();
        titleCfg = new List<TeamMeta>();
        HashSet<string> allKey = new HashSet<string>();
        for (int i = 0; i < dataList.Count; i++)
        {
            TeamMeta teamMeta = dataList[i] as TeamMeta;
            if (allKey.Contains(teamMeta.KindName) == false)
            {
                allKey.Add(teamMeta.KindName);
                // Builds a new TeamMeta rather than flagging the table row, so setting IsParent
                // does not alter the rows placed in infoCfg.
                TeamMeta use = new TeamMeta();
                use.Idx = teamMeta.Idx;
                use.KindName = teamMeta.KindName;
                use.TypeName = teamMeta.TypeName;
                use.Level = teamMeta.Level;
                use.IsParent = true;
                titleCfg.Add(use);
            }
            if (!infoCfg.ContainsKey(teamMeta.KindName))
            {
                infoCfg.Add(teamMeta.KindName, new List<TeamMeta>());
            }
            infoCfg[teamMeta.KindName].Add(teamMeta);
        }
    }

    /// <summary>
    /// 获取队伍信息
    /// </summary>
    /// <returns></returns>
    public TeamInfo GetTeamInfo()
    {
        return _teamInfo;
    }

    /// <summary>
    /// 获取协议返回的原版队伍信息
    /// </summary>
    /// <returns></returns>
    public NewTeamInfo GetProtoTeamInfo()
    {
        return _teamProtoInfo;
    }
    /// <summary>
    /// 获取队员列表
    /// </summary>
    /// <returns></returns>
    public List<TeamMemberInfo> GetTeamMebs()
    {
        if (!HasTeam())
        {
            return new List<TeamMemberInfo>();
        }
        return _teamInfo.MemberList;
    }
    /// <summary>
    /// 是否是自己队伍里的人
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public bool IsMyTeamMeb(string playerId)
    {
        if (!HasTeam())
        {
            return false;
        }
        foreach (TeamMemberInfo info in _teamInfo.MemberList)
        {
            if (info.PlayerId == playerId)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 根据id获取队伍成员
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public TeamMemberInfo GetTeamMebInfoById(string playerId)
    {
        if (!HasTeam())
        {
            return null;
        }
        foreach (TeamMemberInfo info in _teamInfo.MemberList)
        {
            if (info.PlayerId == playerId)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when there is no team or when index is at or beyond the member count.
    /// </summary>
    public TeamMemberInfo GetTeamMebInfoByIndex(int index)
    {
        if (!HasTeam())
        {
            return null;
        }
        if (index < _teamInfo.MemberList.Count)
        {
            return _teamInfo.MemberList[index];
        }
        return null;
    }
    /// <summary>
    /// Handles one member's answer to the dungeon-ready check. A refusal (isAgree 0) shows a tip
    /// naming the player and closes the ready view. An acceptance marks the member with that name
    /// and then tests whether every member has agreed. Requires a team, since _teamInfo is read
    /// without a check.
    /// </summary>
    public void SetMemberReady(int isAgree, string playerName)
    {
        if (isAgree == 0)
        {
            //拒绝
            using (zstring.Block())
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetZFormat("DungeonReady_2", playerName));
            }

            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DungeonReadyView);
            return;
        }
        // Stays true only if every member's IsAgreeDM is nonzero after the update. Example: three
        // members with two already agreed; the third agrees → hasReady stays true → the view
        // closes instead of receiving the list.
        bool hasReady = true;
        for (int i = 0; i < _teamInfo.MemberList.Count; i++)
        {
            TeamMemberInfo info = _teamInfo.MemberList[i];

            if (info.PlayerName == playerName) {
                info.IsAgreeDM = 1;
            }

            if (info.IsAgreeDM == 0)
            {
                hasReady = false;
            }
        }
        if(hasReady)
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DungeonReadyView);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnDungeonReady, _teamInfo.MemberList);
        }
    }

    /// <summary>
    /// 清除组队成员和确认信息
    /// </summary>
    public void ClearMemberReady()
    {
        for (int i = 0; i < _teamInfo.MemberList.Count; i++)
        {
            TeamMemberInfo info = _teamInfo.MemberList[i];
            info.IsAgreeDM = 0;
        }
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DungeonReadyView);
    }
    /// <summary>
    /// 获取组队目标idx
    /// </summary>
    /// <returns></returns>
    public int GetTargetIdx()
    {
        if (!HasTeam())
        {
            return 0;
        }
        return _teamInfo.TeamTargetIdx;
    }

    /// <summary>
    /// Returns true for every input, so each guard that calls it here passes.
    /// </summary>
    public bool CheckTeamOptAllow(bool isShowTip = true)
    {
        return true;
    }
    /// <summary>
    /// 是否是队长
    /// </summary>
    /// <returns></returns>
    public bool IsTeamLeader()
    {
        if (!HasTeam())
        {
            return false;
        }
        return Singleton<HeroModel>.Instance.GetPlayerId() == GetTeamLeaderId();
    }

    /// <summary>
    /// Returns the PlayerId of the first member with Captain == 1, or the string "0" when there is
    /// no team or no captain flag is set.
    /// </summary>
    public string GetTeamLeaderId()
    {
        if (!HasTeam())
        {
            return "0";
        }
        List<TeamMemberInfo> mebs = GetTeamMebs();
        if (mebs != null)
        {
            foreach (TeamMemberInfo member in mebs)
            {
                if (member.Captain == 1)
                {
                    return member.PlayerId;
                }
            }
        }
        return "0";
    }
    /// <summary>
    /// Same search as GetTeamLeaderId, but it returns the member object, or null.
    /// </summary>
    public TeamMemberInfo GetTeamLeader()
    {
        if (!HasTeam())
        {
            return null;
        }
        List<TeamMemberInfo> mebs = GetTeamMebs();
        if (mebs != null)
        {
            foreach (TeamMemberInfo member in mebs)
            {
                if (member.Captain == 1)
                {
                    return member;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With no team the leader id is "0", so passing "0" returns true.
    /// </summary>
    public bool IsOtherTeamLeaderId(string playerId)
    {
        return (GetTeamLeaderId() == playerId);
    }

    public override void Dispose()
    {

    }

    /// <summary>
    /// Records an invitation this player sent and stamps the invite cache for the 300-second
    /// cooldown. The broadcast carries the invited player's name so list views can refresh that
    /// entry.
    /// </summary>
    public void OnTeamInvite(NewTeamInviteReq proto)
    {
        _inviteList.Add(proto);
        AddInviteCache(proto.BeInvitePlayer.PlayerName);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamInviteListChange, proto.BeInvitePlayer.PlayerName);
    }

    /// <summary>
    /// When auto-accept is on, it applies to the inviting team at once and skips the invitation
    /// list. Otherwise the team is converted, dropped if its Id is already listed, sorted and
    /// appended.
    /// </summary>
    public void OnTeamInviteNtf(NewTeamInfo protoTeamInfo)
    {
        if (Singleton<SettingModel>.Instance.GetBool(SystemType.AutoAcceptTeamInvit))
        {
            if (CheckTeamOptAllow(true))
            {
                SendApplyTeam(protoTeamInfo.Id, null);
            }
            return;
        }
        // The conversion reads the current _teamInfo to decide the removal deadlines of members it
        // already knows.
        TeamInfo tInfo = ConvertTeamProto2Info(protoTeamInfo);
        foreach (TeamInfo teamInfo in _beinviteList)
        {
            if (teamInfo.Id == tInfo.Id)
            {
                return;
            }
        }
        SortMebList(tInfo);
        _beinviteList.Add(tInfo);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
    }

    private void UpdatePlayerName()
    {
    }
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="info"></param>
    private void SortMebList(TeamInfo info)
    {
        SortMebListByJoinTime(ref info.MemberList);
    }

    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="info"></param>
    private void SortMebListByJoinTime(ref List<TeamMemberInfo> infos)
    {
        infos.Sort(delegate (TeamMemberInfo a, TeamMemberInfo b)
        {
            if (a.Captain == 1 && b.Captain == 0)
            {
                return -1;
            }

            if (a.Captain == 0 && b.Captain == 1)
            {
                return 1;
            }

            return a.JoinTime.CompareTo(b.JoinTime);
        });
    }

    /// <summary>
    /// Returns 0 when there is no team.
    /// </summary>
    public int GetTeamId()
    {
        if (_teamInfo != null)
        {
            return _teamInfo.Id;
        }
        return 0;
    }

    /// <summary>
    /// Clears in this order: applications, received invitations, then the team itself. The
    /// team-level TeamDataChange broadcast therefore comes last.
    /// </summary>
    public void Clear(bool isNotice = false)
    {
        ClearApply();
        ClearBeInvite();
        ClearTeamInfo(isNotice);
    }

    /// <summary>
    /// The "left team" tip is shown only when a team existed and isNotice is set, so clearing twice
    /// never repeats it. It also resets TeamModule's convene time and closes the team panel.
    /// </summary>
    private void ClearTeamInfo(bool isNotice)
    {
        if (_teamInfo != null && isNotice)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamUi_9");
        }
        Singleton<TeamModule>.Instance.lastConveneTime = 0;
        _teamInfo = null;
        _teamProtoInfo = null;
        UpdatePlayerName();
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TeamPanel);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamDataChange);
    }

    /// <summary>
    /// Sends both the all-list and the invitation-list events, so views for either one refresh
    /// after the clear.
    /// </summary>
    public void ClearBeInvite()
    {
        _beinviteList.Clear();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamAllListChange);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
    }

    public void ClearApply()
    {
        _applyList.Clear();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamApplyListChange);
    }

    /// <summary>
    /// Adds a join application unless one with the same PlayerName is already listed. Repeated
    /// applications from one player therefore show once.
    /// </summary>
    public void OnTeamCaptionApproveReq(NewTeamMemberInfo applyPlayer)
    {
        if (_applyList == null)
        {
            _applyList = new List<NewTeamMemberInfo>();
        }
        foreach (NewTeamMemberInfo applyInfo in _applyList)
        {
            if (applyInfo.PlayerName == applyPlayer.PlayerName)
            {
                return;
            }
        }
        _applyList.Add(applyPlayer);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamApplyListChange);
    }

    /// <summary>
    /// Removes at most one application per name in removePlayerList. Names not in the list are
    /// ignored, and a single broadcast follows.
    /// </summary>
    public void OnTeamCaptionConfirm(IEnumerable<NewTeamMemberInfo> removePlayerList)
    {
        foreach (NewTeamMemberInfo applyPlayer in removePlayerList)
        {
            for (int i = 0; i < _applyList.Count; i++)
            {
                if (applyPlayer.PlayerName == _applyList[i].PlayerName)
                {
                    _applyList.RemoveAt(i);
                    break;
                }
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamApplyListChange);
    }

    /// <summary>
    /// Rebuilds both the count map and the sorted list from the reply. If a target index appears
    /// twice, the map keeps the later count while the list keeps both entries.
    /// </summary>
    public void OnGetTargetList(NewTeamGetTargetList proto)
    {
        _allTeamCount.Clear();
        List<TeamTargetCount> allCount = new List<TeamTargetCount>();
        foreach (NewTeamTargetCount countProto in proto.TargetCountList)
        {
            TeamTargetCount count = new TeamTargetCount();
            count.TargetIdx = countProto.TargetIdx;
            count.count = countProto.Count;
            allCount.Add(count);
            if (!_allTeamCount.ContainsKey(countProto.TargetIdx))
            {
                _allTeamCount.Add(countProto.TargetIdx, countProto.Count);
            }
            else
            {
                _allTeamCount[countProto.TargetIdx] = countProto.Count;
            }
        }
        _allTeamTarget = SortIdx(allCount);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamAllListChange);
    }
    /// <summary>
    /// Sorts the list in place by ascending TargetIdx and returns the same list, or null when given
    /// null.
    /// </summary>
    private List<TeamTargetCount> SortIdx(List<TeamTargetCount> allType)
    {
        allType?.Sort((a, b) => (a.TargetIdx < b.TargetIdx) ? -1 : 1);
        return allType;
    }
    /// <summary>
    /// 获取组队列表信息
    /// </summary>
    /// <param name="proto"></param>
    public void OnTeamGetTeamList(GetNewTeamList proto)
    {
        _totalTeamPage = proto.TotalTeamPage; //总页数
        for (int i = 0; i < proto.TeamInfo.Count; i++)
        {
            int pageIdx = (proto.ReqPageIdx - 1) * 5 + i;
            TeamSampleInfo info = ConvertTeamSampleProto2Info(proto.TeamInfo[i]);
            SortSampleMebList(info);
            if (_teamAllMap.ContainsKey(pageIdx))
            {
                _teamAllMap[pageIdx] = info;
            }
            else
            {
                _teamAllMap.Add(pageIdx, info);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamOneListChange);
    }
    /// <summary>
    /// 获取附近队伍信息
    /// </summary>
    /// <param name="proto"></param>
    public void OnTeamGetNearbyTeamList(GetNearbyTeamList proto)
    {
        for (int i = 0; i < proto.TeamInfo.Count; i++)
        {
            TeamSampleInfo info = ConvertTeamSampleProto2Info(proto.TeamInfo[i]);
            SortSampleMebList(info);
            if (_teamAllMap.ContainsKey(i))
            {
                _teamAllMap[i] = info;
            }
            else
            {
                _teamAllMap.Add(i, info);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamOneListChange);
    }

    private void SortSampleMebList(TeamSampleInfo teamInfo)
    {
        SortByLevel(teamInfo.Members);
    }

    //排序，队长排在普通队员之后，其余按等级
    private void SortByLevel(List<SampleMemberInfo> member)
    {
        member.Sort(delegate (SampleMemberInfo a, SampleMemberInfo b) { 
            if (a.IsCaption == 1 && b.IsCaption == 0)
            {
                return 1;
            }
            else if (a.IsCaption == 0 && b.IsCaption == 1)
            {
                return -1;
            }
            return a.Level > b.Level ? 1 : -1;
        });
    }

    /// <summary>
    /// Copies the listing proto into a TeamSampleInfo, casting Job and Sex to their enums. It reads
    /// no local state.
    /// </summary>
    private TeamSampleInfo ConvertTeamSampleProto2Info(NewTeamSampleInfo proto)
    {
        TeamSampleInfo info = new TeamSampleInfo();
        info.Id = proto.Id;
        info.TeamTargetIdx = proto.TeamTargetIdx;
        info.NeedLvl = proto.NeedLvl;
        info.IsAutoJoin = proto.IsAutoJoin;
        info.IsGuild = proto.IsGuild;
        info.Pwd = proto.Pwd;
        info.Name = proto.Name;
        info.CurDMIdx = proto.CurDMIdx;
        info.Combat = proto.Combat;
        info.Members = new List<SampleMemberInfo>();
        foreach (NewTeamSampleMemberInfo memberInfo in proto.Members)
        {
            SampleMemberInfo mInfo = new SampleMemberInfo();
            mInfo.Name = memberInfo.Name;
            mInfo.Job = (EnumJob)memberInfo.Job;
            mInfo.Sex = (EnumSex)memberInfo.Sex;
            mInfo.IsCaption = memberInfo.IsCaption;
            mInfo.Level = memberInfo.Level;
            mInfo.Hair = memberInfo.Hair;
            info.Members.Add(mInfo);
        }
        info.MaxTeamMember = proto.MaxMember;
        return info;
    }

    /// <summary>
    /// Builds a new TeamInfo from the proto. Members start unsorted and the callers sort them. The
    /// offline-kick deadline is worked out against the current _teamInfo, so callers must convert
    /// before replacing that field.
    /// </summary>
    private TeamInfo ConvertTeamProto2Info(NewTeamInfo proto)
    {
        TeamInfo tInfo = new TeamInfo();
        tInfo.Id = (int)proto.Id;
        tInfo.TeamTargetIdx = proto.TeamTargetIdx;
        tInfo.NeedLevel = proto.NeedLvl;
        tInfo.IsAutoJoin = proto.IsAutoJoin;
        tInfo.IsGuild = proto.IsGuild;
        tInfo.Pwd = proto.Pwd;
        tInfo.Name = proto.Name;
        tInfo.CurDMIdx = proto.CurDMIdx;
        foreach (NewTeamMemberInfo memberInfo in proto.MemberList)
        {
            TeamMemberInfo mInfo = new TeamMemberInfo();
            mInfo.Captain = memberInfo.Captain;
            mInfo.PlayerName = memberInfo.PlayerName;
            mInfo.Sex = (EnumSex)memberInfo.Sex;
            mInfo.Job = (EnumJob)memberInfo.Job;
            mInfo.Level = memberInfo.Level;
            mInfo.PlayerMap = memberInfo.PlayerMap;
            mInfo.IsDeath = memberInfo.Isdeath;
            mInfo.IsOffline = memberInfo.Isoffline;
            // An online member, or any member when the player has no team yet, gets 0, meaning no
            // kick deadline.
            if (_teamInfo == null || memberInfo.Isoffline == 0)
            {
                mInfo.ClientRemovalTeamTime = 0;
            }
            else if (_teamInfo != null)
            {
                // For an offline member, a stored deadline is kept only if the stored member was
                // already offline. Otherwise the deadline starts now. Example: member first seen
                // offline at 2000 → 2120; a later full update at 2050 keeps 2120 instead of moving
                // it to 2170.
                TeamMemberInfo oldmem = GetTeamMebInfoById(memberInfo.PlayerId);
                if (oldmem != null && oldmem.IsOffline == 1)
                {
                    mInfo.ClientRemovalTeamTime = oldmem.ClientRemovalTeamTime;
                }
                else
                {
                    mInfo.ClientRemovalTeamTime = (Singleton<TimeManager>.Instance.ServerTimeSecInt + RemoveTimeSecond);
                }

            }
            else
            {
                mInfo.ClientRemovalTeamTime = (Singleton<TimeManager>.Instance.ServerTimeSecInt + RemoveTimeSecond);
            }

            mInfo.PlayerId = memberInfo.PlayerId;
            mInfo.Hp = memberInfo.Hp;
            mInfo.JoinTime = memberInfo.JoinTime;
            mInfo.CurDMIdx = memberInfo.CurDMIdx;
            mInfo.IsAgreeDM = memberInfo.IsAgreeDM;
            // Wraps the member's object properties in a new CharPropertyData, keyed by their
            // ObjID.
            mInfo.CharData = new CharPropertyData(memberInfo.ObjPros, memberInfo.ObjPros.ObjID);
            mInfo.GsIdx = memberInfo.GsIdx;
            // Each member's PrepareHandUpInfo is copied from the team-level proto, while
            // CurHandUpInfo comes from the member's own proto.
            mInfo.PrepareHandUpInfo = new TeamHandUpInfo();
            mInfo.PrepareHandUpInfo.Opt = proto.PrepareHandUpInfo.Opt;
            mInfo.PrepareHandUpInfo.MapCode = proto.PrepareHandUpInfo.MapCode;
            mInfo.CurHandUpInfo = new TeamHandUpInfo();
            mInfo.CurHandUpInfo.Opt = memberInfo.CurHandUpInfo.Opt;
            mInfo.CurHandUpInfo.MapCode = memberInfo.CurHandUpInfo.MapCode;
            mInfo.IsAgreeHandUp = memberInfo.IsAgreeHandUp;
            mInfo.X = memberInfo.X;
            mInfo.Y = memberInfo.Y;
            mInfo.H = memberInfo.H;
            mInfo.Hair = memberInfo.Hair;
            mInfo.MServerId = memberInfo.MServerId;
            mInfo.Scoring = (int)memberInfo.Scoring;
            mInfo.GuildName = memberInfo.GuildName;
            tInfo.MemberList.Add(mInfo);
        }
        tInfo.PrepareHandUpInfo = new TeamHandUpInfo();
        tInfo.PrepareHandUpInfo.Opt = proto.PrepareHandUpInfo.Opt;
        tInfo.PrepareHandUpInfo.MapCode = proto.PrepareHandUpInfo.MapCode;
        tInfo.CurHandUpInfo = new TeamHandUpInfo();
        tInfo.CurHandUpInfo.Opt = proto.CurHandUpInfo.Opt;
        tInfo.CurHandUpInfo.MapCode = proto.CurHandUpInfo.MapCode;
        // A MaxMember of 0 leads GetMaxTeamMember to fall back to 5.
        tInfo.maxTeamMember = proto.MaxMember;
        return tInfo;
    }

    /// <summary>
    /// Applies a full team update. With isUpdateMebs the team is rebuilt from the proto. Without it
    /// only the team settings are patched, which needs an existing _teamInfo. The
    /// captain-application fields are then set, members re-sorted, known teammates recorded and
    /// received invitations cleared, and TeamDataChange is broadcast.
    /// </summary>
    public void UpdateTeamInfo(NewTeamInfo proto, bool isUpdateMebs)
    {
        _teamProtoInfo = proto;
        // Takes the next member-call time from every update, whether or not members are rebuilt.
        Singleton<TeamModule>.Instance.lastConveneTime = proto.NextCallMemberTime;

        if (isUpdateMebs)
        {
            // ConvertTeamProto2Info runs before the assignment, so it still sees the old members
            // and can carry their offline deadlines over.
            _teamInfo = ConvertTeamProto2Info(proto);
        }
        else
        {
            // An Id of 0 in a patch leaves the current Id alone.
            if (proto.Id != 0)
            {
                _teamInfo.Id = (int)proto.Id;
            }
            _teamInfo.TeamTargetIdx = proto.TeamTargetIdx;
            _teamInfo.NeedLevel = proto.NeedLvl;
            _teamInfo.IsAutoJoin = proto.IsAutoJoin;
            _teamInfo.IsGuild = proto.IsGuild;
            _teamInfo.Pwd = proto.Pwd;
            _teamInfo.Name = proto.Name;
        }
        _teamInfo.allowApply = proto.AllowApplyCaption;
        _teamInfo.applyCD = proto.ApplyCaptionCDTime;
        _teamInfo.applyCaptionTime = proto.ApplyCaptionTime;
        UpdateOfflineTime();
        SortMebList(_teamInfo);
        UpdateOldMebs();
        UpdatePlayerName();
        Debug.Log("TeamDataChange");
        ClearBeInvite();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamDataChange);
    }

    /// <summary>
    /// Returns 0 with no team, the server's MaxMember when nonzero, and 5 otherwise.
    /// </summary>
    public int GetMaxTeamMember()
    {
        if (_teamInfo == null)
        {
            return 0;
        }

        if (_teamInfo.maxTeamMember != 0)
        {
            return _teamInfo.maxTeamMember;
        }

        return 5;
    }

    private void UpdateOfflineTime()
    {

    }

    /// <summary>
    /// Converts one member, in the form used by add-member notices. Deadline rule: online, or no
    /// team → 0. Offline and already listed → the stored deadline, even if it is 0 from when they
    /// were online. Offline and not listed → now + 120.
    /// </summary>
    public TeamMemberInfo ConvertNewTeamMemberInfo2TeamMemberInfo(NewTeamMemberInfo info)
    {
        TeamMemberInfo tmInfo = new TeamMemberInfo();
        tmInfo.Captain = info.Captain;
        tmInfo.Hair = info.Hair;
        tmInfo.Hp = info.Hp;
        tmInfo.Job = (EnumJob)info.Job;
        tmInfo.Level = info.Level;
        tmInfo.Sex = (EnumSex)info.Sex;
        tmInfo.X = info.X;
        tmInfo.Y = info.Y;
        tmInfo.GsIdx = info.GsIdx;
        tmInfo.IsDeath = info.Isdeath;
        tmInfo.IsOffline = info.Isoffline;
        if (_teamInfo == null || info.Isoffline == 0)
        {
            tmInfo.ClientRemovalTeamTime = 0;
        }
        else if (_teamInfo != null)
        {
            TeamMemberInfo oldmem = GetTeamMebInfoById(info.PlayerId);
            if (oldmem != null && info.Isoffline == 1)
            {
                tmInfo.ClientRemovalTeamTime = oldmem.ClientRemovalTeamTime;
            }
            else
            {
                tmInfo.ClientRemovalTeamTime = (Singleton<TimeManager>.Instance.ServerTimeSecInt + RemoveTimeSecond);
            }

        }
        else
        {
            tmInfo.ClientRemovalTeamTime = (Singleton<TimeManager>.Instance.ServerTimeSecInt + RemoveTimeSecond);
        }
        tmInfo.JoinTime = info.JoinTime;
        tmInfo.CharData=new CharPropertyData(info.ObjPros, info.ObjPros.ObjID);
        tmInfo.PlayerId = info.PlayerId;
        tmInfo.PlayerMap = info.PlayerMap;
        tmInfo.PlayerName = info.PlayerName;
        tmInfo.MServerId = info.MServerId;
        tmInfo.CurDMIdx = info.CurDMIdx;
        tmInfo.CurHandUpInfo = new TeamHandUpInfo();
        tmInfo.CurHandUpInfo.Opt = info.CurHandUpInfo.Opt;
        tmInfo.CurHandUpInfo.MapCode = info.CurHandUpInfo.MapCode;
        tmInfo.IsAgreeDM = info.IsAgreeDM;
        tmInfo.IsAgreeHandUp = info.IsAgreeHandUp;
        tmInfo.PrepareHandUpInfo = new TeamHandUpInfo();
        tmInfo.PrepareHandUpInfo.Opt = info.PrepareHandUpInfo.Opt;
        tmInfo.PrepareHandUpInfo.MapCode = info.PrepareHandUpInfo.MapCode;
        tmInfo.Scoring = (int)info.Scoring;
        tmInfo.GuildName = info.GuildName;
        return tmInfo;
    }

    /// <summary>
    /// Only the first member in the notice is read. It is ignored if already listed, and otherwise
    /// appended to the end without re-sorting, then recorded as a known teammate. Requires a team.
    /// </summary>
    public void OnTeamAddMemberNtf(NewTeamInfo protoTeamInfo)
    {
        if (protoTeamInfo.MemberList.Count <= 0)
        {
            return;
        }

        NewTeamMemberInfo nInfo = protoTeamInfo.MemberList[0];
        if (GetTeamMebInfoById(nInfo.PlayerId) != null)
        {
            return;
        }

        TeamMemberInfo info = ConvertNewTeamMemberInfo2TeamMemberInfo(nInfo);
        _teamInfo.MemberList.Add(info);
        UpdateOldMebs();
        UpdatePlayerName();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamDataChange);
    }

    /// <summary>
    /// Reads only the first member in the notice. If that member is the hero, the whole team state
    /// is cleared with the "left team" tip and a task-option refresh is broadcast.
    /// </summary>
    public void OnTeamDelMemberNtf(NewTeamInfo protoTeamInfo)
    {
        if (protoTeamInfo.MemberList.Count <= 0)
        {
            return;
        }

        NewTeamMemberInfo nInfo = protoTeamInfo.MemberList[0];

        if (nInfo.PlayerId == Singleton<HeroModel>.Instance.GetPlayerId())
        {
            Clear(isNotice: true);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt);
            return;
        }
        if (_teamInfo == null)
        {
            return;
        }
        // Removes only the first entry with that PlayerId. A notice for an unlisted player changes
        // nothing but still sends the broadcast.
        for (int i = 0; i < _teamInfo.MemberList.Count; i++)
        {
            if (_teamInfo.MemberList[i].PlayerId == nInfo.PlayerId)
            {
                _teamInfo.MemberList.RemoveAt(i);
                break;
            }
        }
        UpdatePlayerName();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamDataChange);
        // With one member left, the hero is alone, and on a normal map a dialog offers to quit the
        // team.
        if (_teamInfo.MemberList.Count == 1)
        {
            if (Singleton<MapModel>.Instance.IsNormalMap())
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("TeamUi_3"), () =>
                {
                    Singleton<TeamModule>.Instance.SendQuitTeam();
                });
            }
        }
    }

    /// <summary>
    /// Decides whether a recruit broadcast opens the invite panel. It drops the broadcast in any of
    /// these cases: cross-server map, IgnoreRecruitInvite setting false, panel already open,
    /// isIgnoreInvite set, already in a team, inside a dungeon, the team's level requirement above
    /// the hero's, territory war, or the target's reward count used up.
    /// </summary>
    public void OnTeamBroInviteNtf(NewTeamBrocastInvite proto)
    {
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            return;
        }
        if(!Singleton<SettingModel>.Instance.GetBool(SystemType.IgnoreRecruitInvite))
        {
            return;
        }
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.TeamInvitePanel))
        {
            return;
        }
        if (isIgnoreInvite)
        {
            return;
        }
        if (HasTeam())
        {
            return;
        }
        if (Singleton<DungeonModel>.Instance.curDungeonId > 0)
        {
            return;
        }

        if (proto.TeamInfo.NeedLvl > Singleton<HeroModel>.Instance.GetLevel())
        {
            return;
        }

        // TalkMsg carries a second level requirement, read as an integer, with 1 as the default
        // when it is empty. Non-numeric text makes Int32.Parse throw.
        int needlv = 1;
        if (!string.IsNullOrEmpty(proto.TalkMsg))
        {
            needlv = Int32.Parse(proto.TalkMsg);
        }
        if (needlv > Singleton<HeroModel>.Instance.GetLevel())
        {
            return;
        }

        if(Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            return;
        }
        // Target 0 skips the reward check. Otherwise TypeValue gives the dungeon id, and the tower
        // type uses the current season stage's BloodDupId instead. The invite is dropped once the
        // current reward count reaches the maximum.
        if (proto.TeamInfo.TeamTargetIdx != 0)
        {
            TeamMeta tMeta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, proto.TeamInfo.TeamTargetIdx) as TeamMeta;
            if (tMeta != null)
            {
                int duplicateId = 0;
                if (!string.IsNullOrEmpty(tMeta.TypeValue))
                {
                    duplicateId = Int32.Parse(tMeta.TypeValue);
                }

                if (tMeta.DungeonValue == EnumTeamType.DungeonTower)
                {
                    duplicateId = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
                }
                if (duplicateId != 0)
                {
                    DuplicateMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, duplicateId) as DuplicateMeta;
                    int maxCount = Singleton<DungeonModel>.Instance.GetMaxRewardCountById(meta.DuplicateId);
                    if (Singleton<DungeonModel>.Instance.GetCurRewardCountById(meta.DuplicateId) >= maxCount)
                    {
                        return;
                    }
                }
            }
        }
        // The team is deduplicated against received invitations but not added to them. It goes to
        // the invite panel as its parameter.
        TeamInfo tInfo = ConvertTeamProto2Info(proto.TeamInfo);
        foreach (TeamInfo teamInfo in _beinviteList)
        {
            if (teamInfo.Id == tInfo.Id)
            {
                return;
            }
        }
        SortMebList(tInfo);
        string dec=GetInviteDec(tInfo);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamInvitePanel, 0, false, tInfo, true);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
    }

    /// <summary>
    /// Formats the TeamUi_1 text with the captain's name and the target name. When no member is
    /// flagged captain, the target name fills both slots. Intern keeps the result usable after the
    /// zstring block ends.
    /// </summary>
    public string GetInviteDec(TeamInfo teamInfo)
    {
        string name = "";
        foreach (TeamMemberInfo teamMemberInfo in teamInfo.MemberList)
        {
            if (teamMemberInfo.Captain == 1)
            {
                name = teamMemberInfo.PlayerName;
                break;
            }
        }

        if (string.IsNullOrEmpty(name))
        {
            name = GetCfgName(teamInfo.TeamTargetIdx);
        }
        using (zstring.Block())
            return zstring.Format(LanguageManager.Get("TeamUi_1"), name, GetCfgName(teamInfo.TeamTargetIdx)).Intern();
    }
    /// <summary>
    /// Removes one entry with the given Id; if several match, the last one found is removed.
    /// </summary>
    public void RemoveBeinviteById(int id)
    {
        TeamInfo delInfo = null;
        foreach (TeamInfo teamInfo in _beinviteList)
        {
            if (teamInfo.Id == id)
            {
                delInfo = teamInfo;
            }
        }
        if (delInfo != null)
        {
            _beinviteList.Remove(delInfo);
        }
    }

    /// <summary>
    /// Applies a partial update to one member of the current team, ignoring notices for other team
    /// ids. Fields equal to 0 or empty mean "unchanged", except that Hp is also written when
    /// Isdeath is 1, so a dead member's 0 HP is stored. IsDeath is written on each match. The
    /// broadcast is sent only when the member is found.
    /// </summary>
    public void OnTeamUpdateSingleNtf(TeamMemberInfoChange proto)
    {
        if (_teamInfo == null)
        {
            return;
        }
        if (!_teamInfo.Id.Equals((int)proto.Teamid))
        {
            return;
        }
        for(int i = 0; i < _teamInfo.MemberList.Count; i++)
        {
            if (_teamInfo.MemberList[i].PlayerId.Equals(proto.PlayerId.ToString()))
            {
                if (proto.Job != 0)
                {
                    _teamInfo.MemberList[i].Job = (EnumJob)proto.Job;
                }
                if (proto.Level != 0)
                {
                    _teamInfo.MemberList[i].Level = proto.Level;
                }
                if (!string.IsNullOrEmpty(proto.MapName))
                {
                    _teamInfo.MemberList[i].PlayerMap = proto.MapName;
                }
                if (proto.Hp != 0 || proto.Isdeath==1)
                {
                    _teamInfo.MemberList[i].Hp = proto.Hp;
                }
                if (proto.X != 0)
                {
                    _teamInfo.MemberList[i].X = proto.X;
                }
                if (proto.Y != 0)
                {
                    _teamInfo.MemberList[i].Y = proto.Y;
                }
                _teamInfo.MemberList[i].IsDeath = proto.Isdeath;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamDataChange);
                return;
            }
        }
        
    }
    
    /// <summary>
    /// Returns two empty strings.
    /// </summary>
    public (string, string) GetInviteDec2()
    {
        return ("", "");
    }

    /// <summary>
    /// Asks the captain to approve a member's request to become captain, with a 30-second dialog.
    /// Both buttons re-check HasTeam, since the team may break up while the dialog is open.
    /// </summary>
    public void OnTeamCaptainApproveApplyCaptain(NewTeamMemberInfo protoMemberInfo)
    {
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
            string.Format(LanguageManager.Get("TeamUi_41"), protoMemberInfo.PlayerName), () =>
            {
                if (HasTeam())
                {
                    Singleton<TeamModule>.Instance.SendConfirmApplyCaptain(true, protoMemberInfo);
                }
            }, () =>
            {
                if (HasTeam())
                {
                    Singleton<TeamModule>.Instance.SendConfirmApplyCaptain(false, protoMemberInfo);
                }
            }, cType: UIParamTipCheck.CtType.OK_NO_CHECK, keepTime: 30, cancelStr: LanguageManager.Get("TeamUi_42"));
    }

        /// <summary>
        /// Inside a dungeon the confirmation also leaves the dungeon, sending the leave-team
        /// request first and then the leave-dungeon request for curDungeonId.
        /// </summary>
        public void SendLeaveTeam()
    {
        if (Singleton<DungeonModel>.Instance.CheckInDungeon())
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("TeamUi_22"),
                () =>
                {
                    Singleton<TeamModule>.Instance.SendLeaveTeam();
                    Singleton<DungeonModule>.Instance.SendLeaveDungeon(Singleton<DungeonModel>.Instance.curDungeonId);
                }, cType: UIParamTipCheck.CtType.OkAndCancel
            );
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("TeamUi_25"), () =>
            {
                Singleton<TeamModule>.Instance.SendLeaveTeam();
            }, cType: UIParamTipCheck.CtType.OkAndCancel);
        }
    }

    /// <summary>
    /// Skips the request when either the id or the name is empty, and otherwise asks for
    /// confirmation by name. OnTimer's automatic kicks call TeamModule directly and skip this
    /// dialog.
    /// </summary>
    public void SendKickTeam(string playerId, string playerName)
    {
        if (!CheckTeamOptAllow(true))
        {
            return;
        }
        if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(playerName))
        {
            return;
        }

        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("TeamCaptain_5", playerName), ()=>
        {
            Singleton<TeamModule>.Instance.SendKickTeam(playerId, playerName);
        }, cType: UIParamTipCheck.CtType.OkAndCancel);
    }

    public void SendTransferCaptain(string playerName, string playerId)
    {
        Singleton<TeamModule>.Instance.SendTransferCaptain(playerName, playerId);
    }
    
    /// <summary>
    /// Passes three gates in order, each showing a tip and stopping on failure. allowApply must be
    /// 0. The cooldown started at applyCD must have run out: example applyCD 1000, now 1050 → (1000
    /// + 120) - 1050 = 70 seconds shown. The last application must be at least 30 seconds old.
    /// Requires a team.
    /// </summary>
    public void SendApplyCaptain(ulong playerId, string name)
    {
        if (GetIsAllowApplyCaptain() != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamCaptain_2"));
            return;
        }
        int applyTime= GetApplyCaptainCDStart();
        if (applyTime > 0)
        {
            int countDown = (applyTime+RemoveTimeSecond) - Singleton<TimeManager>.Instance.ServerTimeSecInt;
            if (countDown>0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("TeamCaptain_3"),
                    countDown));
                return;
            }
        }

        if (GetApplyCaptionTime()+30 -
            Singleton<TimeManager>.Instance.ServerTimeSecInt>0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(
                LanguageManager.Get("TeamApplyCaptain_10202"));
            return;
        }
        Singleton<TeamModule>.Instance.SendApplyCaptain(
            playerId, name);
    }

    public void SendFollowCaptain(int i)
    {
    }

    public int GetLastCallTime()
    {
        return 0;
    }

    /// <summary>
    /// Each check that fails shows its own tip and returns false, so only the first failing reason
    /// is shown. The checks are: already called, 5 or more members, dungeon entry limit, world-boss
    /// countdown on a normal map, a non-team dungeon, and the hero's level below the team's
    /// NeedLevel.
    /// </summary>
    public bool IsCanCaptainCall()
    {
        if (Singleton<TeamModule>.Instance.GetIsCalled())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_35"));
            return false;
        }

        if (Singleton<TeamModel>.Instance.GetTeamMebs().Count >= 5)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_31"));
            return false;
        }

        if (!Singleton<DungeonModel>.Instance.CheckEnterLimit())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_33"));
            return false;
        }

        //处在世界Boss准备倒计时阶段                  
        TimeLimitNoticeDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.TimeLimitNoticeDB) as TimeLimitNoticeDao;
        // Tries notice entry 400 first and falls back to 401 only when the first finds nothing.
        dao.queryOneByTime(400, out var noticeMeta, out var _);
        if (noticeMeta == null)
        {
            dao.queryOneByTime(401, out noticeMeta, out var _);
        }
        if (Singleton<DungeonModule>.Instance.WorldBossID != 0 && noticeMeta != null &&
            Singleton<MapModel>.Instance.IsNormalMap())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_32"));
            return false;
        }

        if (Singleton<DungeonModel>.Instance.curDungeonMeta != null &&
            !Singleton<DungeonModel>.Instance.curDungeonMeta.IsTeam())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_34"));
            return false;
        }

        TeamInfo tInfo = Singleton<TeamModel>.Instance.GetTeamInfo();
        if (tInfo != null && Singleton<HeroModel>.Instance.GetLevel()< tInfo.NeedLevel)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_37"));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opens the call panel only when IsCanCaptainCall passes; that check shows its own tip when it
    /// fails.
    /// </summary>
    public void SendCaptainCall()
    {
        if (IsCanCaptainCall())
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamCalledPanel, 0, false, null, true);
        }
    }

    public void SendGetTargetList()
    {
        Singleton<TeamModule>.Instance.SendGetTargetList();
    }
    /// <summary>
    /// Holds the paging state for SendGetTeamList. _totalTeamPage is -1 until a reply states the
    /// page count.
    /// </summary>
    private int _targetIdx;
    private int _reqPageIdx;
    private int _totalTeamPage;

    /// <summary>
    /// Target 0 asks for nearby teams, using the ids of visible players who have a team. For other
    /// targets, pages are requested one at a time. A new target or isNew restarts at page 1 and
    /// clears the listings. Example: with 3 total pages, calls request pages 1, 2 and 3, and later
    /// calls send nothing until the query restarts.
    /// </summary>
    public void SendGetTeamList(int targetIdx,bool isNew=false)
    {
        if (targetIdx == 0)
        {
            _teamAllMap.Clear();
            Singleton<TeamModule>.Instance.SendGetNearbyTeamList(GetNearPlayerHaveTeam());
            return;
        }
        if (targetIdx != _targetIdx || isNew)
        {
            _reqPageIdx = 1;
            _teamAllMap.Clear();
            _totalTeamPage = -1;
        }
        _targetIdx = targetIdx;
        
        if (_totalTeamPage != -1)
        {
            if (_reqPageIdx > _totalTeamPage)
            {
                return;
            }
        }

        Singleton<TeamModule>.Instance.SendGetTeamList(_reqPageIdx, targetIdx);
        // Advances as soon as the request is sent, before any reply, so quick repeated calls ask
        // for the next pages in turn.
        _reqPageIdx++;
    }

    /// <summary>
    /// Returns an empty string when the target has no TeamDB row.
    /// </summary>
    public string GetCfgName(int targetIdx)
    {
        TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, targetIdx) as TeamMeta;
        if (meta != null)
        {
            return meta.TypeName;
        }
        return "";
    }

    /// <summary>
    /// Returns the live slot map that the listing handlers fill.
    /// </summary>
    public Dictionary<int, TeamSampleInfo> GetSomeTypeTeams()
    {
        return _teamAllMap;
    }

    public string GetCfgLevel(int targetIdx)
    {
        TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, targetIdx) as TeamMeta;
        if (meta != null)
        {
            return meta.Level.ToString();
        }
        return "";
    }

    ///获取组队数量 参数为目标id
    public int GetTeamCount(int targetIdx)
    {
        if (_allTeamCount == null || _allTeamCount.Count == 0)
        {
            return 0;
        }

        _allTeamCount.TryGetValue(targetIdx, out int count);
        return count;
    }

    public void NoticeChangeLine()
    {
    }

    public void SendApplyTeam(uint dataId, string pwd = null)
    {
        Singleton<TeamModule>.Instance.SendApplyTeam(dataId, pwd);
    }

    /// <summary>
    /// The TeamModule call is made with false as the second argument on every call.
    /// </summary>
    public void SendInviteTeamAck(uint dataId)
    {
        Singleton<TeamModule>.Instance.SendInviteTeamAck(dataId, false);
    }

    public void SendBroInvite(int inviteType)
    {
        Singleton<TeamModule>.Instance.SendBroInvite(inviteType);
    }

    public bool IsOpenVoice()
    {
        return false;
    }

    public bool HasApply()
    {
        if (_applyList!=null && _applyList.Count>0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Type 1 gives the custom team name, falling back to the target's TypeName. Type 2 gives the
    /// TypeName. Type 3 gives the TeamUi_2 text with the TypeName and NeedLevel. Any other type, or
    /// a missing TeamDB row, gives the TipsView_12 text; with no team the result is empty.
    /// </summary>
    public string GetTeamNameByType(int type)
    {
        if (!HasTeam())
        {
            return "";
        }

        TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, _teamInfo.TeamTargetIdx) as TeamMeta;
        if (meta != null)
        {
            switch (type)
            {
                case 1://目标名称
                    string teamName = _teamInfo.Name;
                    if (!string.IsNullOrEmpty(teamName))
                    {
                        return teamName;
                    }
                    return meta.TypeName;
                case 2:
                    return meta.TypeName;
                case 3:
                    int need = _teamInfo.NeedLevel;
                    return string.Format(LanguageManager.GetFormat("TeamUi_2", meta.TypeName, (need).ToString()));
                default:
                    break;
            }
        }
        return LanguageManager.Get("TipsView_12");
    }

    /// <summary>
    /// Lists visible players, other than the hero, whose property data shows no team. Each entry is
    /// marked online.
    /// </summary>
    public List<TeamInvitationInfo> GetNearPlayer()
    {
        var playerList = MonoSingleton<CharManager>.Instance.GetAllPlayers();
        List<TeamInvitationInfo> infos = new List<TeamInvitationInfo>();
        foreach (var player in playerList)
        {
            if (player.isHero)
            {
                continue;
            }
            var comPlayer = player.GetComponent<ComPlayer>(false);
            var playerInfo = comPlayer.comProp.propertyData;
            if (playerInfo.GetTeamId() > 0)
            {
                continue;
            }

            TeamInvitationInfo info = new TeamInvitationInfo();
            info.PlayerId = player.GetPlayerData().GetPlayerId();
            info.PlayerName = player.GetName();
            info.Sex = player.GetPlayerData().GetSex();
            info.Job = player.GetPlayerData().GetJob();
            info.Level = player.GetPlayerData().GetLevel();
            info.Hair = player.GetPlayerData().GetHair();
            info.GuildName = player.GetPlayerData().GetGuildName();
            info.Scoring = player.GetPlayerData().GetCombat();
            info.isOffLine = false;

            infos.Add(info);
        }
        return infos;
    }

    /// <summary>
    /// Returns the object ids of visible players, other than the hero, whose team id is positive.
    /// The TeamInvitationInfo filled here is not added to the result; only objId is.
    /// </summary>
    public List<uint> GetNearPlayerHaveTeam()
    {
        var playerList = MonoSingleton<CharManager>.Instance.GetAllPlayers();
        List<uint> infos = new List<uint>();
        foreach (Entity paramObj in playerList)
        {
            if (paramObj.isHero)
            {
                continue;
            }

            if (paramObj.GetPlayerData().GetTeamId() <= 0)
            {
                continue;
            }

            TeamInvitationInfo info = new TeamInvitationInfo();
            info.PlayerId = paramObj.objId.ToString();
            info.PlayerName = paramObj.GetName();
            info.Sex = paramObj.GetPlayerData().GetSex();
            info.Job = paramObj.GetPlayerData().GetJob();
            info.Level = paramObj.GetPlayerData().GetLevel();
            info.Hair = paramObj.GetPlayerData().GetHair();
            info.GuildName = paramObj.GetPlayerData().GetGuildName();
            info.Scoring = paramObj.GetPlayerData().GetCombat();
            info.isOffLine = false;

            infos.Add(paramObj.objId);
        }

        return infos;
    }

    /// <summary>
    /// Lists the FriendModel best-friend list as invitation entries, with no filter for team or
    /// online state.
    /// </summary>
    public List<TeamInvitationInfo> GetFriendPlayer()
    {
        var playerList = Singleton<FriendModel>.Instance.GetBestFriendList();
        List<TeamInvitationInfo> infos = new List<TeamInvitationInfo>();
        foreach (RelationClassData paramObj in playerList)
        {
            TeamInvitationInfo info = new TeamInvitationInfo();
            info.PlayerId = paramObj.PlayerId;
            info.PlayerName = paramObj.PlayerName;
            info.Sex = paramObj.Sex;
            info.Job = paramObj.Job;
            info.Level = paramObj.Level;
            info.Hair = paramObj.Hair;
            info.GuildName = paramObj.GuildName;
            info.Scoring = paramObj.SendScoring;

            infos.Add(info);
        }
        return infos;
    }

    /// <summary>
    /// Empties the former-teammate record and then seeds it with the current members.
    /// </summary>
    private void InitOldMebs()
    {
        _oldMebs.Clear();
        UpdateOldMebs();
    }

    /// <summary>
    /// Stores references to the member objects, so later changes to a stored object show up here. A
    /// full rebuild swaps in the new objects for the same ids.
    /// </summary>
    private void UpdateOldMebs()
    {
        string currPlayerId = Singleton<HeroModel>.Instance.GetPlayerId();
        foreach (var p in GetTeamMebs())
        {
            if (p.PlayerId != currPlayerId)
            {
                _oldMebs[p.PlayerId] = p;
            }
        }
    }

    /// <summary>
    /// Lists recorded teammates who are no longer in the current team. Their offline flag is
    /// whatever was stored when they were last seen.
    /// </summary>
    public List<TeamInvitationInfo> GetOldMebs()
    {
        List<TeamInvitationInfo> mebs = new List<TeamInvitationInfo>();
        foreach (KeyValuePair<string, TeamMemberInfo> element in _oldMebs)
        {
            if (!IsMyTeamMeb(element.Value.PlayerId))
            {
                TeamInvitationInfo info = new TeamInvitationInfo();
                info.PlayerId= element.Value.PlayerId;
                info.PlayerName = element.Value.PlayerName;
                info.Sex = element.Value.Sex;
                info.Job = element.Value.Job;
                info.Level = element.Value.Level;
                info.Hair = element.Value.Hair;
                info.GuildName = element.Value.GuildName;
                info.Scoring = element.Value.Scoring;
                info.isOffLine = element.Value.IsOffline == 1;

                mebs.Add(info);
            }
        }

        return mebs;
    }

    /// <summary>
    /// Lists guild members other than the hero who are online and not already in the team. A
    /// nonzero "offt" property counts as offline, and a missing one as online.
    /// </summary>
    public List<TeamInvitationInfo> GetGuildMebs()
    {
        List<GuildMemberData> guildMebs = Singleton<GuildModel>.Instance.GetMebs();
        List<TeamInvitationInfo> infos = new List<TeamInvitationInfo>();
        foreach (var p in guildMebs)
        {
            if (p.PlayerId.Equals(Singleton<HeroModel>.Instance.GetPlayerId()))
            {
                continue;
            }
            int isOff = p.Property.ContainsKey("offt") ? (int)p.Property["offt"] : 0;
            if (isOff != 0)
            {
                continue;
            }

            if (IsMyTeamMeb(p.PlayerId))
            {
                continue;
            }

            TeamInvitationInfo info = new TeamInvitationInfo();
            info.PlayerId = p.PlayerId;
            info.PlayerName = p.Name;
            info.Sex = (EnumSex)p.Sex;
            info.Job = (EnumJob)p.Job;
            info.Level = p.Lvl;
            info.Hair = p.Hair;
            info.GuildName = Singleton<GuildModel>.Instance.GetGuildName();
            info.Scoring = p.Combat;
            info.isOffLine = false;
            infos.Add(info);
        }
        return infos;
    }

    /// <summary>
    /// Fills a head widget with level, job icon and portrait. The cShowLevel and cShowJob
    /// controllers take index 0 when the matching child exists and 1 when it does not. The imgIco
    /// child and both controllers must exist, since they are used without checks.
    /// </summary>
    public void SetTeamHead(GComponent viewHead, EnumJob job, int dataLevel, EnumSex sex, int dataHair)
    {
        if (viewHead != null)
        {
            var levelLab = viewHead.GetChild("labLevel").asTextField;
            var headIcon = viewHead.GetChild("imgIco").asLoader;
            var jobIcon = viewHead.GetChild("imgJob").asLoader;

            var jobShow = viewHead.GetController("cShowJob");
            var levelShow = viewHead.GetController("cShowLevel");

            if (levelLab != null)
            {
                levelLab.text = "Lv." + dataLevel;
                levelShow.selectedIndex = 0;
            }
            else
            {
                levelShow.selectedIndex = 1;
            }

            if (jobIcon != null)
            {
                jobIcon.url = Singleton<ToolManager>.Instance.GetJobIconUrl(job);
                jobShow.selectedIndex = 0;
            }
            else
            {
                jobShow.selectedIndex = 1;
            }

            headIcon.url = Singleton<ToolManager>.Instance.GetRoleHead(job, sex);            
        }
    }

    /// <summary>
    /// Blanks the level text and both icons and sets both controllers to index 1. Every child and
    /// controller must exist, since none is checked.
    /// </summary>
    public void SetTeamHeadNull(GComponent viewHead)
    {
            var levelLab = viewHead.GetChild("labLevel").asTextField;
            var headIcon = viewHead.GetChild("imgIco").asLoader;
            var jobIcon = viewHead.GetChild("imgJob").asLoader;

            var jobShow = viewHead.GetController("cShowJob");
            var levelShow = viewHead.GetController("cShowLevel");
            
                levelLab.text = "";
                levelShow.selectedIndex = 1;
            
                jobIcon.url = "";
                jobShow.selectedIndex =1;
            
            headIcon.url = "";

    }

    /// <summary>
    /// Blocks a repeat invite to the same name for 300 seconds. Example: invited at 1000 → at 1200
    /// the gap is 200 &lt; 300 → false; at 1300 the gap is 300 → true.
    /// </summary>
    public bool CheckInviteAllow(string playerName)
    {
        if (_inviteCache!=null && _inviteCache.TryGetValue(playerName, out var time))
        {
            if ((Singleton<TimeManager>.Instance.ServerTimeSecInt - time) < 300)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the seconds since the last invite to that name, or 0 when no invite is recorded,
    /// which matches an invite sent this second.
    /// </summary>
    public int GetInviteAllow(string playerName)
    {
        if (_inviteCache!=null && _inviteCache.TryGetValue(playerName, out var time))
        {
            return (Singleton<TimeManager>.Instance.ServerTimeSecInt - time);
        }
        return 0;
    }

    /// <summary>
    /// Overwrites any earlier stamp, so each new invite restarts the 300-second cooldown.
    /// </summary>
    public void AddInviteCache(string PlayerName)
    {
        if (_inviteCache == null)
        {
            _inviteCache = new Dictionary<string, int>();
        }
        _inviteCache[PlayerName] = Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    /// <summary>
    /// Returns the live application list.
    /// </summary>
    public List<NewTeamMemberInfo> GetApplyList()
    {
        return _applyList;
    }

    public void SendCaptionApproveConfirm(NewTeamMemberInfo data, int accept)
    {
        Singleton<TeamModule>.Instance.SendCaptionApproveConfirm(data, accept);
    }

    /// <summary>
    /// Removes only the first application with that name, and broadcasts even when nothing matched.
    /// </summary>
    public void RemoveApplyByName(string playerName)
    {
        for (int i = 0; i < _applyList.Count; i++)
        {
            if (_applyList[i].PlayerName == playerName)
            {
                _applyList.RemoveAt(i);
                break;
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamApplyListChange);
    }

    /// <summary>
    /// Formats the TeamUi_2 text from a listed team. The team's custom name is used when set,
    /// otherwise the target's TypeName, with NeedLvl as the level.
    /// </summary>
    public string GetTeamNameByTeamInfo(TeamSampleInfo teamInfo)
    {
        if (teamInfo == null)
        {
            return "";
        }

        int needLv = teamInfo.NeedLvl;
        string targetName = teamInfo.Name;

        IMeta iMeta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, teamInfo.TeamTargetIdx);
        if (iMeta != null)
        {
            TeamMeta meta = iMeta as TeamMeta;
            if (meta != null && string.IsNullOrEmpty(targetName))
            {
                targetName = meta.TypeName;
            }
        }

        return LanguageManager.GetFormat("TeamUi_2", targetName, needLv.ToString());
    }

    /// <summary>
    /// Returns the names of members whose Level is below dungeonLevel, or an empty list without a
    /// team.
    /// </summary>
    public List<string> GetMemberNamesLevelLess(int dungeonLevel)
    {
        List<string> ret = new List<string>();

        if (HasTeam())
        {
            foreach (TeamMemberInfo memberInfo in _teamInfo.MemberList)
            {
                if (memberInfo.Level < dungeonLevel)
                {
                    ret.Add(memberInfo.PlayerName);
                }
            }
        }

        return ret;
    }

    public int GetMemberCount()
    {
        if (HasTeam())
        {
            return _teamInfo.MemberList.Count;
        }

        return 0;
    }
    /// <summary>
    /// 检测五人队伍是否已满
    /// </summary>
    /// <returns></returns>
    public bool CheckMemberFull()
    {
        return GetMemberCount() >= 5;
    }

    /// <summary>
    /// Sets the team target for a dungeon. Without a team it sends a create-team request. With one
    /// it sends a change-team request that keeps the current auto-join, guild and password
    /// settings. Both use the row's Level, except the tower type, which uses the LimitLevel of the
    /// season stage's blood dungeon.
    /// </summary>
    public void AutoTeamSet(int dungeonId, bool hasTeam, Action autoCallBack)
    {
        TeamMeta retMeta = GetTeamMetaByDungeonId(dungeonId);
        if (retMeta == null)
        {
            return;
        }

        if (!hasTeam)
        {
            int lv = retMeta.Level;
            if (retMeta.DungeonValue == EnumTeamType.DungeonTower)
            {
                var stageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
                lv = (Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB,
                    stageMeta.BloodDupId) as DuplicateMeta).LimitLevel;
            }

            Singleton<TeamModule>.Instance.SendCreateTeam(retMeta.Idx,
                lv, true, false, "", true, autoCallBack);
        }
        else
        {
            TeamInfo tInfo = Singleton<TeamModel>.Instance.GetTeamInfo();
            int lv = retMeta.Level;
            if (retMeta.DungeonValue == EnumTeamType.DungeonTower)
            {
                var stageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
                lv = (Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB,
                    stageMeta.BloodDupId) as DuplicateMeta).LimitLevel;
            }
            Singleton<TeamModule>.Instance.SendChangeTeam(retMeta.Idx,
                lv, tInfo.IsAutoJoin == 1, tInfo.IsGuild == 1, tInfo.Pwd, autoCallBack);
        }
    }

    /// <summary>
    /// Scans every TeamDB row. A DungeonTeam or DungeonDevil row whose TypeValue equals dungeonId
    /// wins and ends the scan. Until then, the last DungeonTower row seen is kept as the result, so
    /// an unmatched id returns the tower row if there is one. Only when nothing is found is an
    /// error logged and null returned.
    /// </summary>
    public TeamMeta GetTeamMetaByDungeonId(int dungeonId)
    {
        List<IMeta> teamMetaList = Singleton<DaoManager>.Instance.QueryAll(DBName.TeamDB);
        TeamMeta ret = null;
        for (int i = 0, iMax = teamMetaList.Count; i < iMax; ++i)
        {
            TeamMeta meta = teamMetaList[i] as TeamMeta;
            if (meta.DungeonValue == EnumTeamType.DungeonTower)
            {
                ret = meta;
            }

            if (meta.DungeonValue == EnumTeamType.DungeonTeam || meta.DungeonValue == EnumTeamType.DungeonDevil)
            {
                if (!string.IsNullOrEmpty(meta.TypeValue) && int.Parse(meta.TypeValue) == dungeonId)
                {
                    ret = meta;
                    break;
                }
            }
        }

        if (ret == null)
        {
            Logger.LogError(string.Format("组队表未找到副本Id为{0}的配置", dungeonId));
        }
        return ret;
    }

    public bool HasApplyCaptain()
    {
        return false;
    }
    
    /// <summary>
    /// These three getters read _teamInfo without a check and require a team.
    /// </summary>
    public int GetIsAllowApplyCaptain()
    {
        return _teamInfo.allowApply;
    }
    public int GetApplyCaptainCDStart()
    {
        return _teamInfo.applyCD;
    }
    public int GetApplyCaptionTime()
    {
        return _teamInfo.applyCaptionTime;
    }

    /// <summary>
    /// Returns false when no member is flagged captain or the captain's current map forbids
    /// following.
    /// </summary>
    public bool LaderCanFollowCaptain()
    {
        TeamMemberInfo mebInfo = GetTeamLeader();
        if (mebInfo == null || Singleton<MapModel>.Instance.CheckMapNoFollowCaptain(mebInfo.PlayerMap))
        {
            return false;
        }
        return true;
    }
}
