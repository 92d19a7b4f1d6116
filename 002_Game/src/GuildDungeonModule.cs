/*
 * Runs the guild season dungeon on the client: it sends dungeon operations and directive-entry
 * requests, and applies server replies to GuildDungeonModel. Init registers four handlers. Both
 * directive-list replies replace the model's list through SetDirectInfo, while the notify handler
 * adds or removes one entry based on OptType. Directive requests come in two forms: DuplicationOpt
 * with OptType 102 to 104 over C_DUPLICATE_OPTREQ, and DirectOpt with OptType 1 to 3 over
 * C_REQ_DIRECT_OPT. HandleTryEnter reads the dungeon state, authority and remaining attempts from
 * the model to pick a tip, the detail panel, or a confirmation dialog whose action ends in
 * SendSeasonDupOpt.
 */
using System.Collections.Generic;
using Google.Protobuf;

public class GuildDungeonModule : Singleton<GuildDungeonModule>
{
    public override void Dispose()
    {
    }


    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GUILD_SEASON_DUP_OPT, OnSeasonDupOptAct); //帮派副本操作响应
        // S_DUP_DIRECT_LIST and S_GET_DIRECT_LIST both carry a DupDirectList and update the model
        // the same way.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DUP_DIRECT_LIST, OnDupDirectList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NOTIFY_DIRECT_OPT, OnNotifyDirectOpt);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GET_DIRECT_LIST, OnGetDirectList);
    }

    private void OnNotifyDirectOpt(IMessage message)
    {
        var proto = message as NetCmd.DirectOpt;
        // OptType 2 adds the entry in Info, OptType 3 removes the entry whose index is
        // Info.DirectIndex, and any other value is ignored. These match the 2 and 3 sent by
        // SendAddDirectNew and SendDeleteDirectNew.
        if (proto.OptType == 2)
            Singleton<GuildDungeonModel>.Instance.AddDirectInfo(proto.Info);
        else if (proto.OptType == 3)
            Singleton<GuildDungeonModel>.Instance.RemoveDirectInfo(proto.Info.DirectIndex);
    }

    private void OnGetDirectList(IMessage message)
    {
        var proto = message as NetCmd.DupDirectList;
        if (proto != null)
        {
            Singleton<GuildDungeonModel>.Instance.SetDirectInfo(proto);
        }
    }

    private void OnSeasonDupOptAct(IMessage message)
    {
        var proto = message as NetCmd.GuildSeasonDupOpt;

        if (proto != null)
        {
            // A nonzero RetCode shows GuildDungeon_Error_<code> (RetCode 7 gives
            // GuildDungeon_Error_7) and leaves the model unchanged.
            if (proto.RetCode != 0)
            {
                ToolManager.Instance.ShowTipLineByLanguageId(string.Format("GuildDungeon_Error_{0}",
                    proto.RetCode));
                return;
            }

            // OptType 8 returns before SetDupInfo, so the model is not updated by these replies.
            if (proto.OptType == 8) //报名提示
            {
                return;
            }

            Singleton<GuildDungeonModel>.Instance.SetDupInfo(proto);

            // OptType 9 updates the model but skips the broadcast and panel hiding, so a plain
            // info query does not take the player out of the current UI.
            if (proto.OptType == 9) //请求副本信息，但是没有进入副本
            {
                return;
            }

            // Any other successful operation broadcasts the update first. It then hides every
            // panel except the main, chat, loading and server notice views.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Dungeon_UpdateInfo);

            // 进入副本后需优先关闭其他界面，方便切过去
            MonoSingleton<UIMgr>.Instance.HideAllExclude(new HashSet<string>() { UIDefine.MainView.name, UIDefine.ChatView.name, UIDefine.LoadingView.name, UIDefine.ServerNoticeView.name });
        }
    }

    private void OnDupDirectList(IMessage message)
    {
        var resp = message as NetCmd.DupDirectList;
        if (resp != null)
        {
            Singleton<GuildDungeonModel>.Instance.SetDirectInfo(resp);
        }
    }

    public void SendReqDirectList()
    {
        NetCmd.DuplicationOpt proto = new NetCmd.DuplicationOpt();
        // DuplicationOpt form of the list request; SendReqDirectListNew sends the DirectOpt form
        // with OptType 1.
        proto.OptType = 102;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, proto);
    }

    public void SendReqDirectListNew()
    {
        NetCmd.DirectOpt proto = new NetCmd.DirectOpt();
        proto.OptType = 1;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_REQ_DIRECT_OPT, proto);
    }

    /// <summary>
    /// DirectType 2 entries carry content plus a position x, y and h. SendAddCall builds DirectType
    /// 1 entries with content only. Both use OptType 103.
    /// </summary>
    public void SendAddDirect(string content, int x, int y, int h)
    {
        NetCmd.DuplicationOpt proto = new NetCmd.DuplicationOpt();
        proto.OptType = 103;

        NetCmd.DupDirectInfo directInfo = new NetCmd.DupDirectInfo();
        directInfo.DirectContent = content;
        directInfo.DirectType = 2;
        directInfo.DirectX = x;
        directInfo.DirectY = y;
        directInfo.DirectH = h;

        proto.DirectInfo = directInfo;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, proto);
    }

    public void SendAddDirectNew(string content, int x, int y, int h)
    {
        NetCmd.DirectOpt proto = new NetCmd.DirectOpt();
        // DirectOpt counterpart of SendAddDirect: OptType 2 on C_REQ_DIRECT_OPT, with the entry in
        // Info instead of DirectInfo.
        proto.OptType = 2;

        NetCmd.DupDirectInfo directInfo = new NetCmd.DupDirectInfo();
        directInfo.DirectContent = content;
        directInfo.DirectType = 2;
        directInfo.DirectX = x;
        directInfo.DirectY = y;
        directInfo.DirectH = h;

        proto.Info = directInfo;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_REQ_DIRECT_OPT, proto);
    }

    public void SendAddCall(string content)
    {
        NetCmd.DuplicationOpt proto = new NetCmd.DuplicationOpt();
        proto.OptType = 103;

        NetCmd.DupDirectInfo directInfo = new NetCmd.DupDirectInfo();
        directInfo.DirectContent = content;
        directInfo.DirectType = 1;

        proto.DirectInfo = directInfo;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, proto);
    }

    /// <summary>
    /// DirectOpt counterpart of SendAddCall, sending a content-only DirectType 1 entry with OptType
    /// 2.
    /// </summary>
    public void SendAddCallNew(string content)
    {
        NetCmd.DirectOpt proto = new NetCmd.DirectOpt();
        proto.OptType = 2;

        NetCmd.DupDirectInfo directInfo = new NetCmd.DupDirectInfo();
        directInfo.DirectContent = content;
        directInfo.DirectType = 1;

        proto.Info = directInfo;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_REQ_DIRECT_OPT, proto);
    }

    public void SendDeleteDirect(int id)
    {
        NetCmd.DuplicationOpt proto = new NetCmd.DuplicationOpt();
        proto.OptType = 104;

        NetCmd.DupDirectInfo directInfo = new NetCmd.DupDirectInfo();
        // Only DirectIndex is set, the same field OnNotifyDirectOpt uses to remove an entry.
        directInfo.DirectIndex = id;

        proto.DirectInfo = directInfo;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, proto);
    }

    public void SendDeleteDirectNew(int id)
    {
        NetCmd.DirectOpt proto = new NetCmd.DirectOpt();
        // OptType 3 here matches the removal case handled in OnNotifyDirectOpt.
        proto.OptType = 3;

        NetCmd.DupDirectInfo directInfo = new NetCmd.DupDirectInfo();
        directInfo.DirectIndex = id;

        proto.Info = directInfo;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_REQ_DIRECT_OPT, proto);
    }

    /// <summary>
    /// Only op 3 is checked locally. Every other op is sent at once, and gdDupId defaults to 0 and
    /// is cast to uint.
    /// </summary>
    public void SendSeasonDupOpt(int opt, int gdDupId = 0)
    {
        // The dungeon check runs before the team check, so a player who is both in a dungeon and
        // in a team sees only DungeonModule_7.
        if (Singleton<DungeonModel>.Instance.CheckInDungeon() && opt == 3)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("DungeonModule_7");
            return;
        }

        if (Singleton<TeamModel>.Instance.HasTeam() && opt == 3)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("DungeonError_10056");
            return;
        }

        var info = new NetCmd.GuildSeasonDupOpt();
        info.OptType = opt;
        info.GuildDupId = (uint) gdDupId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUILD_SEASON_DUP_OPT, info);
    }

    public void HandleTryEnter()
    {
        // When the guild dungeon is closed, only the GuildDungeon_2 tip is shown and no state is
        // read.
        if (!Singleton<GuildDungeonModel>.Instance.IsGuildDungeonOpen())
        {
            ToolManager.Instance.ShowTipLineByLanguageId("GuildDungeon_2");
            return;
        }

        var dungeonState = Singleton<GuildDungeonModel>.Instance.GetDungeonState();
        var authority = Singleton<GuildDungeonModel>.Instance.IsHaveAuthority();
        var hasTime = Singleton<GuildDungeonModel>.Instance.GetRemainTimes() > 0;
        var meta = Singleton<GuildDungeonModel>.Instance.GetCurDupMeta();

        // Any state not listed in the switch does nothing.
        switch (dungeonState)
        {
            case DungeonState.NotOpen:
                // With no remaining attempts, authority holders see GuildDungeon_5 and others see
                // GuildDungeon_4. Otherwise the detail view opens.
                if (!hasTime)
                {
                    if (authority)
                        ToolManager.Instance.ShowTipLineByLanguageId("GuildDungeon_5");
                    else
                        ToolManager.Instance.ShowTipLineByLanguageId("GuildDungeon_4");
                }
                else
                {
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildDungeonDetailView);
                }
                break;
            case DungeonState.Prepare:
                var seconds = Singleton<GuildDungeonModel>.Instance.GetPrepareRemainTime();
                if (authority)
                {
                    // GuildDungeonTime is split on commas, and its first two parts bound the
                    // window checked by JudgeInTime2. Inside that window, GuildDungeon_49,
                    // formatted with both bounds, is shown instead of the dialog.
                    var timeArr = GlobalDao.GetGlobal().GuildDungeonTime.Split(',');
                    var isForbiddenTime = Singleton<TimeManager>.Instance.JudgeInTime2(timeArr[0], timeArr[1]);
                    if (isForbiddenTime)
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("GuildDungeon_49", timeArr[0],
                            timeArr[1]));
                    }
                    else
                    {
                        // The dialog shows the current dungeon's ChallengeCost, counts down from
                        // the prepare time, and sends op 2 on confirm.
                        ToolManager.Instance.ShowCheck("", LanguageManager.GetFormat("GuildDungeon_15",
                            meta.ChallengeCost), () => { SendSeasonDupOpt(2); }, null,
                            UIParamTipCheck.CtType.OkAndCancel, "", "", seconds, UIParamTipCheck.KeepType.Content2,
                            "",
                            0, LanguageManager.Get("GuildDungeon_14"));
                    }
                }
                else
                {
                    // Without authority the same countdown dialog appears with no confirm action,
                    // so it only informs.
                    ToolManager.Instance.ShowCheck("", LanguageManager.Get("GuildDungeon_13"), null, null,
                        UIParamTipCheck.CtType.OkAndCancel, "", "", seconds, UIParamTipCheck.KeepType.Content2, "",
                        0, LanguageManager.Get("GuildDungeon_14"));
                }
                break;
            case DungeonState.Challenge:
            case DungeonState.Battle:

                // Challenge and Battle both offer to enter with op 3. A player in a team is first
                // asked to leave. Quit is sent, and op 3 follows after DelayDoByTime(1, ...),
                // giving the team state time to clear before the HasTeam check in
                // SendSeasonDupOpt.
                ToolManager.Instance.ShowCheck("", LanguageManager.Get("GuildDungeon_11"), () =>
                {
                    if (Singleton<TeamModel>.Instance.HasTeam())
                    {
                        ToolManager.Instance.ShowCheck("", LanguageManager.Get("GuildDungeon_16"), () =>
                        {
                            Singleton<TeamModule>.Instance.SendQuitTeam();
                            Singleton<TimeManager>.Instance.DelayDoByTime(1, () =>
                            {
                                SendSeasonDupOpt(3);
                            });
                        }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
                    }
                    else
                    {
                        SendSeasonDupOpt(3);
                    }
                }, null, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel, "EnterGuildDungeon");
                break;
            // Repeats the Prepare flow, with its own countdown read from GetPrepareRemainTime.
            case DungeonState.PrepareAfterFail:
                var seconds1 = Singleton<GuildDungeonModel>.Instance.GetPrepareRemainTime();
                if (authority)
                {
                    var timeArr = GlobalDao.GetGlobal().GuildDungeonTime.Split(',');
                    var isForbiddenTime = Singleton<TimeManager>.Instance.JudgeInTime2(timeArr[0], timeArr[1]);
                    if (isForbiddenTime)
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("GuildDungeon_49", timeArr[0],
                            timeArr[1]));
                    }
                    else
                    {
                        ToolManager.Instance.ShowCheck("", LanguageManager.GetFormat("GuildDungeon_15",
                            meta.ChallengeCost), () => { SendSeasonDupOpt(2); }, null,
                            UIParamTipCheck.CtType.OkAndCancel, "", "", seconds1, UIParamTipCheck.KeepType.Content2,
                            "",
                            0, LanguageManager.Get("GuildDungeon_14"));
                    }
                }
                else
                {
                    ToolManager.Instance.ShowCheck("", LanguageManager.Get("GuildDungeon_13"), null, null,
                        UIParamTipCheck.CtType.OkAndCancel, "", "", seconds1, UIParamTipCheck.KeepType.Content2, "",
                        0, LanguageManager.Get("GuildDungeon_14"));
                }
                break;
        }
    }

    public void CheckAutoOpenChallenge()
    {
        // A negative prepare time returns early. Otherwise an authority holder sends op 2 once
        // GetChallengeTime is zero or below.
        if (Singleton<GuildDungeonModel>.Instance.GetPrepareRemainTime() < 0)
        {
            return;
        }

        var hasTime = Singleton<GuildDungeonModel>.Instance.GetChallengeTime();
        var authority = Singleton<GuildDungeonModel>.Instance.IsHaveAuthority();
        if (hasTime <= 0 && authority)
        {
            SendSeasonDupOpt(2);
        }
    }
}
