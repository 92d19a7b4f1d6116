/*
 * Client-side handling of dungeon traffic. Init registers handlers on HallConnector for the
 * server's dungeon, tower, world-boss, chat and sweep messages. Most handlers cast the message and
 * then either pass it to DungeonModel, TeamModel or GuildDungeonModel or broadcast a UI event. The
 * Send and Request methods build protobuf requests and send them through the same connector, and
 * their replies come back through those handlers. The UI lock mask keyed "DungeonOpt" acts as the
 * shared busy state: SendEnterDungeon shows it, and the operation acknowledgement or a member's
 * refusal hides it.
 */
using DG.Tweening;
using GameFramework;
using Google.Protobuf;
using NetCmd;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Module.Team;

public class DungeonModule : Singleton<DungeonModule>
{
    /// <summary>
    /// Set from boss refresh messages and reset to 0 by a BossOpen chat message; each change is
    /// followed by a WorldbossResetdata broadcast so listeners reread it.
    /// </summary>
    public int WorldBossID;

    public void StartUp() { }

    /// <summary>
    /// Values are cast to int and sent on the wire, so declaration order fixes them: None=0,
    /// Start=1, Leave=2, End=3, NextStep=4, Restart=5. Reordering the members would change what the
    /// server receives.
    /// </summary>
    private enum OptType
    {
        None,
        Start,                           //副本开始
        Leave,                          //副本离开
        End,                              //副本结束
        NextStep,
        Restart,
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Has no field of its own; the lock mask is the state. Reading it asks UIMgr whether the
    /// "DungeonOpt" mask is showing.
    /// </summary>
    public bool isSendDungeonEnter
    {
        get
        {
            return MonoSingleton<UIMgr>.Instance.IsShowUILockMaskByKey("DungeonOpt");
        }
        set
        {
            // Setting true shows the mask only when it is not already up, so repeated true does
            // not restart it. Setting false always hides it.
            if (value && !MonoSingleton<UIMgr>.Instance.IsShowUILockMaskByKey("DungeonOpt"))
            {
                MonoSingleton<UIMgr>.Instance.ShowUILockMask("DungeonOpt", 5f);
            }
            else if (!value)
            {
                MonoSingleton<UIMgr>.Instance.HideUILockMask("DungeonOpt");
            }
        }
    }

    /// <summary>
    /// Maps each server command id to its handler, plus the scene-change UI event. No On handler in
    /// this class is called until this has run.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DUPLICATE_DATE_LIST, OnDungeonList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DUPLICATE_DATE, OnDungeonData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DUPLICATE_OPTACK, OnDungeonOptAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DUPLICATE_PLAN_INFO, OnDungeonInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DUPLICATE_SETTLEMENT, OnDungeonOver);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_COUNTDOWN, OnCountDown);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ADD_DUP_NUM, OnDungeonExtraCountData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_AGREEDMREQ, OnDungeonReadyStart);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTEAM_AGREEDMNTF, OnDungeonReadyChange);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DM_MARCH_ACK, OnDungeonMathOptResult);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DM_MARCH_NTF, OnDungeonMathNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DM_TOWER_RANK_NTF, ReceiveTowerRank);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_OPEN_TOWER_UI, ShowTowerRankPanel);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BUY_TOWER_PAYAWARD_ACK, BuyTowerRewardAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_QUICKFINISHCOMMONDUP_ACK, OnDungeonQuickFinishAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ARENA_STATUS_NTF, OnArenaStatusNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MULTIPVP_OPT_ACK, OnEnterMultiPvpAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MULTIPVP_STATUS_NTF, OnMultiPvpStateNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MULTIPVP_SCORE_NTF, OnMultiPvpScoreNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MULTIPVP_TASK_NTF, OnMultiPvpTaskNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MULTIPVP_RES_NTF, OnMultiPvpResultNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_LOAD_TOWER_NEXT_MAP, OnTowerFakeLoadingNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GET_TOWER_SAODANGAWARD_ACK, OnTowerQuickFinishAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GLOBALBOSS_TRANS_MAP_ACK, ReceiveGlobalBossTransMap);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GLOBAL_BOSS_REFRESH, UpdateWorldBossId);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.CHAT_MSG, OnChatMsg);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SWEEPING_DUP_RES, OnSweepingDup);

