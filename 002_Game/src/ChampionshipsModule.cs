/*
 * Client side of the championship mode. Init registers handlers that store info, player info,
 * stage info and NPC removals in ChampionshipsModel, and that handle replies to operation
 * requests. SendChampionshipsOpt and SendCollect build outgoing requests for HallConnector.
 * OnUpdate is called from outside and throttles itself to about once per server second. While the
 * player is on a championship map, it posts preparation notices to chat and the banner, and big
 * titles to the UI, when the stage's elapsed time matches a configured time.
 */
using System;
using System.Linq.Expressions;
using Google.Protobuf;
using NetCmd;
using UnityEngine;
public class ChampionshipsModule : Singleton<ChampionshipsModule>
{
    /// <summary>
    /// Server time before which OnUpdate skips work; each run moves it one second ahead.
    /// </summary>
    private double _lastUpdateTime;
    /// <summary>
    /// Cooldown mark for preparation chat notices, set five seconds past a hit.
    /// </summary>
    private int _stageNoticeTime;
    /// <summary>
    /// Cooldown mark for preparation big titles, kept apart from the chat notice cooldown.
    /// </summary>
    private int _stageTimeBigNameTime;
    
    public override void Dispose()
    {
        
    }

    public override void Init()
    {
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHAMPIONSHIP_INFO, OnChampionShipInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHAMPIONSHIP_PLAYER_INFO, OnChampionShipPlayerInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHAMPIONSHIP_OPT, OnChampionShipOpt);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHAMPIONSHIP_NPC_DEL, OnChampionShipNpcDel);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHAMPIONSHIP_STAGE_INFO, OnChampionShipStageInfo);
    }

    /// <summary>
    /// Stage info is used to refresh support counts in the model.
    /// </summary>
    void OnChampionShipStageInfo(IMessage message)
    {
        var ack = message as ChampionshipStageInfo;
        Singleton<ChampionshipsModel>.Instance.UpdateSupportTimesByStageInfo(ack);
    }
    
    /// <summary>
    /// An empty NpcId is ignored; any other id is removed from the model's NPC info.
    /// </summary>
    void OnChampionShipNpcDel(IMessage message)
    {
        var ack = message as DupChampionshipNpcInfo;
        if (!string.IsNullOrEmpty(ack.NpcId))
        {
            Singleton<ChampionshipsModel>.Instance.RemoveChampionshipsNpcInfo(ack.NpcId);
        }
    }

    /// <summary>
    /// The observe result is passed to the model before the RetCode check, so the model also learns
    /// of failures. Any failure then shows the language-id tip "Championships_Err_&lt;code&gt;" and
    /// returns, so the branches below run only on success.
    /// </summary>
    void OnChampionShipOpt(IMessage message)
    {
        var ack = message as ChampionshipOpt;
        if (ack.Type == (int)EnumChampionshipsOpt.ObOpt)
        {
            Singleton<ChampionshipsModel>.Instance.OnObOptAck(ack.RetCode == 0);
        }
        if (ack.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId(string.Format("Championships_Err_{0}", ack.RetCode));
            return;
        }
        if (ack.Type == (int)EnumChampionshipsOpt.CheckTeamInfo)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsTeamInfoACK, ack.Team); 
        }
        else if (ack.Type == (int)EnumChampionshipsOpt.SupportOpt)
        {
            // On a successful support, stores the player's own support count and the supported
            // team's new total.
            Singleton<ChampionshipsModel>.Instance.SetMySupportTimes(ack.SupportTimes);
            Singleton<ChampionshipsModel>.Instance.UpdateSupportTimes(ack.Team.Id, ack.Team.SupportTimes);
        }
        else if (ack.Type == (int)EnumChampionshipsOpt.ObOpt)
        {
            // On a successful observe, records which team and match index are being watched.
            Singleton<ChampionshipsModel>.Instance.SetObTeamId(ack.Team.Id);
            Singleton<ChampionshipsModel>.Instance.SetObIndex(ack.MatchIdx);
        }
    }

    void OnChampionShipPlayerInfo(IMessage message)
    {
        var ack = message as ChampionshipPlayerInfo;
        Singleton<ChampionshipsModel>.Instance.SetChampionshipsPlayerInfo(ack);
    }

    void OnChampionShipInfo(IMessage message)
    {
        var ack = message as ChampionshipInfo;
        Singleton<ChampionshipsModel>.Instance.SetChampionshipsInfo(ack);
    }
    
    /// <summary>
    /// Every request carries a team object, with id 0 when teamId is left out; other unused
    /// arguments are also sent as 0. The reply is handled by OnChampionShipOpt.
    /// </summary>
    public void SendChampionshipsOpt(EnumChampionshipsOpt opt, uint stage = 0, uint matchIndx = 0, uint teamId = 0,ulong playerId = 0)
    {
        var message = new ChampionshipOpt();
        message.Type = (int)opt;
        message.Stage = stage;
        message.MatchIdx = matchIndx;
        ChampionshipTeamInfo teamInfo = new ChampionshipTeamInfo();
        teamInfo.Id = teamId;
        message.Team = teamInfo;
        message.PlayerId = playerId;
        
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CHAMPIONSHIP_OPT, message);
    }

    /// <summary>
    /// Collecting goes through the generic duplicate-operation command, with the collect op type,
    /// dungeon id and object id, rather than a championship command.
    /// </summary>
    public void SendCollect(int dungeonId, UInt32 objId)
    {
        var message = new DuplicationOpt();
        message.OptType = (byte)EDuplicateOptType.DUP_OPTTYPE_COLLECT;
        message.DmID = dungeonId;
        message.ObjId = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_DUPLICATE_OPTREQ, message);
    }


    public void OnUpdate()
    {
        // Runs the checks only after server time passes the mark, then sets the mark one second
        // ahead, so they run at most about once per second.
        if (Singleton<TimeManager>.Instance.ServerTimeSecDouble - _lastUpdateTime > 0)
        {
            _lastUpdateTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 1;
            UpdateStageNotice();
        }
    }

    /// <summary>
    /// Reads config row 0 of ChampionshipCtrlDB on every run. Measures elapsed time from the begin
    /// time of the current championship stage. An entry of that stage hits when its time is within
    /// one second of the elapsed time, for example 299 to 301 for time 300.
    /// </summary>
    void UpdateStageNotice()
    {
        if (!Singleton<ChampionshipsModel>.Instance.IsInChampionshipsMap())
        {
            return;
        }
        ChampionshipCtrlMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ChampionshipCtrlDB, 0, true) as ChampionshipCtrlMeta;
        if (meta == null)
        {
            return;
        }
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt - _stageNoticeTime > 0)
        {
            ChampionshipStageTimeNoticeData hitStage = null;
            var curStage = Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage();
            // Clamped at 0, so a stage whose begin time is still in the future counts as 0 seconds
            // in.
            int curTime = Math.Max(0, 
                Singleton<TimeManager>.Instance.ServerTimeSecInt -Singleton<ChampionshipsModel>.Instance.GetStageBeginTime(curStage));
            for (int i=0; i< meta.PreparationTimeNotice.Count; i++)
            {
                if (meta.PreparationTimeNotice[i].type==(int)curStage)
                {
                    int delta = curTime - meta.PreparationTimeNotice[i].time;
                    if ((delta >= -1) && (delta < 2))
                    {
                        hitStage = meta.PreparationTimeNotice[i];
                        break;
                    }
                }
            }

            if (hitStage != null)
            {
                // The next notice is allowed only once server time is more than five seconds past
                // now, after the three-second match window has closed.
                _stageNoticeTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 5;
            
                var globalText = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, hitStage.tipsKey, true) as GlobalTextMeta;
                ChatInfo chat = new ChatInfo();
                chat.ChatType = (int)ChatType.System;
                chat.ChatMsg = globalText.TalkShow;
                Singleton<ChatModule>.Instance.AddHorseRaceLamp(ChatModel.EnumHorseRaceLampType.ActMap, globalText.TalkShow, EnumSceneType.Normal);
                Singleton<ChatModule>.Instance.OnChatMsg(chat);
            }
        }

        // Checked independently of the chat notice block above, each with its own cooldown. A
        // missing text entry shows no title but still starts the cooldown.
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt - _stageTimeBigNameTime > 0)
        {
            ChampionshipStageTimeNoticeData hitStage = null;
            var curStage = Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage();
            int curTime = Math.Max(0,
                Singleton<TimeManager>.Instance.ServerTimeSecInt - Singleton<ChampionshipsModel>.Instance.GetStageBeginTime(curStage));
            for (int i = 0; i < meta.PreparationTimeBigName.Count; i++)
            {
                if (meta.PreparationTimeBigName[i].type == (int)curStage)
                {
                    int delta = curTime - meta.PreparationTimeBigName[i].time;
                    if ((delta >= -1) && (delta < 2))
                    {
                        hitStage = meta.PreparationTimeBigName[i];
                        break;
                    }
                }
            }

            if (hitStage == null)
            {
                return;
            }

            _stageTimeBigNameTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 5;
            
            var globalText = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, hitStage.tipsKey, true) as GlobalTextMeta;
            if (globalText != null)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MainBigTitle, globalText.TalkShow);
            }
        }
        
    }
}
