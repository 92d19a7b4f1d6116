/*
 * Client side of the challenger fortress mode. Init registers handlers for server pushes; each
 * handler unpacks its message and hands the fields to the ChallengerModel singleton, while the
 * Send methods build requests and pass them to HallConnector. OnUpdate is called from outside and
 * throttles itself to about once per server second. Each run then checks the model's stage, safe
 * circle and begin time. From these it posts chat and banner notices or big titles when elapsed
 * time matches a configured time, and toggles the map's PvP area state when the hero crosses the
 * safe circle.
 */
using System;
using Google.Protobuf;
using NetCmd;
using UnityEngine;


public class ChallengerModule : Singleton<ChallengerModule>
{
    /// <summary>
    /// Server time in seconds before which OnUpdate skips its work. It starts at 0, so the first
    /// call always runs, and each run moves it one second ahead.
    /// </summary>
    private double _lastUpdateTime;
    /// <summary>
    /// Server second after which a stage chat notice may fire again. Setting it five seconds past a
    /// hit keeps one configured time from repeating inside its three-second match window.
    /// </summary>
    private int _stageNoticeTime;
    /// <summary>
    /// Cooldown mark for stage big titles. It works like _stageNoticeTime but is kept separately,
    /// so titles and chat notices do not block each other.
    /// </summary>
    private int _stageTimeBigNameTime;
    /// <summary>
    /// Cooldown mark for safe-circle notices in UpdateSafeNotice.
    /// </summary>
    private int _safeNoticeTime;
    /// <summary>
    /// Whether the hero was outside the safe circle at the last check. EnterPvPArea and ExitPvPArea
    /// are called only when this value changes, not on every tick.
    /// </summary>
    private bool _inFog;

    /// <summary>
    /// Does nothing; the listeners added in Init are not removed here.
    /// </summary>
    public override void Dispose()
    {

    }

