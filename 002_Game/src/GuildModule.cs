/*
 * Client-side network layer for the guild feature. Init registers one handler per server command
 * on the hall connector, so no reply is processed until Init has run. Each Send method builds a
 * protobuf request and passes it to SendGSMessage. Each handler casts the incoming IMessage to its
 * expected type, checks the result code, and then either shows a localized tip built as
 * "Guild_Error_" plus the code, forwards the data to GuildModel, or broadcasts a UIMgr event. The
 * class itself holds only the guild-war (GVG) point cache, the guild dungeon (GVE) state, monster
 * progress and finished-map ids, and the latest GVG target position; the handlers rewrite these
 * and the getters read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using NetCmd;
using UnityEngine;
using Module.Guild;
using GameCmd.Guild;

/// <summary>
/// Its state lives as long as the singleton instance, so values cached by the GVG and GVE handlers
/// carry over between screens until they are overwritten or Clear empties the two collections.
/// </summary>
public class GuildModule : Singleton<GuildModule>
{
    #region 初始化

    /// <summary>
    /// Becomes Enter on a successful dungeon-enter ack or on a status notify that lists monsters,
    /// Finish on status 1, and None on any leave ack. GetGVEState reads it. It starts as the enum's
    /// default value.
    /// </summary>
    private GuildGVEState _gVEState;
    /// <summary>
    /// Keyed by war point Idx. OnGVGInfoNTF writes into it, and only Clear removes entries. Points
    /// missing from a later notify therefore keep their earlier data.
    /// </summary>
    private Dictionary<int, GVGHoldInfo> _gVGInfoList = new Dictionary<int, GVGHoldInfo>();

    /// <summary>
    /// Each server command id is bound to exactly one handler. Handlers receive the already decoded
    /// message and cast it themselves, so a payload of another type makes the cast yield null and
    /// is ignored.
    /// </summary>
    public override void Init()
    {
        //监听其他协议
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_CREATE_ACK, OnGuildCreateAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_DISSOLVE_ACK, OnGuildDissolveAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_CANCELDISSOLVE_ACK, OnGuildCancelDissolveAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GETLIST_NTF, OnGuildGetListNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_APPLYJOIN_ACK, OnGuildApplyJoinAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_APPLYINFO_NTF, OnGuildApplyInfoNtf);
        // The push and the ack for master approval both refresh the confirm list through the same
        // GuildConfirmEnter broadcast.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_MASTERAPPROVE_CONFIRM, OnGuildMasterApproveConfirm);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_MASTERAPPROVE_CONFIRM_ACK, OnGuildMasterApproveConfirmAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_SETDUTY_ACK, OnGuildSetDutyAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_LEAVE_ACK, OnGuildLeaveAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_KICK_ACK, OnGuildKickAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_ADDMEMBER_NTF, OnGuildAddMemberNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_DELMEMEBER_NTF, OnGuildDelMemberNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_MEMBERUPDATE_NTF, OnMemberUpdateNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, OnDelguildNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GUILDUPDATE_NTF, OnGuildUpdateNtf);
        // Both this notify and S_NEWGUILD_MYGUILD_NTF carry NewGuildData. They are told apart only
        // by command id, which routes them to different GuildModel methods.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GUILDFULL_NTF, OnGuildFullNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GET_ACK, OnGuildGetAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_SETAUTH_ACK, OnSetAuthAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, OnMyGuildFullNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, OnMemberListNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_MEMBERLIST_ACK, OnMemberListAck);

        // The event ack only reports errors. The event list itself comes in through the separate
        // NTF.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_EVENT_NTF, OnEventListGetNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_EVENT_ACK, OnEventListGetAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_SET_NOTICE_ACK, OnSetNoticeAck);

        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_INVITEJOIN_ACK, OnInviteAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_INVITEJOIN_NTF, OnInviteJoinConformNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_INVITECONFORM_ACK, OnInviteJoinConformAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_SET_ATTR_ACK, OnSetAttrAck);

        // Offline lookups are shared with other features. OnGetOfflineRoleInfo filters on the
        // echoed GetType.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GET_OFFLINE_DATA, OnGetOfflineRoleInfo);
        //工会战初始化
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_DECLARE_WAR_ACK, OnGVGDeclareAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GUILD_WARPOINT_NTF, OnGVGInfoNTF);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_DECLARE_WAR_INFO_ACK, OnGVGDeclareInfoAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_ENTER_GUILD_WAR_MAP_ACK, OnGVGEnterMapAck);
        //工会战状态
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GUILD_WAR_RES_NTF, OnGVGResNTF);
        // Despite its Get prefix, GetGVGTargetInfo is a handler that stores the pushed monster
        // point and broadcasts it.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GUILD_WAR_MONSTER_POINT, GetGVGTargetInfo);
        //工会boss战
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_ENTER_GVE_MAP_ACK, OnGuildDungeonsAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GVESTATUS_NTF, OnGuildGVEStatusAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_LEAVE_GVE_MAP_ACK, OnLeaveDungeonsAck);
        // The finish notify fills _nowGVEStatus. The status notify on S_GVESTATUS_NTF fills the
        // monster list and _gVEState.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_GUILD_FINISH_GVE_NTF, OnGVEStatusNtf);

        //召唤Boss
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GUILD_SUMMON_MONSTER_ACK, OnGuildSummonMonsterAck);
        //结交工会
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GUILD_FRIEND_ACK, OnGuildFriendAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GUILD_FRIEND_LIST, OnGuildFriendList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GUILD_BUY_OKLA_SCORE_ACK, OnBuyGuildOklaScoreAck);
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Empties the GVG point cache and the monster list only. _gVEState, _nowGVEStatus and
    /// _gvgTargetPos keep their values.
    /// </summary>
    void Clear()
    {
        _gVGInfoList.Clear();
        _gveMonsterInfo.Clear();
    }

    #endregion

    #region Net

    #region 工会基本操作

    /// <summary>
    /// The int arguments are cast unchecked to uint, so a negative index such as -1 would be sent
    /// as 4294967295.
    /// </summary>
    public void SendCreateGuild(string name, int flagIdx, int flagColorIdx, string notice)
    {
        NewCreateGuild createGuild = new NewCreateGuild();
        createGuild.Name = name;
        createGuild.FlagIdx = (uint)flagIdx;
        createGuild.FlagColorIdx = (uint)flagColorIdx;
        createGuild.Notice = notice;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_CREATE, createGuild);
    }

    /// <summary>
    /// On Ok the join panel is swapped for the members-managed panel. Otherwise the tip key is
    /// built from the code, for example Result 5 becomes "Guild_Error_5".
    /// </summary>
    void OnGuildCreateAck(IMessage obj)
    {
        NewCreateGuild ack = obj as NewCreateGuild;
        if (ack != null)
        {
            if (ack.Result == (uint) ErrorCode.Ok)
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GuildJoinPanel);
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildMembersManagedPanel);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }
        }
    }

    /// <summary>
    /// OptType 0 marks a dissolve request. The same message type with OptType 1 is used for
    /// cancelling.
    /// </summary>
    public void SendDissoveGuild()
    {
        NewGuildDissove req = new NewGuildDissove();
        req.OptType = 0;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_DISSOLVE, req);
    }

    /// <summary>
    /// The echoed OptType picks the success tip: 0 for dissolve, 1 for cancel, and any other value
    /// shows none. GuildDissolveAck is broadcast after both success and failure, so listeners
    /// refresh either way.
    /// </summary>
    void OnGuildDissolveAck(IMessage obj)
    {
        NewGuildDissove ack = obj as NewGuildDissove;
        if (ack != null)
        {
            if (ack.Result == (uint)ErrorCode.Ok)
            {
                if (ack.OptType == 0)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Tishi_21"));
                }
                else if (ack.OptType == 1)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Tishi_22"));
                }
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildDissolveAck);
        }
    }

    public void SendCancelDissoveGuild()
    {
        NewGuildDissove req = new NewGuildDissove();
        req.OptType = 1;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_CANCELDISSOLVE, req);
    }

    /// <summary>
    /// On success this shows the same tip the dissolve ack uses for OptType 1.
    /// </summary>
    void OnGuildCancelDissolveAck(IMessage obj)
    {
        NewGuildDissove ack = obj as NewGuildDissove;
        if (ack != null)
        {
            if (ack.Result == (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Tishi_22"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }
        }
    }


    /// <summary>
    /// The flag is inverted on the wire: isShowFull true sends IgnoreFullGuild 0, and false sends 1
    /// so full guilds are skipped.
    /// </summary>
    public void SendGetList(bool isShowFull)
    {
        NewGuildGetList list = new NewGuildGetList();
        if (isShowFull)
        {
            list.IgnoreFullGuild = 0;
        }
        else
        {
            list.IgnoreFullGuild = 1;
        }

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_GETLIST, list);
    }

    void OnGuildGetListNtf(IMessage obj)
    {
        NewGuildGetList ntf = obj as NewGuildGetList;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnGuildGetListNtf(ntf);
        }
    }

    /// <summary>
    /// The apply time is recorded in whole server seconds before the request goes out, so the model
    /// has it without waiting for the ack. A 10127 reply later resets it to 0.
    /// </summary>
    public void SendApplyJoin(uint guildid, string playerName)
    {
        NewGuildApplyJoin in_para = new NewGuildApplyJoin();
        in_para.Guildid = guildid;
        in_para.StrPlayerName = playerName;

        Singleton<GuildModel>.Instance.SetGuildApplyTime(guildid, Singleton<TimeManager>.Instance.ServerTimeSecInt);

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_APPLYJOIN, in_para);
    }

    /// <summary>
    /// Only a positive Result is handled, so 0 passes silently. Code 200 is also swallowed. Code
    /// 10127 uses a formatted text with the guild name and clears the stored apply time. Any other
    /// code maps to "Guild_Error_{code}".
    /// </summary>
    void OnGuildApplyJoinAck(IMessage obj)
    {
        NewGuildApplyJoin ack = obj as NewGuildApplyJoin;
        if (ack != null && ack.Result > 0)
        {
            if (ack.Result == 10127)
            {
                Singleton<GuildModel>.Instance.SetGuildApplyTime(ack.Guildid, 0);
                Singleton<ToolManager>.Instance.ShowLineTip(
                    LanguageManager.GetFormat("Guild_Error_10127", ack.GuildName));
            }
            else if (ack.Result == 200)
            {
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId(
                    String.Format(@"Guild_Error_{0}", ack.Result));
            }
        }
    }

    void HasEnterConfirmRed()
    {
    }

    void HasGVGRed()
    {
    }

    /// <summary>
    /// The model is updated before the broadcast, so panels reacting to GuildConfirmEnter read the
    /// new applicant data.
    /// </summary>
    void OnGuildApplyInfoNtf(IMessage obj)
    {
        NewGuildApplyInfo ntf = obj as NewGuildApplyInfo;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnGuildApplyInfoNtf(ntf);

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildConfirmEnter);
        }
    }

    /// <summary>
    /// Every id is copied into the repeated PlayerId field, so one request approves or rejects a
    /// batch. An empty list still sends a request with no ids.
    /// </summary>
    public void SendMasterApprove(List<string> playerIds, bool isAgree)
    {
        NewGuildApproveConfirm req = new NewGuildApproveConfirm();
        foreach (var pid in playerIds)
        {
            req.PlayerId.Add(pid);
        }
        
        // Agreement is sent as 1 and refusal as 0. The literals give the conditional a uint type.
        req.IsAgree = isAgree ? 1 : 0U;

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_MASTERAPPROVE, req);
    }

    /// <summary>
    /// The payload is not read. The broadcast only makes the confirm list refresh.
    /// </summary>
    void OnGuildMasterApproveConfirm(IMessage obj)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildConfirmEnter);
    }

    /// <summary>
    /// The broadcast comes before the error check, so the list refreshes even when the server
    /// rejects the approval.
    /// </summary>
    void OnGuildMasterApproveConfirmAck(IMessage obj)
    {
        NewGuildApproveConfirm ack = obj as NewGuildApproveConfirm;
        if (ack != null)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildConfirmEnter);

            if (ack.Result > 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }
        }
    }

    /// <summary>
    /// On success, members are told to refresh through GuildMyGuildMebChange. The new duty data
    /// itself is not read here.
    /// </summary>
    void OnGuildSetDutyAck(IMessage obj)
    {
        NewGuildSetDuty ack = obj as NewGuildSetDuty;
        if (ack != null)
        {
            if (ack.Result == (uint)ErrorCode.Ok)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildMebChange);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }
        }
    }

    public void SendLeave()
    {
        // Leaving needs no body, so a null message is passed.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_LEAVE, null);
    }

    /// <summary>
    /// Only a successful leave wipes the local guild data in GuildModel. A failure keeps it and
    /// shows the error tip.
    /// </summary>
    void OnGuildLeaveAck(IMessage obj)
    {
        NewGuildLeave ack = obj as NewGuildLeave;
        if (ack != null)
        {
            if (ack.Result == (uint)ErrorCode.Ok)
            {
                Singleton<GuildModel>.Instance.ClearData();
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }
        }
    }

    /// <summary>
    /// The kick message holds a repeated id field, but this sends exactly one id per request.
    /// </summary>
    public void SendKick(string playerId)
    {
        NewGuildKick req = new NewGuildKick();
        req.PlayerId.Add(playerId);
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_KICK, req);
    }

    /// <summary>
    /// Only a positive Result is acted on. Success produces no feedback here.
    /// </summary>
    public void OnGuildKickAck(IMessage obj)
    {
        NewGuildKick ack = obj as NewGuildKick;
        if (ack != null && ack.Result > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
        }
    }

    #endregion

    #region 成员通知

    /// <summary>
    /// These member and guild notify handlers do no work of their own: each forwards a correctly
    /// typed message to the GuildModel method of the same role and drops anything else.
    /// </summary>
    public void OnGuildAddMemberNtf(IMessage obj)
    {
        NewGuildAddMember ntf = obj as NewGuildAddMember;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnGuildAddMemberNtf(ntf);
        }
    }

    public void OnGuildDelMemberNtf(IMessage obj)
    {
        NewGuildDelMember ntf = obj as NewGuildDelMember;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnGuildDelMemberNtf(ntf);
        }
    }

    public void OnMemberUpdateNtf(IMessage obj)
    {
        NewGuildMemberUpdate ntf = obj as NewGuildMemberUpdate;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnMemberupdateNtf(ntf);
        }
    }

    public void OnDelguildNtf(IMessage obj)
    {
        NewGuildDelGuild ntf = obj as NewGuildDelGuild;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnDelguildNtf(ntf);
        }
    }

    public void OnGuildUpdateNtf(IMessage obj)
    {
        NewGuildGuildUpdate ntf = obj as NewGuildGuildUpdate;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnGuildUpdateNtf(ntf);
        }
    }

    /// <summary>
    /// Carries data for any guild. OnMyGuildFullNtf receives the same message type for the player's
    /// own guild.
    /// </summary>
    public void OnGuildFullNtf(IMessage obj)
    {
        NewGuildData ntf = obj as NewGuildData;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnGuildFullNtf(ntf);
        }
    }

    #endregion

    #region 个人工会数据

    public void OnMyGuildFullNtf(IMessage obj)
    {
        NewGuildData ntf = obj as NewGuildData;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnMyGuildFullNtf(ntf);
        }
    }

    /// <summary>
    /// A null or empty player id returns without sending. One request carries exactly one duty
    /// assignment.
    /// </summary>
    public void SendSetNewDuty(string playerId, uint duty)
    {
        if (!String.IsNullOrEmpty(playerId))
        {
            NewGuildDutyInfo info = new NewGuildDutyInfo();
            info.PlayerId = playerId;
            info.Duty = duty;

            NewGuildSetDuty req = new NewGuildSetDuty();
            req.Dutys.Add(info);

            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_SETDUTY, req);
        }
    }

    /// <summary>
    /// Each pair becomes one entry, with the key as duty and the value as authority; for example
    /// {2: 7} sends Duty 2, Auth 7. A null dictionary sends nothing, and an empty one sends an
    /// empty list.
    /// </summary>
    public void SendSetDutyAuthority(Dictionary<int, int> newAuthorityList)
    {
        if (newAuthorityList != null)
        {
            NewGuildSetAuth req = new NewGuildSetAuth();
            foreach (var item in newAuthorityList)
            {
                NewGuildAuthInfo info = new NewGuildAuthInfo();
                info.Duty = (uint)item.Key;
                info.Auth = (uint)item.Value;
                req.Auths.Add(info);
            }

            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_SETAUTH, req);
        }
    }

    public void SendGetGuildInfo(int guildId = 0, string guildName = "")
    {
        guildId = guildId;
        // A null name is turned into "" so the protobuf string field is never assigned null; the
        // Google.Protobuf setter rejects null.
        guildName = string.IsNullOrEmpty(guildName) ? "" : guildName;
        NewGuildGet req = new NewGuildGet();
        req.GuildId = (uint) guildId;
        req.GuildName = guildName;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_GET, req);
    }

    /// <summary>
    /// Only failures are handled here. A successful ack causes no local change.
    /// </summary>
    public void OnGuildGetAck(IMessage obj)
    {
        NewGuildGet ack = obj as NewGuildGet;
        if (ack != null)
        {
            if (ack.Result != (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }
        }
    }

    /// <summary>
    /// The default guildId of 0 is sent as-is. This method puts no other value in its place.
    /// </summary>
    public void SendGetGuildMeb(int guildId = 0)
    {
        NewGuildGetMemeber req = new NewGuildGetMemeber();
        req.GuildId = (uint)guildId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_GETMEMBER, req);
    }

    public void OnMemberListNtf(IMessage obj)
    {
        NewGuildMemeberList ntf = obj as NewGuildMemeberList;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnMemberListNtf(ntf);
        }
    }

    public void OnMemberListAck(IMessage obj)
    {
        NewGuildGetMemeber ack = obj as NewGuildGetMemeber;
        if (ack != null)
        {
            if (ack.Result != (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_" + ack.Result));
            }
        }
    }

    public void OnSetAuthAck(IMessage obj)
    {
    }

    /// <summary>
    /// The length is counted in UTF-16 characters. 50 is accepted, while 51 shows the
    /// Guild_Tishi_44 tip and sends nothing.
    /// </summary>
    public void SendChangeNotice(string notice)
    {
        if (notice.Length > 50)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_44");
            return;
        }

        NewGuildSetNotice req = new NewGuildSetNotice();
        req.Notice = notice;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_SET_NOTICE, req);
    }

    /// <summary>
    /// Result 0 shows the success tip. Any other value maps to its "Guild_Error_" key.
    /// </summary>
    public void OnSetNoticeAck(IMessage obj)
    {
        NewGuildSetNotice req = obj as NewGuildSetNotice;
        if (req != null)
        {
            if (req.Result == 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_15");
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + req.Result);
            }
        }
    }

    #endregion

    #region 工会战

    /// <summary>
    /// Each listed point is copied into a new GVGHoldInfo, with its uint fields cast to int, and
    /// stored under its Idx. For example, a first notify with Idx 1 and 2 followed by one with only
    /// Idx 2 leaves point 1 as it was and replaces point 2. The whole dictionary is then handed to
    /// the model.
    /// </summary>
    public void OnGVGInfoNTF(IMessage obj)
    {
        NewGuildDeclareWarInfoList req = obj as NewGuildDeclareWarInfoList;
        if (req != null)
        {
            for (int i = 0; i < req.List.Count; i++)
            {
                NewGuildDeclareWarInfo point = req.List[i];
                GVGHoldInfo info = new GVGHoldInfo();
                info.Idx = (int) point.Idx;
                info.DefName = point.Defname;
                info.DefMasterName = point.Defmastername;
                info.DefFlag = (int) point.Defflag;
                info.DefFlagC = (int) point.Defflagc;
                info.DefLv = (int) point.Deflv;
                info.DefPower = (int) point.Defpower;
                info.AckName = point.Ackname;
                info.AckMasterName = point.Ackmastername;
                info.AckFlag = (int) point.Ackflag;
                info.AckFlagC = (int) point.Ackflagc;
                info.Fund = (int) point.Fund;
                info.AckLv = (int) point.Acklv;
                info.AckPower = (int) point.Ackpower;
                info.State = point.State;
                info.Time = point.Time;
                // Indexer assignment replaces an existing entry instead of throwing on a duplicate
                // Idx.
                _gVGInfoList[(int) point.Idx] = info;
            }

            Singleton<GuildModel>.Instance.OnGVGInfoNTF(_gVGInfoList);
        }
    }

    public void SendLeaveGVGMap()
    {
        // Leaving the war map needs no body, so null is sent.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_LEAVE_GUILD_WAR_MAP, null);
    }

    /// <summary>
    /// Declare-war replies go straight to the model, whatever their result.
    /// </summary>
    public void OnGVGDeclareAck(IMessage obj)
    {
        NewGuildDeclareWar ack = obj as NewGuildDeclareWar;
        if (ack != null)
        {
            Singleton<GuildModel>.Instance.SetGVGMoneyAck(ack);
        }
    }

    public void OnGVGDeclareInfoAck(IMessage proto)
    {
    }

    /// <summary>
    /// A positive Res shows the error tip. Otherwise GuildGvgEnterMapChange is broadcast so the UI
    /// can react to the entry.
    /// </summary>
    public void OnGVGEnterMapAck(IMessage obj)
    {
        NewGuildGuildWarMapEnter ack = obj as NewGuildGuildWarMapEnter;
        if (ack != null)
        {
            if (ack.Res > 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + ack.Res);
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildGvgEnterMapChange);
            }
        }
    }

    public void OnGVGResNTF(IMessage obj)
    {
        var ntf = obj as GVGResNtf;
        if (ntf != null)
        {
            var result = new Tuple<string, string>(ntf.Guildname, ntf.Pointname);
            string guildName = Singleton<GuildModel>.Instance.GetGuildName();
        }
    }

    /// <summary>
    /// Holds the most recent monster point. Each message replaces it with a new object.
    /// </summary>
    private GVGTargetPos _gvgTargetPos;

    /// <summary>
    /// The two-argument Vector3 constructor leaves z at 0. The new object itself is sent as the
    /// broadcast payload.
    /// </summary>
    public void GetGVGTargetInfo(IMessage obj)
    {
        var req = obj as NewGuildDeclareWarMonsterPoint;
        if (req != null)
        {
            _gvgTargetPos = new GVGTargetPos
            {
                Pos = new Vector3(req.X, req.Y),
                GuildName = req.Guildname,
                GuildId = req.Guildid
            };
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildGVGStatusChange, _gvgTargetPos);
        }
    }

    /// <summary>
    /// The event request carries no fields. The list itself arrives later through
    /// OnEventListGetNtf.
    /// </summary>
    public void SendGetGuildEventReq()
    {
        NewGuildGetEvent req = new NewGuildGetEvent();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_GETEVENT, req);
    }

    public void OnEventListGetAck(IMessage obj)
    {
        NewGuildGetEvent ack = obj as NewGuildGetEvent;
        if (ack != null)
        {
            if (ack.Result != (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + ack.Result);
            }
        }
    }

    public void OnEventListGetNtf(IMessage obj)
    {
        NewGuildEventList ntf = obj as NewGuildEventList;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnGetGuildEventListNtf(ntf);
        }
    }

    #endregion

    #region GM

    /// <summary>
    /// Requests offline data tagged as a guild lookup. A null name is sent as "".
    /// </summary>
    public void GetGuildMasterInfo(string name)
    {
        FindPlayerType type = FindPlayerType.Guild;
        GetOfflineRelationInfo req = new GetOfflineRelationInfo();
        req.GetType = (int)type;
        req.RoleName = name ?? "";
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_OFFLINE_DATA, req);
    }

    /// <summary>
    /// Only a successful reply tagged Relation or Guild goes on; other lookup types are left for
    /// their own features. An offline player (OnLine 0) gets the Guild_Ui_20 tip and nothing else.
    /// An online player opens a friend chat built from the returned fields, with the Hair value
    /// passed as the last argument.
    /// </summary>
    public void OnGetOfflineRoleInfo(IMessage obj)
    {
        GetOfflineRelationInfo ack = obj as GetOfflineRelationInfo;

        if (ack != null)
        {
            if (ack.Reslut == (int)ErrorCode.Ok)
            {
                if (ack.GetType != (int)FindPlayerType.Relation && ack.GetType != (int)FindPlayerType.Guild)
                    return;

                string roleName = ack.RoleName;
                RelationData data = ack.Data;
                long playerId = data.PlayerID;
                string name = data.PlayerName;
                int lv = (int)data.Level;
                EnumJob job = (EnumJob)data.Job;
                uint isOnline = data.OnLine;
                string gName = data.GuildName;
                EnumSex sex = (EnumSex)data.Sex;
                int titleId = data.SendTitleId;
                int prayScore = data.SendScoring;
                int endIdx = data.Hair;

                if (isOnline == 0)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Ui_20");
                    return;
                }

                Singleton<ToolManager>.Instance.ShowFriendChat(playerId, name, lv, prayScore, titleId, 
                    gName, job, sex, endIdx);
            }
        }
    }

    #endregion

    #region 工会pve

    /// <summary>
    /// Entering and leaving both send Idx 0. Only the command id tells the two requests apart.
    /// </summary>
    public void EnterGuildDungeons()
    {
        NewGuildGVEMapEnter req = new NewGuildGVEMapEnter();
        req.Idx = 0; //进工会
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_ENTER_GVE_MAP, req);
    }

    public void LeaveGuildDungeons()
    {
        NewGuildGVEMapEnter req = new NewGuildGVEMapEnter();
        req.Idx = 0; //离开工会
        // The same message type as the enter request is reused, and the leave command id selects
        // the action.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_LEAVE_GVE_MAP, req);
    }

    #endregion

    #region 邀请加入工会

    /// <summary>
    /// Invites are refused locally on a map where IsKFMap is true. ulong.Parse throws on a
    /// non-numeric or out-of-range playerId, so the id must be a decimal string.
    /// </summary>
    public void SendInviteReq(string name, string playerId)
    {
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            return;
        }
       
        NewGuildInvite req = new NewGuildInvite();
        req.Name = name;
        req.PlayerId = ulong.Parse(playerId);
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_INVITEJOIN, req);
    }

    /// <summary>
    /// Code 10126 gets a text formatted with the echoed name. Any other non-Ok code uses the
    /// generic key, and Ok shows nothing.
    /// </summary>
    public void OnInviteAck(IMessage obj)
    {
        NewGuildInvite ack = obj as NewGuildInvite;
        if (ack != null)
        {
            if (ack.Result == 10126)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(
                    LanguageManager.GetFormat("Guild_Error_10126", ack.Name));
            }
            else if (ack.Result != (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + ack.Result);
            }
        }
    }

    /// <summary>
    /// Passes the invite on to the model, which owns any prompt shown to the player.
    /// </summary>
    public void OnInviteJoinConformNtf(IMessage obj)
    {
        NewGuildInviteNtf ntf = obj as NewGuildInviteNtf;
        if (ntf != null)
        {
            Singleton<GuildModel>.Instance.OnInviteJoinConformNtf(ntf);
        }
    }

    /// <summary>
    /// The int arguments are cast unchecked to uint. isAgree is sent exactly as given, so the
    /// caller chooses the values.
    /// </summary>
    public void SendInviteJoinConformReq(int isAgree, int inviterGuildId, string inviterName, ulong playerId)
    {
        NewGuildInviteConform req = new NewGuildInviteConform();
        req.IsAgree = (uint)isAgree;
        req.InviterGuildId = (uint)inviterGuildId;
        req.InviterName = inviterName;
        req.InviterId = playerId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_INVITEJOIN_CONFORM, req);
    }

    #endregion

    #region Setting

    /// <summary>
    /// Auto-join is sent as 1 or 0, and the combat requirement is cast unchecked to uint. Result is
    /// zeroed in the request.
    /// </summary>
    public void SendSetApplicationConditionsReq(bool isAutoJoin, int iNeedCombat)
    {
        NewGuildSetAttr req = new NewGuildSetAttr();
        req.Autojoin = isAutoJoin ? 1 : 0U;
        req.NeedCombat = (uint)iNeedCombat;
        req.Result = 0;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_SET_ATTR, req);
    }

    /// <summary>
    /// Success shows the GuildSetConditions_4 tip. Any other result shows the error tip for its
    /// code.
    /// </summary>
    public void OnSetAttrAck(IMessage obj)
    {
        NewGuildSetAttr ack = obj as NewGuildSetAttr;
        if (ack != null)
        {
            if (ack.Result != (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + ack.Result);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildSetConditions_4");
            }
        }
    }

    #endregion

    /// <summary>
    /// Only a failed invite answer is reported. Success is silent here.
    /// </summary>
    public void OnInviteJoinConformAck(IMessage obj)
    {
        NewGuildInviteConform ack = obj as NewGuildInviteConform;
        if (ack != null)
        {
            if (ack.Result != (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + ack.Result);
            }
        }
    }

    #endregion

    #region 工会pve

    /// <summary>
    /// Only an Ok result moves the state to Enter. A failure leaves the previous state unchanged.
    /// </summary>
    public void OnGuildDungeonsAck(IMessage obj)
    {
        NewGuildGVEMapEnter ack = obj as NewGuildGVEMapEnter;
        if (ack != null)
        {
            if (ack.Res != (uint)ErrorCode.Ok)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + ack.Res);
            }
            else
            {
                _gVEState = GuildGVEState.Enter;
            }
        }
    }

    /// <summary>
    /// The payload is not inspected, so any leave ack resets the state to None.
    /// </summary>
    public void OnLeaveDungeonsAck(IMessage obj)
    {
        _gVEState = GuildGVEState.None;
    }

    /// <summary>
    /// Rebuilt on every status notify. GetGVEMonsterInfo returns this same list object, so callers
    /// holding it see later rebuilds.
    /// </summary>
    List<GuildMonsterInfo> _gveMonsterInfo = new List<GuildMonsterInfo>();

    public List<GuildMonsterInfo> GetGVEMonsterInfo()
    {
        return _gveMonsterInfo;
    }

    public GuildGVEState GetGVEState()
    {
        return _gVEState;
    }

    /// <summary>
    /// The list is cleared first. Status 0 refills it from Monsters and sets Enter only when at
    /// least one monster is listed. Status 1 sets Finish and leaves the list empty. Any other
    /// status leaves the state unchanged with an empty list. The UI is notified in every case.
    /// </summary>
    public void OnGuildGVEStatusAck(IMessage obj)
    {
        GVEStateNtf ntf = obj as GVEStateNtf;
        if (ntf != null)
        {
            _gveMonsterInfo.Clear();
            if (ntf.Status == 0)
            {
                foreach (var item in ntf.Monsters)
                {
                    GuildMonsterInfo info = new GuildMonsterInfo();
                    info.MonsterName = item.Monstername;
                    info.KillNum = item.Killnum;
                    info.AllNum = item.Allnum;
                    _gveMonsterInfo.Add(info);
                    _gVEState = GuildGVEState.Enter;
                }
            }
            else if (ntf.Status == 1)
            {
                _gVEState = GuildGVEState.Finish;
            }

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildGVGStatusChange);
        }
    }

    /// <summary>
    /// Holds the Idx of each finished dungeon map. It is replaced as a whole on every finish
    /// notify.
    /// </summary>
    List<int> _nowGVEStatus = new List<int>();

    /// <summary>
    /// This is a linear search of the last finish notify. With a list of {3, 5}, mapId 5 returns
    /// true and 4 returns false.
    /// </summary>
    public bool IsPVEMapFinish(int mapId)
    {
        if (_nowGVEStatus != null)
        {
            foreach (var item in _nowGVEStatus)
            {
                if (mapId == item)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void OnGVEStatusNtf(IMessage obj)
    {
        GveFinishInfoNtf msg = obj as GveFinishInfoNtf;
        if (msg != null)
        {
            // A fresh list is built, so any id missing from the latest message stops counting as
            // finished.
            _nowGVEStatus = new List<int>();
            foreach (var item in msg.List)
            {
                _nowGVEStatus.Add(item.Idx);
            }

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildGveStatusRefresh);
        }
    }

    #endregion

    #region 召唤Boss

    /// <summary>
    /// A nonzero RetCode shows the error tip. Zero shows the success tip and closes the summon
    /// view.
    /// </summary>
    private void OnGuildSummonMonsterAck(IMessage message)
    {
        GuildSummonMonster ack = message as GuildSummonMonster;
        if (ack.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + ack.RetCode);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_56");
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GuildCallACBossView);
        }
    }

    public void SendSummonMonster(uint monsterId)
    {
        GuildSummonMonster sendMessage = new GuildSummonMonster();
        sendMessage.MonsterId = monsterId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUILD_SUMMON_MONSTER_REQ, sendMessage);
    }

    #endregion

    #region 结交工会

    /// <summary>
    /// Every listed panel name maps to true. The dictionary is public and mutable, so other code
    /// can read or change the entries.
    /// </summary>
    public Dictionary<string, bool> GuildUIDict = new Dictionary<string, bool>()
    {
        {"GuildInvitePanel", true},
        {"GuildMembersManagedPanel", true},
        {"GuildSkillTip", true},
        {"GuildBuffTip", true},
        {"GuildDonationPanel", true},
        {"GuildPrayerPanel", true},
        {"GuildStorePage", true},
    };

    /// <summary>
    /// For Search, a positive ServerId that the model rejects shows Guild_Ui_47; otherwise the id
    /// and name are broadcast, and a ServerId of 0 skips the check. For NotifyApply, only members
    /// with act authority get a confirm dialog, and the request is silently ignored for everyone
    /// else. Other Opt values are ignored.
    /// </summary>
    private void OnGuildFriendAck(IMessage message)
    {
        GuildFriend proto = message as GuildFriend;
        if (proto.Opt == (int)EnumGuildFriendOptType.Search)
        {
            //搜索结果
            if (proto.ServerId > 0 &&
                !Singleton<GuildModel>.Instance.CheckIsCanAddGuildFriend(proto.ServerId))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Ui_47");
            }
            else
            {
                GuildFriendData data = new GuildFriendData()
                {
                    guildId = proto.FriendId,
                    guildName = proto.GuildName
                };
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSearchGuildFriendAck, data);
            }
        }
        else if (proto.Opt == (int)EnumGuildFriendOptType.NotifyApply)
        {
            //其他工会请求
            if (Singleton<GuildModel>.Instance.IsHaveActAuthority())
            {
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("Guild_Tishi_61"),
                    LanguageManager.GetFormat("Guild_Tishi_62", proto.GuildName),
                    () =>
                    {
                        // The OK callback answers with Agree, using the requesting guild's id and
                        // name captured from this message. Cancel has no callback.
                        SendGuildFriendOpt(proto.FriendId, EnumGuildFriendOptType.Agree, proto.GuildName);
                    }
                    , null
                    , UIParamTipCheck.CtType.OkAndCancel
                    , LanguageManager.Get("Guild_Tishi_63")
                    , LanguageManager.Get("Guild_Tishi_64")
                    , 0, UIParamTipCheck.KeepType.Cancel);
            }
        }
    }

    private void OnGuildFriendList(IMessage message)
    {
        GuildFriendInfoList proto = message as GuildFriendInfoList;
        // The cooldown end is LastTime plus the fixed 259200; for example, LastTime 1000 gives
        // 260200. It is set before the list is stored.
        Singleton<GuildModel>.Instance.DeleteFriendCDEnd = proto.LastTime + 259200u;
        Singleton<GuildModel>.Instance.SetGuildFriendList(proto);
    }

    /// <summary>
    /// One request shape serves every friend operation. Opt selects the action, and guildName
    /// defaults to "".
    /// </summary>
    public void SendGuildFriendOpt(uint id, EnumGuildFriendOptType opt, string guildName = "")
    {
        GuildFriend req = new GuildFriend();
        req.FriendId = id;
        req.Opt = (int)opt;
        req.GuildName = guildName;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUILD_FRIEND_OPT_REQ, req);
    }

    #endregion

    #region 工会重命名

    /// <summary>
    /// Renaming reuses the create-guild message on its own command id. Notice is not set, and the
    /// defaults send an empty name with flag and color 0.
    /// </summary>
    public void SendRenameGuildName(string name = "", uint flag = 0, uint color = 0)
    {
        NewCreateGuild req = new NewCreateGuild();
        req.Name = name;
        req.FlagIdx = flag;
        req.FlagColorIdx = color;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUILD_MODIFY_NAME_REQ, req);
    }

    #endregion

    #region 购买工会熔炼积分

    public void SendBuyGuildOklaScore(uint num)
    {
        BuyGuildOklaScore req = new BuyGuildOklaScore();
        // Count is sent exactly as given. This method does not check it against any limit.
        req.Count = num;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUILD_BUY_OKLA_SCORE, req);
    }

    private void OnBuyGuildOklaScoreAck(IMessage message)
    {
        BuyGuildOklaScore proto = message as BuyGuildOklaScore;
        // A nonzero RetCode shows the error tip. Zero shows Guild_Tishi_79 formatted with the
        // Count echoed by the server.
        if (proto.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + proto.RetCode);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(
                LanguageManager.GetFormat("Guild_Tishi_79", proto.Count));
        }
    }

    #endregion
}
