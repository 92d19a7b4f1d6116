/*
 * Keeps the client side of the team system: Init registers one handler per server team command on
 * the hall connector, the Send methods build protobuf requests and send them, and the handlers
 * pass successful replies to TeamModel or show a localized tip built from the result code. Most
 * Send methods first check ChallengerModel.IsBattle, or the map type for follow and summon, and
 * return after a tip. Some state is shared across a request and its reply. A send stores a
 * callback or the auto-create flag, and the matching handler reads it and in most cases clears it.
 * The recruit, follow and summon cooldowns are kept as absolute server-second timestamps that the
 * Get methods compare with the current server time. Init has to run before any reply can reach a
 * handler, and Dispose resets only the three timestamps.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using NetCmd;
using Object = UnityEngine.Object;
using UnityEngine;
using Module.Team;

/// <summary>
/// Reached through Singleton&lt;TeamModule&gt;.Instance; the handlers below are private and are
/// called only by the hall connector through the registrations made in Init.
/// </summary>
public class TeamModule : Singleton<TeamModule>
{
    /// <summary>
    /// Recruit cooldown in seconds, added to server time after a successful broadcast invite; it
    /// also sets how long the summon and captain-apply dialogs stay open (keepTime).
    /// </summary>
    public const int calledLeftTime = 30;
    /// <summary>
    /// Follow cooldown in seconds; SendFollowCaptain adds it to the current server time to get
    /// lastFollowTime.
    /// </summary>
    public const int followLeftTime = 180;
    /// <summary>
    /// Summon cooldown in seconds; SendCaptainCall adds it to the current server time to get
    /// lastConveneTime.
    /// </summary>
    public const int conveneLeftTime = 180;

    /// <summary>
    /// Absolute server time in seconds at which the recruit cooldown ends, and 0 when none has been
    /// set. For example, a broadcast that succeeds at server time 1000 stores 1030, and GetIsCalled
    /// stays true until the server clock reaches 1030.
    /// </summary>
    public int lastCalledTime = 0;
    /// <summary>
    /// End of the follow cooldown as an absolute server second. It is set before the follow request
    /// is sent, so it starts even if the server rejects that request.
    /// </summary>
    public int lastFollowTime = 0;
    /// <summary>
    /// End of the summon cooldown as an absolute server second. SendCaptainCall sets it locally,
    /// and OnCallMemberNtf overwrites it with the server's NextCallMemberTime.
    /// </summary>
    public int lastConveneTime = 0;
    /// <summary>
    /// Set by SendCreateTeam and cleared by OnTeamCreate. While it is true, OnTeamUpdateNtf skips
    /// the "joined a team" panel and tip for the player who has no team yet.
    /// </summary>
    bool _isAutoCreateTeam;
    /// <summary>
    /// Single slot for the pending create callback, so a second SendCreateTeam before the reply
    /// replaces the first. OnTeamCreate calls it only on Result 0 and clears it whatever the
    /// outcome.
    /// </summary>
    System.Action _createTeamSuccessCallback;
    /// <summary>
    /// Stored by SendChangeTeam and called by OnTeamChange when a change reply carries Result 0.
    /// </summary>
    System.Action _fixTeamSucessCallback;
    /// <summary>
    /// Stored by SendLeaveTeam, then called and cleared by OnTeamLeave on a successful leave reply.
    /// </summary>
    System.Action _leaveTeamSuccessCallback;


    /// <summary>
    /// Each server team command is bound to one handler here. Every handler checks the cast of the
    /// IMessage and does nothing when the payload is not the type it expects, except
    /// OnApplyCaptainAck and OnHandleApplyCaptain, which read fields without that check.
    /// </summary>
    public override void Init()
    {
        //组队
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_CREATE, OnTeamCreate);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_APPLY, OnTeamApply);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_INVITE, OnTeamInvite);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_KICK, OnTeamKick);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_LEAVE, OnTeamLeave);
        // The clear-team-info command shares OnTeamLeave. A Result 0 payload of that type
        // therefore clears the model and fires any pending leave callback, exactly as a leave
        // reply does.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CLEAR_TEAM_INFO, OnTeamLeave);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_CAPTION_CONFIRM, OnTeamCaptionConfirm);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_GET_TEAMINFO, OnTeamGetTeamInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_GET_TEAMLIST, OnTeamGetTeamList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_GET_NEARBY_TEAMLIST, OnTeamGetNearbyTeamList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_BRO_INVITE, OnTeamBroInvite);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_CHANG, OnTeamChange);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_CAPTION_APPROVE_REQ, OnTeamCaptionApproveReq);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_ADDMEMBER_NTF, OnTeamAddmemberNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_DELMEMBER_NTF, OnTeamDelmemberNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_UPDATE_NTF, OnTeamUpdateNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_BRO_INVITE_NTF, OnTeamBroInviteNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_INVITE_NTF, OnTeamInviteNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_UPDATE_MEMBER_NTF, OnTeamUpdateSingleNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_INVITECREATE, OnTeamInviteCreate);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_TRANSFERCAPTION_ACK, OnTransferCaptain);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_CAPTIONCHANGE_NTF, OnCaptainChangeNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_TARGETLIST_ACK, OnGetTargetList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_APPLY_CAPTION, OnApplyCaptainAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_HANDLE_APPLY_CAPTION, OnHandleApplyCaptain);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_APPLY_TOBE_MASTER_MASTER_CONFIRM_NTF, OnApplyCaptainConfirmNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_APPLY_TOBE_MASTER_MASTER_CONFIRM_ACK, OnApplyCaptainConfirmAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_FOLLOWCAPTION, OnFollowCaptain);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CALL_TEAMMATE, OnCallMemberAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CALL_TEAMMATE_NTF, OnCallMemberNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_CALLMEMBER_ACK, OnCallMemberNtfAck);
    }

    public void SendJump2Captions()
    {
    }


    /// <summary>
    /// The guards run in a fixed order: battle, then a Ladder dungeon, then a guild or
    /// TerritoryKaiHuang dungeon, then the level check. Only after all of them does the method
    /// store the auto flag and callback and send the request. The bools go out as 1 or 0, and the
    /// password is written both on the request and inside TeamInfo.
    /// </summary>
    public void SendCreateTeam(int teamTargetIdx = 1, int needLevel = 1, bool isAutoJoin = false, bool isGuild = false, string pwd = "", bool isAuto = false, System.Action successCallBack = null)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }
        var curMeta = Singleton<DungeonModel>.Instance.curDungeonMeta;
        if (curMeta != null && curMeta.Type == EnumDungeonType.Ladder)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_32");
            return;
        }
        else if (curMeta != null && (curMeta.Type == EnumDungeonType.GuildDungeon || curMeta.Type == EnumDungeonType.TerritoryKaiHuang))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_34");
            return;
        }
        // The level check only applies when needLevel is above 1, so the default of 1 never
        // blocks. For example, needLevel 30 with a level 25 hero shows TeamUi_7 and sends nothing.
        if (needLevel > 1 && needLevel > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamUi_7");
            return;
        }
        // These are stored before sending so that OnTeamCreate and OnTeamUpdateNtf can see them
        // when the replies arrive. An early return above leaves both untouched.
        _isAutoCreateTeam = isAuto;
        _createTeamSuccessCallback = successCallBack;
        NetCmd.NewTeamCreateReq req = new NetCmd.NewTeamCreateReq();
        req.Pwd = pwd;
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.TeamTargetIdx = teamTargetIdx;
        req.TeamInfo.NeedLvl = needLevel;
        req.TeamInfo.IsAutoJoin = isAutoJoin ? 1 : 0;
        req.TeamInfo.IsGuild = isGuild ? 1 : 0;
        req.TeamInfo.Pwd = pwd;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_CREATE, req);
    }


    /// <summary>
    /// The reply is read as NewTeamCreateReq. On Result 0 the method hides the join panel, shows
    /// TeamUi_40 and calls the stored callback. Any other result becomes a tip key: Result 5, for
    /// example, shows "TeamMsgError_5".
    /// </summary>
    private void OnTeamCreate(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamCreateReq;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TeamJoinPanel, false);
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_40"));
                if(_createTeamSuccessCallback != null)
                    _createTeamSuccessCallback();
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
        // Both fields are reset on every reply, including failed casts and error results, so the
        // auto flag cannot outlive the create attempt that set it.
        _isAutoCreateTeam = false;
        _createTeamSuccessCallback = null;
    }

    /// <summary>
    /// Uses the same guards as SendCreateTeam, except that a Ladder dungeon shows DungeonModule_33
    /// and there is no level check. The team is identified only by its id.
    /// </summary>
    public void SendApplyTeam(uint id, string pwd = "")
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        var curMeta = Singleton<DungeonModel>.Instance.curDungeonMeta;
        if (curMeta != null && curMeta.Type == EnumDungeonType.Ladder)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_33"); 
            return;
        }
        else if (curMeta != null && (curMeta.Type == EnumDungeonType.GuildDungeon || curMeta.Type == EnumDungeonType.TerritoryKaiHuang))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_34");
            return;
        }
        NetCmd.NewTeamApplyReq req = new NetCmd.NewTeamApplyReq();
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.Id = id;
        // An empty or null password is left unset on TeamInfo instead of being sent as an empty
        // string.
        if (!string.IsNullOrEmpty(pwd))
        {
            req.TeamInfo.Pwd = pwd;
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_APPLY, req);
    }

    /// <summary>
    /// Only a failed apply produces feedback here, and a Result 0 reply does nothing in this
    /// handler. The payload is read as NewTeamApplyCaptionApproveReq.
    /// </summary>
    private void OnTeamApply(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamApplyCaptionApproveReq;
        if (proto != null)
        {
            if (proto.Result != 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    ///通过名字邀请进队
    public void SendInviteTeamByName(string playerName, string targetPlayerId = "")
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        // Returns without a tip when the local player is not the team leader.
        if (!Singleton<TeamModel>.Instance.IsTeamLeader()) return;
        NetCmd.NewTeamInviteReq req = new NetCmd.NewTeamInviteReq();
        req.BeInvitePlayer = new NetCmd.NewTeamMemberInfo();
        req.BeInvitePlayer.PlayerName = playerName;
        req.InvitePlayer = new NetCmd.NewTeamMemberInfo();
        // The inviting side is filled from HeroModel, and the invited player is identified by name
        // plus the optional id.
        req.InvitePlayer.PlayerId = Singleton<HeroModel>.Instance.GetPlayerId();
        req.InvitePlayer.PlayerName = Singleton<HeroModel>.Instance.GetHeroName();
        req.TeamInfo = new NetCmd.NewTeamInfo();
        // targetPlayerId defaults to an empty string, so calls that give only a name send an empty
        // id.
        req.BeInvitePlayer.PlayerId = targetPlayerId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_INVITE, req);
    }

    /// <summary>
    /// 玩家组队返回
    /// </summary>
    private void OnTeamInvite(IMessage obj)
    {
        // A successful invite reply is passed whole to TeamModel.OnTeamInvite; an error shows the
        // TeamMsgError_ tip for its result code.
        var proto = obj as NetCmd.NewTeamInviteReq;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.OnTeamInvite(proto);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// The callback is stored before sending and survives until a successful OnTeamLeave. The team
    /// id comes from TeamModel and is cast to uint for the request.
    /// </summary>
    public void SendLeaveTeam(System.Action successCallback = null)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        _leaveTeamSuccessCallback = successCallback;
        NetCmd.NewTeamLeave req = new NetCmd.NewTeamLeave();
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.Id = (uint)Singleton<TeamModel>.Instance.GetTeamId();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_LEAVE, req);
    }

    /// <summary>
    /// Handles both the leave reply and the clear-team-info command. TeamModel is cleared before
    /// the callback runs, so the callback sees the player without a team.
    /// </summary>
    private void OnTeamLeave(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamLeave;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.Clear(true); //退出队伍
                if (_leaveTeamSuccessCallback != null)
                    _leaveTeamSuccessCallback();
                _leaveTeamSuccessCallback = null;
                // After leaving, all task options are told to refresh through a UI broadcast of
                // TaskOpt.All.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.All, 0));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    private void OnTeamCaptionConfirm(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamApplyCaptionApproveConfirm;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.OnTeamCaptionConfirm(proto.ApplyPlayer);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }



    /// <summary>
    /// Sends a bare NewTeamInfo holding only the id. The reply comes back through
    /// OnTeamGetTeamInfo, which either applies to join at once or opens the password panel.
    /// </summary>
    public void SendGetTeamInfo(int teamId)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamInfo req = new NetCmd.NewTeamInfo();
        req.Id = (uint)teamId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_GET_TEAMINFO, req);
    }

    /// <summary>
    /// No Result is checked here, and TeamInfo is read directly. A team with no password is applied
    /// to at once through SendApplyTeam, which runs its own battle and dungeon guards again.
    /// </summary>
    private void OnTeamGetTeamInfo(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamAllMemberNtf;
        if (proto != null)
        {
            if (string.IsNullOrEmpty(proto.TeamInfo.Pwd))
            {
                //无密码队伍直接申请进队
                SendApplyTeam(proto.TeamInfo.Id, "");
            }
            else
            {
                //带密码队伍显示入队界面
                TeamSampleInfo info = new TeamSampleInfo();
                // For a team with a password, the reply's fields are copied into a TeamSampleInfo
                // that is passed to the apply-enter panel, where the password is entered.
                info.Id = proto.TeamInfo.Id;
                info.TeamTargetIdx = proto.TeamInfo.TeamTargetIdx;
                info.NeedLvl = proto.TeamInfo.NeedLvl;
                info.Pwd = proto.TeamInfo.Pwd;
                info.IsAutoJoin = proto.TeamInfo.IsAutoJoin;
                info.IsGuild = proto.TeamInfo.IsGuild;
                info.Name = proto.TeamInfo.Name;
                info.CurDMIdx = proto.TeamInfo.CurDMIdx;
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamApplyEnterPanel, 0, true, info);
            }
        }
    }


    /// <summary>
    /// Sends no payload and has no battle guard. The reply is handled by OnGetTargetList, which
    /// passes it to TeamModel.
    /// </summary>
    public void SendGetTargetList()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_GET_TARGETLIST);
    }

    //修改队伍信息
    private void OnTeamChange(IMessage obj)
    {
        // Receives the change replies; SendChangeTeam and SendChangeNameTeam both send
        // C_NEWTEAM_CHANGENAME. On Result 0 the model is updated with false as the second
        // argument, where OnTeamUpdateNtf passes true.
        var proto = obj as NetCmd.NewTeamChangeTeam;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.UpdateTeamInfo(proto.TeamInfo, false);
                // The stored fix callback runs after the model update and before the TeamUi_39
                // success tip.
                if (_fixTeamSucessCallback != null) _fixTeamSucessCallback();
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_39"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// Applicant data from a successful approval request is passed to TeamModel; an error result
    /// shows the TeamMsgError_ tip.
    /// </summary>
    private void OnTeamCaptionApproveReq(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamApplyCaptionApproveReq;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.OnTeamCaptionApproveReq(proto.ApplyPlayer);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }



    /// <summary>
    /// Only the player name is copied from data into a new member entry, and accept is cast to
    /// uint, so a negative value would be sent as a large unsigned number (-1 becomes 4294967295).
    /// </summary>
    public void SendCaptionApproveConfirm(NetCmd.NewTeamMemberInfo data, int accept)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamApplyCaptionApproveConfirm req = new NetCmd.NewTeamApplyCaptionApproveConfirm();
        NetCmd.NewTeamMemberInfo member = new NetCmd.NewTeamMemberInfo();
        member.PlayerName = data.PlayerName;
        // ApplyPlayer is a repeated protobuf field, so the member is added to it rather than
        // assigned.
        req.ApplyPlayer.Add(member);
        req.Accept = (uint)accept;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_CAPTION_CONFIRM, req);
    }



    /// <summary>
    /// A successful add-member notice updates TeamModel and then shows the TeamUi_5 tip.
    /// </summary>
    private void OnTeamAddmemberNtf(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamAddMemberNtf;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.OnTeamAddMemberNtf(proto.TeamInfo);
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamUi_5");
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// A successful delete-member notice passes the team info to TeamModel and shows no tip.
    /// </summary>
    private void OnTeamDelmemberNtf(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamDelMemberNtf;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.OnTeamDelMemberNtf(proto.TeamInfo);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// Receives full-team updates. When the player has no team yet and no auto-create is pending,
    /// the update is treated as having just joined. On a challenger map only a tip is shown;
    /// elsewhere the team panel opens, a sound plays at the hero's position, and a one-member team
    /// is also offered the title setup dialog.
    /// </summary>
    private void OnTeamUpdateNtf(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamAllMemberNtf;
        if (proto != null)
        {
            if (!_isAutoCreateTeam && !Singleton<TeamModel>.Instance.HasTeam())
            {
                //弹出组队界面
                if (Singleton<MapModel>.Instance.IsChallengerMap())
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamUi_6");
                }
                else
                {
                    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TeamJoinPanel, false);
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamPanel);
                    // The sound is skipped when there is no hero agent, since its position is
                    // needed for the 3D sound.
                    if(MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
                        MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/System_Skill01_Button01.wav", 0f, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null, 1.0f);

                    // A member count of 1 means the local player is alone in the team, and only
                    // then is the TeamUi_24 dialog shown offering TeamTittleSetPanel.
                    if (proto.TeamInfo.MemberList.Count == 1)
                    {
                        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamUi_6");
                        Singleton<ToolManager>.Instance.ShowCheck(null, LanguageManager.Get("TeamUi_24"),
                            () =>
                            {
                                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamTittleSetPanel);
                            },
                            null,
                            UIParamTipCheck.CtType.OkAndCancel,
                            keepType: UIParamTipCheck.KeepType.Cancel);
                    }
                    else
                    {
                        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamUi_6");
                    }

                    Singleton<TeamModel>.Instance.NoticeChangeLine();
                }
            }
            // This runs after the HasTeam check above. Once the model holds the team, HasTeam
            // would be true and the joining branch could not be chosen.
            Singleton<TeamModel>.Instance.UpdateTeamInfo(proto.TeamInfo, true);
        }
    }

    /// <summary>
    /// Passes a single member change to TeamModel, with no Result check.
    /// </summary>
    private void OnTeamUpdateSingleNtf(IMessage obj)
    {
        var proto = obj as NetCmd.TeamMemberInfoChange;
        if (proto == null)
        {
            return;
        }

        Singleton<TeamModel>.Instance.OnTeamUpdateSingleNtf(proto);
    }

    /// <summary>
    /// Returns true while the recruit cooldown end lies in the future. The comparison is strict, so
    /// at exactly the end second it returns false.
    /// </summary>
    public bool GetIsCalled()
    {
        return (lastCalledTime > Singleton<TimeManager>.Instance.ServerTimeSecInt);
    }

    public bool GetIsFollow()
    {
        return (lastFollowTime > Singleton<TimeManager>.Instance.ServerTimeSecInt);
    }

    public bool GetIsConvene()
    {
        return (lastConveneTime > Singleton<TimeManager>.Instance.ServerTimeSecInt);
    }

    /// <summary>
    /// Returns the seconds left, clamped at 0. With an end of 1030 and a server time of 1012 it
    /// returns 18; at 1040 the negative difference becomes 0.
    /// </summary>
    public int GetCalledCd()
    {
        return (int)System.MathF.Max(0, lastCalledTime - Singleton<TimeManager>.Instance.ServerTimeSecInt);
    }

    /// <summary>
    /// Works like GetCalledCd, using lastFollowTime.
    /// </summary>
    public int GetFollowCd()
    {
        return (int)System.MathF.Max(0, lastFollowTime - Singleton<TimeManager>.Instance.ServerTimeSecInt);
    }

    /// <summary>
    /// Works like GetCalledCd, using lastConveneTime.
    /// </summary>
    public int GetConveneCd()
    {
        return (int)System.MathF.Max(0, lastConveneTime - Singleton<TimeManager>.Instance.ServerTimeSecInt);

    }


    /// <summary>
    /// The broadcast carries the current team info from TeamModel and the invite target as uint.
    /// The recruit cooldown is only set when OnTeamBroInvite receives a success.
    /// </summary>
    public void SendBroInvite(int inviteType)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamBrocastInvite proto = new NetCmd.NewTeamBrocastInvite();
        proto.InviteTarget = (uint)inviteType;
        proto.TeamInfo = Singleton<TeamModel>.Instance.GetProtoTeamInfo();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_BRO_INVITE, proto);
    }

    /// <summary>
    /// Replies to the local player's own broadcast. On success it shows TeamUi_38, starts the
    /// recruit cooldown and broadcasts RecriteSucess so that UI can refresh.
    /// </summary>
    private void OnTeamBroInvite(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamBrocastInvite;
        if (proto != null)
        {
            if (proto.Result != 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
                return;
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_38"));
                // Example: success at server time 5000 sets lastCalledTime to 5030, giving
                // GetCalledCd results from 30 down to 0.
                lastCalledTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + calledLeftTime;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RecriteSucess);
            }
        }
    }

    /// <summary>
    /// Checks the challenger ready map and the challenger map rather than IsBattle. It then
    /// requires a live hero agent and an existing team, and returns silently if either is missing.
    /// </summary>
    public void SendFollowCaptain(int followType = 0)
    {
        if (Singleton<MapModel>.Instance.IsChallengerReadyMap() || Singleton<MapModel>.Instance.IsChallengerMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (heroAgent == null || heroAgent.isDestroy)
            return;

        if (!Singleton<TeamModel>.Instance.HasTeam())
        {
            return;
        }

        // The cooldown starts here, before the request goes out, and does not depend on the
        // server's answer.
        lastFollowTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + followLeftTime;

        NetCmd.NewTeamFollowCaption proto = new NetCmd.NewTeamFollowCaption();
        proto.FollowType = (uint)followType;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_FOLLOWCAPTION, proto);
    }

    /// <summary>
    /// Every reply of this type is passed to ShowGeneralErrorCode with the TeamMsgError_{0} format,
    /// including Result 0.
    /// </summary>
    private void OnFollowCaptain(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamFollowCaption;
        if (proto == null)
            return;

        Singleton<ToolManager>.Instance.ShowGeneralErrorCode(proto.Result, "TeamMsgError_{0}");
    }

    /// <summary>
    /// Sends the hero's map code and position as a summon to teammates, after the same map, hero
    /// and team checks as SendFollowCaptain. The summon cooldown starts before the request is sent.
    /// </summary>
    public void SendCaptainCall()
    {
        if (Singleton<MapModel>.Instance.IsChallengerReadyMap() || Singleton<MapModel>.Instance.IsChallengerMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (heroAgent == null || heroAgent.isDestroy)
            return;

        if (!Singleton<TeamModel>.Instance.HasTeam())
            return;

        lastConveneTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + conveneLeftTime;

        NetCmd.NewTeamCallMemberReq proto = new NetCmd.NewTeamCallMemberReq();
        Vector3 pos = heroAgent.GetPos();
        proto.MapCode = Singleton<MapModel>.Instance.serverMapCode;
        // Coordinates are scaled by 10000 and truncated to uint, with Unity's ground axes mapped
        // as X from x, Y from z and H from y. For example, x = 12.34567 becomes 123456.
        proto.X = (uint)(pos.x * 10000);
        proto.Y = (uint)(pos.z * 10000);
        proto.H = (uint)(pos.y * 10000);

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CALL_TEAMMATE, proto);
    }

    /// <summary>
    /// Answers a received summon. isAgree is 1 from the accept button and 0 from cancel in
    /// OnCallMemberNtf, and the map code and coordinates from that notice are sent back unchanged.
    /// </summary>
    public void SendMemberCall(uint isAgree, string mapCode, uint x, uint y, uint h)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (heroAgent == null || heroAgent.isDestroy)
            return;

        if (!Singleton<TeamModel>.Instance.HasTeam())
            return;

        NetCmd.NewTeamCallMemberAck proto = new NetCmd.NewTeamCallMemberAck();
        proto.IsAgree = isAgree;
        proto.MapCode = mapCode;
        proto.X = x;
        proto.Y = y;
        proto.H = h;

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PLAYER_CALL_TEAMMATE_CON, proto);
    }

    /// <summary>
    /// Reply to the local player's own summon; a Result 0 reply shows nothing.
    /// </summary>
    private void OnCallMemberAck(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamCallMemberReq;
        if (proto == null || proto.Result == 0)
            return;

        Singleton<ToolManager>.Instance.ShowGeneralErrorCode(proto.Result, "TeamMsgError_{0}");
    }

    /// <summary>
    /// Shows a teammate's summon, but not while the hero is dead. On success the summon cooldown is
    /// taken from the server, and a confirm dialog stays up for calledLeftTime seconds
    /// (KeepType.Cancel), with accept and cancel each sending a SendMemberCall reply.
    /// </summary>
    public void OnCallMemberNtf(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamCallMemberAck;
        if (proto == null)
            return;
        if(Singleton<HeroModel>.Instance.GetIsDie())
            return;

        if (proto.Result == 0)
        {
            lastConveneTime = proto.NextCallMemberTime;
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("TeamTitle_1"), LanguageManager.Get("TeamMessage_1"),
                () =>
                {
                    // Death and combat are checked again on accept because the dialog may have
                    // stayed open for some time. Combat here means being outside a safe area while
                    // at least one player is attacking the hero.
                    if (Singleton<HeroModel>.Instance.GetIsDie())
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamMessage_12"));
                        return;
                    }
                    if (!Singleton<HeroModel>.Instance.heroData.InSafeArea() && Singleton<AISearchTargetModel>.Instance.GetAllHurtMePlayers().Count > 0)
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamMessage_13"));
                        return;
                    }

                    // Auto fight, follow, path finding and auto attack are all stopped before the
                    // acceptance is sent.
                    MonoSingleton<AIManager>.Instance.StopAutoFight();
                    MonoSingleton<AIManager>.Instance.StopFollow();
                    Singleton<AIFindPathModel>.Instance.StopFindPath();
                    MonoSingleton<AIManager>.Instance.StopAutoAttack();
                    SendMemberCall(1, proto.MapCode, proto.X, proto.Y, proto.H);
                },
                () =>
                {
                    SendMemberCall(0, proto.MapCode, proto.X, proto.Y, proto.H);
                },
                    UIParamTipCheck.CtType.OkAndCancel,
                    cancelStr: LanguageManager.Get("Global_CancelCD"),
                    keepTime: calledLeftTime,
                    keepType: UIParamTipCheck.KeepType.Cancel
            );
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(proto.Result, "TeamMsgError_{0}");
        }
    }

    /// <summary>
    /// Only an error result produces a tip here.
    /// </summary>
    public void OnCallMemberNtfAck(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamCallMemberAck;
        if (proto == null)
            return;

        if (proto.Result != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(proto.Result, "TeamMsgError_{0}");
        }
    }

    /// <summary>
    /// The sensitive-word check only runs for a non-empty name, so an empty name is sent as it is.
    /// All other settings are copied from the current TeamInfo, and the method returns silently
    /// when there is no team.
    /// </summary>
    public void SendChangeNameTeam(string name)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }
        if (!string.IsNullOrEmpty(name) && Singleton<ToolManager>.Instance.IsContainsSensitiveWord(name, true))
        {
            return;
        }
        NetCmd.NewTeamChangeTeam req = new NetCmd.NewTeamChangeTeam();
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.Name = name;
        // The current team info is read after the request object has been created, so a missing
        // team simply drops the partly built request.
        TeamInfo teamInfo = Singleton<TeamModel>.Instance.GetTeamInfo();
        if (teamInfo == null)
        {
            return;
        }
        req.TeamInfo.TeamTargetIdx = teamInfo.TeamTargetIdx;
        req.TeamInfo.NeedLvl = teamInfo.NeedLevel;
        req.TeamInfo.IsAutoJoin = teamInfo.IsAutoJoin;
        req.TeamInfo.IsGuild = teamInfo.IsGuild;
        req.TeamInfo.Pwd = teamInfo.Pwd;
        req.Pwd = teamInfo.Pwd;
        // Uses the same command as SendChangeTeam but does not touch _fixTeamSucessCallback.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_CHANGENAME, req);
    }

    /// <summary>
    /// Unlike SendCreateTeam, the level check here also applies when needLevel is 1. The hero must
    /// also exist and must not be in the dead state.
    /// </summary>
    public void SendChangeTeam(int teamTargetIdx, int needLevel, bool isAutoJoin, bool isGuild, string pwd, System.Action fixTeamAction = null)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }
        if (needLevel > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamUi_7"); 
            return;
        }
        Entity hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (hero == null || hero.isDestroy) { return; }

        if (hero.GetComponent<ComChar>(true).IsDeadState())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamMessage_11"));
            return;
        }

        NetCmd.NewTeamChangeTeam req = new NetCmd.NewTeamChangeTeam();
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.TeamTargetIdx = teamTargetIdx;
        req.TeamInfo.NeedLvl = needLevel;
        req.TeamInfo.IsAutoJoin = isAutoJoin ? 1 : 0;
        req.TeamInfo.IsGuild = isGuild ? 1 : 0;
        req.TeamInfo.Pwd = pwd;
        req.Pwd = pwd;
        TeamInfo teamInfo = Singleton<TeamModel>.Instance.GetTeamInfo();
        // The current team name is copied so that changing the settings keeps the name; with no
        // team the name is left unset.
        if (teamInfo != null)
        {
            req.TeamInfo.Name = teamInfo.Name;
        }
        // Stored only after every guard has passed, immediately before the request is sent.
        _fixTeamSucessCallback = fixTeamAction;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_CHANGENAME, req);
    }

    /// <summary>
    /// Another player's recruit broadcast is passed to TeamModel; this is separate from
    /// OnTeamBroInvite, which handles the local player's own broadcast.
    /// </summary>
    private void OnTeamBroInviteNtf(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamBrocastInvite;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.OnTeamBroInviteNtf(proto);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// Only the TeamInfo of a successful invite notice is passed on, whereas OnTeamInvite passes
    /// the whole message.
    /// </summary>
    private void OnTeamInviteNtf(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamInviteReq;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
                Singleton<TeamModel>.Instance.OnTeamInviteNtf(proto.TeamInfo);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// The answer is sent as Agree 1 or 0 for the team with the given id.
    /// </summary>
    public void SendInviteTeamAck(uint id, bool isAgree = false)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamInviteAck req = new NetCmd.NewTeamInviteAck();
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.Id = id;
        req.Agree = 0;
        if (isAgree) req.Agree = 1;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_INVITEACK, req);
    }

    /// <summary>
    /// The target is identified by both id and name.
    /// </summary>
    public void SendKickTeam(string playerId, string playerName)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamKick req = new NetCmd.NewTeamKick();
        req.BeKicker = new NetCmd.NewTeamMemberInfo();
        req.BeKicker.PlayerId = playerId;
        req.BeKicker.PlayerName = playerName;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_KICK, req);
    }

    /// <summary>
    /// Only an error result produces a tip; success is expected to show up through the member
    /// notices.
    /// </summary>
    private void OnTeamKick(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamKick;
        if (proto == null || proto.Result == 0)
            return;

        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
    }

    /// <summary>
    /// Only an error result produces a tip; a successful reply is ignored.
    /// </summary>
    private void OnTeamInviteCreate(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamInviteReq;
        if (proto != null)
        {
            if (proto.Result == 0)
            {
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// Sends the create command with the named player in TeamInfo.MemberList. It does not set
    /// _isAutoCreateTeam or the create callback.
    /// </summary>
    public void SendInviteCreate(string playerName)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }
        NetCmd.NewTeamCreateReq req = new NetCmd.NewTeamCreateReq();
        NetCmd.NewTeamMemberInfo memberReq = new NetCmd.NewTeamMemberInfo();
        memberReq.PlayerName = playerName;
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.MemberList.Add(memberReq);
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_CREATE, req);
    }

    /// <summary>
    /// The new captain is carried in the BeKicker field of the transfer message.
    /// </summary>
    public void SendTransferCaptain(string playerName, string playerId)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamTransferCaption req = new NetCmd.NewTeamTransferCaption();
        req.BeKicker = new NetCmd.NewTeamMemberInfo();
        req.BeKicker.PlayerName = playerName;
        req.BeKicker.PlayerId = playerId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TRANSFER_CAPTAIN, req);
    }

    /// <summary>
    /// Only an error result produces a tip.
    /// </summary>
    private void OnTransferCaptain(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamTransferCaption;
        if (proto == null || proto.Result == 0)
            return;

        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
    }

    /// <summary>
    /// On success, the first entry of MemberList supplies the name for the TeamMessage_4 tip, if
    /// the list is non-empty. The stored "teamApply" value is then reset to false;
    /// OnApplyCaptainAck checks that key through IsShowAlert before showing its dialog.
    /// </summary>
    private void OnCaptainChangeNtf(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamTransferCaptionNtf;
        if (proto == null)
            return;

        if (proto.Result == 0)
        {
            if (proto.TeamInfo.MemberList.Count > 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TeamMessage_4", proto.TeamInfo.MemberList[0].PlayerName));
            }
            Singleton<AlertModel>.Instance.SetCheckValue("teamApply", false);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
        }
    }

    /// <summary>
    /// The whole target list reply is passed to TeamModel.
    /// </summary>
    private void OnGetTargetList(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamGetTargetList;
        if (proto == null)
        {
            return;
        }

        Singleton<TeamModel>.Instance.OnGetTargetList(proto);
    }

    #region GetTeamList
    /// <summary>
    /// Requests one page of the team list for a team target; the reply goes to TeamModel through
    /// OnTeamGetTeamList.
    /// </summary>
    public void SendGetTeamList(int reqPageIdx, int targetIdx)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.GetNewTeamList req = new NetCmd.GetNewTeamList();
        req.ReqPageIdx = reqPageIdx;
        req.TargetIdx = targetIdx;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_GET_TEAMLIST, req);
    }

    private void OnTeamGetTeamList(IMessage obj)
    {
        var proto = obj as NetCmd.GetNewTeamList;
        if (proto != null)
        {
            Singleton<TeamModel>.Instance.OnTeamGetTeamList(proto);
        }
    }
    #endregion

    #region NearbyTeamList
    /// <summary>
    /// Each object id is copied into the repeated PlayerObjIdList field. An empty list sends an
    /// empty request, and a null list throws at Count.
    /// </summary>
    public void SendGetNearbyTeamList(List<uint> playerObjIdList)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.GetNearbyTeamList req = new NetCmd.GetNearbyTeamList();
        for (int i = 0; i < playerObjIdList.Count; i++)
        {
            req.PlayerObjIdList.Add(playerObjIdList[i]);
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_GET_NEARBY_TEAMLIST, req);
    }

    private void OnTeamGetNearbyTeamList(IMessage obj)
    {
        var proto = obj as NetCmd.GetNearbyTeamList;
        if (proto != null)
        {
            Singleton<TeamModel>.Instance.OnTeamGetNearbyTeamList(proto);
        }
    }
    #endregion

    /// <summary>
    /// The team chat message is sent before the request, so it is posted even if the server later
    /// rejects the application.
    /// </summary>
    public void SendApplyCaptain(ulong playerId, string name)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        Singleton<ChatModule>.Instance.SendChatMsg(ChatType.Team, string.Format(LanguageManager.Get("TeamCaptain_1"), name), 0, "teamSystem");
        NetCmd.NewTeamApplyCaption proto = new NetCmd.NewTeamApplyCaption();
        proto.ApplicantPlayerId = playerId;
        proto.ApplicantName = name;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_APPLY_CAPTION, proto);
    }

    /// <summary>
    /// Only replies whose applicant id, as a string, is a member of the local team are handled.
    /// Error codes use the TeamApplyCaptain_ prefix. On success, the dialog is skipped when
    /// IsShowAlert("teamApply") is true. Otherwise it shows for calledLeftTime seconds with the
    /// "teamApply" checkbox, and the OK button sends a reply of 0,0 and posts a chat message.
    /// </summary>
    private void OnApplyCaptainAck(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamApplyCaption;
        if (!Singleton<TeamModel>.Instance.IsMyTeamMeb(proto.ApplicantPlayerId.ToString())) return;
        if (proto.Result != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamApplyCaptain_" + proto.Result);
        }
        else
        {
            if (Singleton<AlertModel>.Instance.IsShowAlert("teamApply")) return;

            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), string.Format(LanguageManager.Get("TeamUi_41"), proto.ApplicantName),
                () =>
                {
                    SendCaptainApplyReply(0, 0);
                    Singleton<ChatModule>.Instance.SendChatMsg(ChatType.Team, string.Format(LanguageManager.Get("TeamCaptain_4"), proto.ApplicantName), 0, "teamSystem");
                },
                () =>
                {
                    //close
                    var allowTips = Singleton<AlertModel>.Instance.IsShowAlert("teamApply") ? 1 : 0;
                    // Cancel or close sends agree 1, plus an allow flag of 1 when
                    // IsShowAlert("teamApply") is true at that moment and 0 otherwise.
                    SendCaptainApplyReply(1, allowTips);
                    Singleton<ChatModule>.Instance.SendChatMsg(ChatType.Team, string.Format(LanguageManager.Get("TeamApplyCaptainTips"), proto.ApplicantName), 0, "teamSystem");
                },
                UIParamTipCheck.CtType.OK_NO_CHECK,
                LanguageManager.Get("TeamUi_42"),
                keepTime: calledLeftTime,
                keepType: UIParamTipCheck.KeepType.OK,
                checkboxkey: "teamApply",
                isShowItemId: 0);
        }
    }

    /// <summary>
    /// Returns silently when there is no team, and the battle check only runs after that. The
    /// TeamInfo from TeamModel gets the AllowApplyCaption value set before it is sent.
    /// </summary>
    public void SendCaptainApplyReply(int agree, int allowApply)
    {
        NetCmd.NewTeamInfo teamInfo = Singleton<TeamModel>.Instance.GetProtoTeamInfo();
        if (teamInfo == null) return;
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamHandleApplyCaption proto = new NetCmd.NewTeamHandleApplyCaption();
        proto.IsAgree = agree;
        proto.TeamInfo = teamInfo;
        proto.TeamInfo.AllowApplyCaption = allowApply;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_HANDLE_APPLY_CAPTION, proto);
    }

    /// <summary>
    /// The cast is not checked here, and only a non-zero Result shows a tip, using the
    /// TeamApplyCaptain_ prefix.
    /// </summary>
    private void OnHandleApplyCaptain(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamHandleApplyCaption;
        if (proto.Result != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamApplyCaptain_" + proto.Result);
        }
    }

    private void OnApplyCaptainConfirmNtf(IMessage obj)
    {
    }

    /// <summary>
    /// opt is inverted on the wire: true is sent as 0 and false as 1. OnApplyCaptainConfirmAck
    /// reads the same mapping, where Opt 0 shows the new-captain tip and any other value records a
    /// cooldown.
    /// </summary>
    public void SendConfirmApplyCaptain(bool opt, NetCmd.NewTeamMemberInfo info)
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamToBeMasterConform proto = new NetCmd.NewTeamToBeMasterConform();
        proto.Opt = opt ? 0 : 1;
        proto.MemeberInfo = new NetCmd.NewTeamMemberInfo();
        proto.MemeberInfo.PlayerId = info.PlayerId;
        proto.MemeberInfo.PlayerName = info.PlayerName;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_APPLY_TOBE_MASTER_MASTER_CONFIRM, proto);
    }

    /// <summary>
    /// lastApplyTime is written before Result is checked, so it is recorded for failed replies too.
    /// cdApplyTime is written only for a successful reply whose Opt is not 0.
    /// </summary>
    private void OnApplyCaptainConfirmAck(IMessage obj)
    {
        var proto = obj as NetCmd.NewTeamToBeMasterConform;
        if (proto != null)
        {
            Singleton<ClientDataManager>.Instance.SetInt("lastApplyTime", Singleton<TimeManager>.Instance.ServerTimeSecInt);
            if (proto.Result == 0)
            {
                if (proto.Opt == 0)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TeamMessage_4", proto.MemeberInfo.PlayerName));
                }
                else
                {
                    Singleton<ClientDataManager>.Instance.SetInt("cdApplyTime", Singleton<TimeManager>.Instance.ServerTimeSecInt);
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMessage_6");
                }
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_" + proto.Result);
            }
        }
    }

    /// <summary>
    /// Only the three cooldown timestamps are reset. The stored callbacks, the auto-create flag and
    /// the listeners registered in Init keep their state.
    /// </summary>
    public override void Dispose()
    {
        lastCalledTime = 0;
        lastFollowTime = 0;
        lastConveneTime = 0;
    }

    /// <summary>
    /// Passes the name and id to SendInviteTeamByName, so the battle and team-leader checks apply
    /// here as well.
    /// </summary>
    public void SendInviteTeam(TeamInvitationInfo data)
    {
        SendInviteTeamByName(data.PlayerName, data.PlayerId);
    }

    /// <summary>
    /// Sends the same leave request as SendLeaveTeam but stores no callback. Any callback left by
    /// an earlier SendLeaveTeam still runs when this leave succeeds.
    /// </summary>
    public void SendQuitTeam()
    {
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_36");
            return;
        }

        NetCmd.NewTeamLeave req = new NetCmd.NewTeamLeave();
        req.TeamInfo = new NetCmd.NewTeamInfo();
        req.TeamInfo.Id = (uint)Singleton<TeamModel>.Instance.GetTeamId();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_LEAVE, req);
    }
}