    /// <summary>
    /// Registers one handler per fortress server command. The airdrop command is routed to
    /// OnPvpMonsterPost.
    /// </summary>
    public override void Init()
    {
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_BORN_ITEM,
            OnChallengerFortressSelectBornItem);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_SAFE_RANGE,
            OnChallengerFortressSelectSafeRange);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_STAGE_DATA,
            OnChallengerFortressSelectStageData);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_COLLECT,
           OnChallengerFortressCollect);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_TEAMDATA,
            OnChallengerFortressTeamData);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_ROLEDATA,
            OnChallengerFortressRoleData);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_SETTLEMENT,
            OnChallengerFortressSettlement);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_REMAINING_TEAMS,
            OnChallengerFortressRemainingTeams);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_AIRDROP,
           OnPvpMonsterPost);

        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_OBSERVE,
           OnChallengerFortressSelectObserve);
    }

    /// <summary>
    /// Airdrop push. The whole message goes to the model to update pvp monster positions.
    /// </summary>
    void OnPvpMonsterPost(IMessage message)
    {
        ChallengerFortressAirDrop ack = (ChallengerFortressAirDrop)message;
        if (ack == null)
        {
            return;
        }
        Singleton<ChallengerModel>.Instance.UpdatePvpMonsterPos(ack);
    }

    void OnChallengerFortressSettlement(IMessage message)
    {
        var ack = message as ChallengerFortressSettlement;
        if (ack == null)
        {
            return;
        }
        Singleton<ChallengerModel>.Instance.OnChallengerFortressSettlement(ack);
    }

    void OnChallengerFortressRoleData(IMessage message)
    {
        var ack = message as ChallengerFortressPlayerData;
        Singleton<ChallengerModel>.Instance.OnChallengerFortressRoleData(ack);
    }


    void OnChallengerFortressTeamData(IMessage message)
    {
        var ack = message as ChallengerFortressTeam;
        Singleton<ChallengerModel>.Instance.OnChallengerFortressTeamData(ack);
    }

    /// <summary>
    /// The remaining-team count arrives as a UINT_32 wrapper message, which is passed whole to the
    /// model.
    /// </summary>
    void OnChallengerFortressRemainingTeams(IMessage message)
    {
        var ack = message as UINT_32;
        Singleton<ChallengerModel>.Instance.OnChallengerFortressRemainingTeams(ack);
    }

    private void OnChallengerFortressSelectBornItem(IMessage message)
    {
        var ack = message as ChallengerFortressSelectBornItem;
        if (ack == null)
        {
            return;
        }

        // Only the chosen born index is passed on to the model.
        Singleton<ChallengerModel>.Instance.OnChallengerFortressSelectBornItem(ack.BornIdx);
    }

    private void OnChallengerFortressSelectSafeRange(IMessage message)
    {
        var ack = message as ChallengerFortressSafeRange;
        if (ack == null)
        {
            return;
        }

        // Hands over the safe circle centre (X, Y, H), radius, begin time and activity id.
        // UpdataFog and UpdateSafeNotice later read the model's safe range data each tick.
        Singleton<ChallengerModel>.Instance.OnChallengerFortressSelectSafeRange(ack.X, ack.Y, ack.H,
            ack.Range, ack.BeginTime, ack.ActivityID);
    }

    private void OnChallengerFortressSelectStageData(IMessage message)
    {
        var ack = message as ChallengerFortressStage;
        if (ack == null)
        {
            return;
        }
        // Stage, activity id and begin time go to the model. UpdateStageNotice matches on the
        // model's Stage and measures elapsed time from its BeginTime.
        Singleton<ChallengerModel>.Instance.OnChallengerFortressSelectStageData(ack.Stage, ack.ActivityID, ack.BeginTime);
    }

    void OnChallengerFortressCollect(IMessage message)
    {
        var ack = message as ChallengerFortressCollect;
        // A non-zero RetCode means the collect failed, so the NPC stays in the model. Only a
        // successful reply removes it by NpcCode.
        if (ack == null || ack.RetCode != 0)
        {
            return;
        }

        Singleton<ChallengerModel>.Instance.RemoveNpc(ack.NpcCode);
    }

    void OnChallengerFortressSelectObserve(IMessage message)
    {
        var ack = message as ChallengerFortressSelectObserve;
        // Zero RetCode means success, so nothing happens. Any other code is shown as an error
        // through the "Challenger_Error{0}" format.
        if (ack == null || ack.RetCode == 0)
        {
            return;
        }

        Singleton<ToolManager>.Instance.ShowGeneralErrorCode(ack.RetCode, "Challenger_Error{0}");

    }

    /// <summary>
    /// Asks to observe the team at teamPos. Only a failed reply is acted on, in
    /// OnChallengerFortressSelectObserve.
    /// </summary>
    public void SendChallengerFortressSelectObserve(UInt32 teamPos)
    {
        var message = new ChallengerFortressSelectObserve();
        message.TeamPos = teamPos;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGER_FORTRESS_SELECT_OBSERVE, message);
    }


    public void SendChallengerFortressSelectBornItem(int bornIdx)
    {
        var message = new ChallengerFortressSelectBornItem();
        message.BornIdx = bornIdx;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGER_FORTRESS_SELECT_BORN_ITEM, message);
    }

    /// <summary>
    /// Clears the model before sending the enter request with an empty body. This removes state
    /// left from an earlier session before new pushes arrive.
    /// </summary>
    public void SendChallengerFortressEnter()
    {
        Singleton<ChallengerModel>.Instance.Clear();
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGER_FORTRESS_ENTER, null);
    }

    /// <summary>
    /// Like enter, clears the model first and then sends the quit request.
    /// </summary>
    public void SendChallengerFortressQuit()
    {
        Singleton<ChallengerModel>.Instance.Clear();
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGER_FORTRESS_QUIT, null);
    }

    /// <summary>
    /// The reply comes back through OnChallengerFortressCollect, which removes the NPC only when
    /// RetCode is 0.
    /// </summary>
    public void SendChallengerFortressCollect(UInt32 objId)
    {
        var message = new ChallengerFortressCollect();
        message.ObjId = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGER_FORTRESS_COLLECT, message);
    }

    /// <summary>
    /// The checks run only after server time passes _lastUpdateTime, which is then set one second
    /// ahead. For example, at 100.3 the checks run and the mark becomes 101.3, so calls up to 101.3
    /// do nothing.
    /// </summary>
    public void OnUpdate()
    {
        if (Singleton<TimeManager>.Instance.ServerTimeSecDouble - _lastUpdateTime > 0)
        {
            _lastUpdateTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 1;
            UpdateSafeNotice();
            UpdateStageNotice();
            UpdataFog();
        }
    }


    /// <summary>
    /// Compares squared distances, so with Range 50 the hero is in the fog when the squared
    /// distance to SafePoint is over 2500. When the stage is NONE or the map is not a challenger
    /// map, _inFog is left unchanged. With no hero, _inFog is cleared without calling ExitPvPArea.
    /// </summary>
    private void UpdataFog()
    {
        if (Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.NONE)
        {
            return;
        }

        if (!Singleton<MapModel>.Instance.IsChallengerReadyMap() && !Singleton<MapModel>.Instance.IsChallengerMap())
        {
            return;
        }

        var entity = CharManager.Instance.GetHeroAgent();
        if (entity == null)
        {
            _inFog = false;
            return;
        }

        var safeRangeData = Singleton<ChallengerModel>.Instance.ChallengerFortressSafeRangeData;
        // A zero SafePoint is treated as no circle yet, so a hero still marked in the fog is taken
        // out of the PvP area.
        if (safeRangeData.SafePoint == Vector3.zero)
        {
            if (_inFog)
            {
                _inFog = false;
                Singleton<MapModel>.Instance.ExitPvPArea();
            }

            return;

        }

        float range = safeRangeData.Range;
        if (Singleton<ToolManager>.Instance.CalcDistanceSquare(entity.GetPos(), safeRangeData.SafePoint, true) >
            (range * range))
        {
            if (!_inFog)
            {
                _inFog = true;
                Singleton<MapModel>.Instance.EnterPvPArea();
            }
        }
        else
        {
            if (_inFog)
            {
                _inFog = false;
                Singleton<MapModel>.Instance.ExitPvPArea();
            }
        }
    }

    /// <summary>
    /// The cooldown is checked before stage, map and circle config. Finds the first
    /// CircleTimeNotice entry for the safe range's stage whose time lies within one second of the
    /// time elapsed since the circle began. For example, with time 120 and BeginTime 1000, it hits
    /// at server seconds 1119, 1120 and 1121.
    /// </summary>
    void UpdateSafeNotice()
    {
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt - _safeNoticeTime > 0)
        {
            if (Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.NONE)
            {
                return;
            }

            if (!Singleton<MapModel>.Instance.IsChallengerReadyMap() && !Singleton<MapModel>.Instance.IsChallengerMap())
            {
                return;
            }

            var safeRangeData = Singleton<ChallengerModel>.Instance.ChallengerFortressSafeRangeData;
            var meta = safeRangeData.CircleMeta;
            if (meta == null)
            {
                return;
            }

            ChallengerStageTimeNoticeData hitStage = null;
            // Elapsed seconds since the circle began, clamped at 0 so a begin time in the future
            // counts as 0.
            int curTime = Math.Max(0,
                Singleton<TimeManager>.Instance.ServerTimeSecInt - safeRangeData.BeginTime);
            for (int i = 0; i < meta.CircleTimeNotice.Count; i++)
            {
                if (meta.CircleTimeNotice[i].type == safeRangeData.Stage)
                {
                    int delta = curTime - meta.CircleTimeNotice[i].time;
                    // Accepts a delta of -1, 0 or 1. This three-second window is wider than the
                    // one-second throttle, so a tick that lands a little early or late still hits.
                    if ((delta >= -1) && (delta < 2))
                    {
                        hitStage = meta.CircleTimeNotice[i];
                        break;
                    }
                }
            }

            if (hitStage == null)
            {
                return;
            }

            // The next check passes only once server time is more than five seconds past now,
            // after the three-second window has closed. This way each entry fires once.
            _safeNoticeTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 5;

            // The tips key's text goes both to a scrolling banner (ActMap type, Normal scene) and
            // to chat as a system message.
            var globalText = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, hitStage.tipsKey, true) as GlobalTextMeta;
            var chat = new ChatInfo();
            chat.ChatType = (int)ChatType.System;
            chat.ChatMsg = globalText.TalkShow;
            Singleton<ChatModule>.Instance.AddHorseRaceLamp(ChatModel.EnumHorseRaceLampType.ActMap,
                globalText.TalkShow, EnumSceneType.Normal);
            Singleton<ChatModule>.Instance.OnChatMsg(chat);
        }
    }

    /// <summary>
    /// Uses the same one-second matching as UpdateSafeNotice, but against the server config's
    /// StageTimeNotice and StageTimeBigName lists, the model's Stage cast to int, and the model's
    /// BeginTime. Both lists are checked in one call, and each has its own cooldown.
    /// </summary>
    void UpdateStageNotice()
    {
        if (Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.NONE)
        {
            return;
        }

        if (!Singleton<MapModel>.Instance.IsChallengerReadyMap() && !Singleton<MapModel>.Instance.IsChallengerMap())
        {
            return;
        }

        var meta = Singleton<ChallengerModel>.Instance.GetChallengerFortressServerCfg();
        if (meta == null)
        {
            return;
        }

        if (Singleton<TimeManager>.Instance.ServerTimeSecInt - _stageNoticeTime > 0)
        {
            ChallengerStageTimeNoticeData hitStage = null;
            int curTime = Math.Max(0,
                Singleton<TimeManager>.Instance.ServerTimeSecInt - Singleton<ChallengerModel>.Instance.BeginTime);
            for (int i = 0; i < meta.StageTimeNotice.Count; i++)
            {
                if (meta.StageTimeNotice[i].type == (int)Singleton<ChallengerModel>.Instance.Stage)
                {
                    int delta = curTime - meta.StageTimeNotice[i].time;
                    if ((delta >= -1) && (delta < 2))
                    {
                        hitStage = meta.StageTimeNotice[i];
                        break;
                    }
                }
            }

            if (hitStage != null)
            {
                _stageNoticeTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 5;

                var globalText = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, hitStage.tipsKey, true) as GlobalTextMeta;
                var chat = new ChatInfo();
                chat.ChatType = (int)ChatType.System;
                chat.ChatMsg = globalText.TalkShow;
                Singleton<ChatModule>.Instance.AddHorseRaceLamp(ChatModel.EnumHorseRaceLampType.ActMap,
                    globalText.TalkShow, EnumSceneType.Normal);
                Singleton<ChatModule>.Instance.OnChatMsg(chat);
            }
        }

        // Big title check. On a hit, it only broadcasts MainBigTitle to the UI. If the text lookup
        // returns null, nothing is shown, but the cooldown is still set.
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt - _stageTimeBigNameTime > 0)
        {
            ChallengerStageTimeNoticeData hitStage = null;
            int curTime = Math.Max(0,
                Singleton<TimeManager>.Instance.ServerTimeSecInt - Singleton<ChallengerModel>.Instance.BeginTime);
            for (int i = 0; i < meta.StageTimeBigName.Count; i++)
            {
                if (meta.StageTimeBigName[i].type == (int)Singleton<ChallengerModel>.Instance.Stage)
                {
                    int delta = curTime - meta.StageTimeBigName[i].time;
                    if ((delta >= -1) && (delta < 2))
                    {
                        hitStage = meta.StageTimeBigName[i];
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

    /// <summary>
    /// Empty; the cooldown marks and _inFog are not reset here.
    /// </summary>
    public void Clear()
    {
    }
}