        // Each completed scene change makes DungeonModel run RefreshTrans.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
    }
    private void OnSceneChangeFinish(object obj)
    {
        Singleton<DungeonModel>.Instance.RefreshTrans();
    }
    public void SendGlobalBossTransMap()
    {
        // Has no message body; the command id alone is the request. The reply arrives in
        // ReceiveGlobalBossTransMap.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GLOBALBOSS_TRANS_MAP, null);
    }
    /// <summary>
    /// Only failures produce client output. A nonzero Res selects a language key, for example Res 3
    /// shows "WorldBossError_3", and Res 0 does nothing here.
    /// </summary>
    void ReceiveGlobalBossTransMap(IMessage message)
    {
        var cmd = message as GlobalBossTransMap;
        if (cmd != null)
        {
            if (cmd.Res != 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"WorldBossError_{cmd.Res}");
            }
        }
    }

    void UpdateWorldBossId(IMessage message)
    {
        var cmd = message as GlobalBossRefreshInfo;
        if (cmd != null)
        {
            WorldBossID = cmd.Bossid;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WorldbossResetdata);
        }
    }

    /// <summary>
    /// Receives every chat message but acts only on the BossOpen chat type. It clears WorldBossID
    /// to 0 and sends the same reset broadcast as UpdateWorldBossId.
    /// </summary>
    void OnChatMsg(IMessage message)
    {
        var cmd = message as ChatInfo;
        if (cmd != null)
        {
            if (cmd.ChatType == (int)EChatType.BossOpen)
            {
                WorldBossID = 0;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WorldbossResetdata);
            }
        }
    }
    /// <summary>
    /// Reply to SendTowerQuickFinish. A positive Res is an error code, so Res 2 shows the text for
    /// "TowerQuickFinishAckError_2" and returns. Otherwise any reward items are shown, and the
    /// refresh event is broadcast even when the item list is empty.
    /// </summary>
    void OnTowerQuickFinishAck(IMessage obj)
    {
        var data = obj as GetTowerSaoDangAward;
        if (data == null)
        {
            return;
        }
        if (data.Res > 0)
        {
            // The zstring key is pooled inside this block, so it must be consumed by
            // LanguageManager.Get before the using ends.
            using (zstring.Block())
            {
                var errorKey = zstring.Concat("TowerQuickFinishAckError_", data.Res);
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(errorKey));
            }
            return;
        }
        List<ItemInfo> items = Singleton<ToolManager>.Instance.ConvertServerItemsToItemInfoList(data.List);
        if (items.Count > 0)
        {
            Singleton<ToolManager>.Instance.ShowItemReward(items);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TOWER_QUICKFINISH_REFRESH);
    }
    void OnTowerFakeLoadingNtf(IMessage obj)
    {

    }
    void OnMultiPvpResultNtf(IMessage obj)
    {

    }
    void OnMultiPvpTaskNtf(IMessage obj)
    {

    }
    void OnMultiPvpScoreNtf(IMessage obj)
    {

    }
    void OnMultiPvpStateNtf(IMessage obj)
    {
    }
    void OnEnterMultiPvpAck(IMessage obj)
    {
    }
    void OnArenaStatusNtf(IMessage obj)
    {
    }
    void OnDungeonQuickFinishAck(IMessage obj)
    {
    }
    void BuyTowerRewardAck(IMessage obj)
    {
    }
    void ShowTowerRankPanel(IMessage obj)
    {

    }
    void ReceiveTowerRank(IMessage obj)
    {
    }
    void OnDungeonMathNtf(IMessage obj)
    {

    }
    void OnDungeonMathOptResult(IMessage obj)
    {
    }
    /// <summary>
    /// A team member's ready state changed. IsAgree 0 is a refusal: the busy mask comes down, every
    /// member's ready flag is cleared and a tip names the player who refused. Any other value is
    /// stored for that member, matched by player name.
    /// </summary>
    void OnDungeonReadyChange(IMessage obj)
    {
        NewTeamAgreeDMRes message = (NewTeamAgreeDMRes)obj;
        if (message.IsAgree == 0)
        {
            MonoSingleton<UIMgr>.Instance.HideUILockMask("DungeonOpt");
            Singleton<TeamModel>.Instance.ClearMemberReady();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("DungeonModule_12", message.Member.PlayerName));
        }
        else
        {
            Singleton<TeamModel>.Instance.SetMemberReady(message.IsAgree, message.Member.PlayerName);
        }
    }

    void OnDungeonReadyStart(IMessage obj)
    {
        // A team with exactly one member skips the ready-confirmation flow entirely.
        if (Singleton<TeamModel>.Instance.HasTeam() && Singleton<TeamModel>.Instance.GetMemberCount() == 1)
        {
            return;
        }

        var cmd = obj as NewTeamAgreeDMReq;
        if (cmd == null)
        {
            return;
        }
        List<TeamMemberInfo> members = Singleton<TeamModel>.Instance.GetTeamMebs();
        // Marks the requesting member as agreed, matched by player name; only the first matching
        // name is changed.
        foreach (TeamMemberInfo member in members)
        {
            if (cmd.Member.PlayerName == member.PlayerName)
            {
                member.IsAgreeDM = 1;
                break;
            }
        }
        // The confirm panel is closed first. The ready view receives the tuple (DmIdx, members) as
        // its argument, the id as the uint the view unboxes and sends back.
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonCheckView);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DungeonReadyView, 0, false, ((uint)cmd.DmIdx, members));
    }

    void OnDungeonList(IMessage data)
    {
        var cmd = data as DuplicationDateList;
        // Passes the full dungeon list to InitDungeonData, while OnDungeonData below updates a
        // single entry.
        Singleton<DungeonModel>.Instance.InitDungeonData(cmd);
    }

    void OnDungeonData(IMessage data)
    {
        var cmd = data as DuplicationDate;
        Singleton<DungeonModel>.Instance.UpdateOneDungeonData(cmd);
    }

    // 队长发送开始请求
    public void SendEnterDungeon(int dungeonId, int costType = 0)
    {
        // The mask goes up before sending, so input stays blocked until OnDungeonOptAck hides it
        // or the 5f duration passed to UIMgr runs out.
        MonoSingleton<UIMgr>.Instance.ShowUILockMask("DungeonOpt", 5f);
        var cmd = new DuplicationOpt();
        cmd.OptType = (int)OptType.Start;
        cmd.DmID = dungeonId;
        cmd.CostType = costType;

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, cmd);
    }

    public void SendLeaveDungeon(int dungeonId)
    {
        // Sets the model's isLeaveDungeon flag before the request goes out. Unlike entering,
        // leaving shows no lock mask.
        Singleton<DungeonModel>.Instance.isLeaveDungeon = true;
        var cmd = new DuplicationOpt();
        cmd.OptType = (int)OptType.Leave;
        cmd.DmID = dungeonId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, cmd);
    }

    public void SendCallBoss(int dungeonId)
    {
        var cmd = new DuplicationOpt();
        // Uses the raw operation code 101, which lies outside OptType, on the same request
        // command.
        cmd.OptType = 101;
        cmd.DmID = dungeonId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, cmd);
    }

    // 广播 所有人都会收到
    void OnDungeonOptAck(IMessage data)
    {
        // Code 0 means success. Operation types 103 and 104 only add or remove guild direct info
        // and return early, skipping both the panel closing and the mask hide. Other successes
        // close the five dungeon-related panels. A failure stops the AI loading wait and shows
        // "DungeonError_{Code}", for example Code 4 shows "DungeonError_4".
        var cmd = data as DuplicationOpt;
        if (cmd.Code == 0)
        {
            if (cmd.OptType == 103)
            {
                Singleton<GuildDungeonModel>.Instance.AddDirectInfo(cmd.DirectInfo);
                return;
            }

            if (cmd.OptType == 104)
            {
                // The removal is keyed by the DirectIndex carried in the acknowledgement's
                // DirectInfo.
                Singleton<GuildDungeonModel>.Instance.RemoveDirectInfo(cmd.DirectInfo.DirectIndex);
                return;
            }

            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DungeonDetailView);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TeamPanel);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TowerView);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DungeonDevilView);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DungeonTowerView);
        }
        else
        {
            Singleton<AIModel>.Instance.StopWaitLoading();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"DungeonError_{cmd.Code}"));
        }
        // Reached for every success other than 103/104, and for every failure.
        MonoSingleton<UIMgr>.Instance.HideUILockMask("DungeonOpt");
    }

    void OnDungeonInfo(IMessage data)
    {
        var cmd = data as DuplicationInfo;
        Singleton<DungeonModel>.Instance.SetDungeonInfo(cmd);
    }

    void OnCountDown(IMessage data)
    {
    }

    /// <summary>
    /// 请求副本伤害统计信息
    /// </summary>
    public void SendReqHurtInfo()
    {
        // Has no body; the command id alone identifies the request.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_QRY_DUP_HURT_SETTLEMENT, null);
    }

    /// <summary>
    /// 副本结束
    /// </summary>
    /// <param name="data"></param>
    public void OnDungeonOver(IMessage data)
    {
        var cmd = data as DuplicationSettlement;
        Singleton<DungeonModel>.Instance.DungeonOver(cmd);
    }

    //额外的副本奖励次数 初始回复
    public void OnDungeonExtraCountData(IMessage data)
    {
        // Each entry sets the extra count for one dungeon id. The broadcast fires even when the
        // cast fails or the list is empty, so listeners refresh anyway.
        var cmd = data as AddDupNumList;
        if (cmd != null)
        {
            for (int i = 0; i < cmd.List.Count; i++)
            {
                Singleton<DungeonModel>.Instance.SetExtraDungeonTime(cmd.List[i].DupId, cmd.List[i].Num);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnDungeonRewardTimesChange);
    }

    /// <summary>
    /// 请求重置队伍地图的进度
    /// </summary>
    public void RequestRestartDungeon(uint dungeonId)
    {
        // Restart goes through the team command C_NEWTEAM_OPTDM rather than DuplicationOpt, with
        // Opt set to 5.
        NewTeamDMOpt data = new NewTeamDMOpt();
        data.Opt = (uint)OptType.Restart;
        data.DmIdx = dungeonId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_OPTDM, data);
    }


    /// <summary>
    /// 点击准备
    /// </summary>
    public void SendDungeonReady(uint dungeonId, bool isReady)
    {
        // The bool becomes 1 or 0, the same IsAgree convention OnDungeonReadyChange reads, where 0
        // means refused.
        NewTeamAgreeDMRes wsRequest = new NewTeamAgreeDMRes();
        wsRequest.DmIdx = dungeonId;
        wsRequest.IsAgree = isReady ? 1 : 0;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTEAM_AGREEDM, wsRequest);
    }

    public void SendTowerQuickFinish()
    {
        // Has no body; the result comes back in OnTowerQuickFinishAck.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_TOWER_SAODANGAWARD, null);
    }

    /// <summary>
    /// 扫荡请求
    /// </summary>
    public void RequestSweepingDup(int dupId, int num, int autoSweep = 0)
    {
        // IsClickSweepingDup blocks repeated manual requests: while it is set, calls with
        // autoSweep other than 1 return at once. Calls with autoSweep 1 always send. For example,
        // a call with autoSweep 0 and the flag set sends nothing, while autoSweep 1 sends and
        // leaves the flag true.
        if (Singleton<DungeonModel>.Instance.IsClickSweepingDup && autoSweep != 1)
            return;
        SweepingDup dp = new SweepingDup();
        dp.DupId = dupId;
        dp.Num = num;
        dp.Autosweep = autoSweep;
        Singleton<DungeonModel>.Instance.IsClickSweepingDup = true;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SWEEPING_DUP, dp);

    }
    void OnSweepingDup(IMessage data)
    {
        SweepingDup item = data as SweepingDup;
        // The sweep reply goes straight to DungeonModel.OnSweepingDup.
        Singleton<DungeonModel>.Instance.OnSweepingDup(item);

    }
}
