/*
 * Handles guild prayer and donation requests and the guild member call. Config getters read the
 * current season's rows from GuildActivityDB. A call request is blocked locally while
 * _nextCallTime lies ahead, and both the server reply and the CD notification move that time. When
 * another member's call arrives, it is kept in _curCallProto, a timer keeps red dot 18 lit until
 * the call's end time, and a confirm dialog lets the player answer by echoing the call's fields
 * back. A successful answer clears the dot and stops the timer.
 */
using System;
using UnityEngine;
using Google.Protobuf;

public class GuildActivityModule : Singleton<GuildActivityModule>
{
    /// <summary>
    /// SendGuildCall sends nothing before this server second; 0 after ClearData means no cooldown.
    /// </summary>
    private float _nextCallTime = 0;
    /// <summary>
    /// This is the server second at which the current incoming call expires, and it sets the
    /// timer's length.
    /// </summary>
    private float _endCallTime = 0;
    private Timer _timer = null;
    /// <summary>
    /// Holds the last call notification so that the dialog and SendMebCall can reuse its fields.
    /// </summary>
    private NetCmd.NewGuildCallMemberAck _curCallProto = null;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_NEWGUILD_PRAYORDONATE_ACK, OnNewGuildPrayordonateAck);

        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_NEWGUILD_CALLMEMBER, OnCallMember);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_NEWGUILD_CALLMEMBERNTF, OnCallMemberNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_NEWGUILD_CALLMEMBERACK, OnCallMemberAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_NEWGUILD_CALLMEMBER_CD_NTF, OnCallMemberCdNtf);
        ClearData();
    }

    public void ClearData()
    {
        _nextCallTime = 0;
    }

    public GuildActivityMeta GetDonationCfg()
    {
        // The row id combines the current season with a type number. GetDonationMaxCount uses the
        // same type 3, and GetPrayerMaxCount uses type 1 like GetPrayer1Cfg.
        int id = GuildActivityDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), 3);
        GuildActivityMeta donationMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildActivityDB, id) as GuildActivityMeta;
        return donationMeta;
    }

    public GuildActivityMeta GetPrayer1Cfg()
    {
        int id = GuildActivityDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), 1);
        GuildActivityMeta prayeMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildActivityDB, id) as GuildActivityMeta;
        return prayeMeta;
    }

    public GuildActivityMeta GetPrayer2Cfg()
    {
        int id = GuildActivityDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), 2);
        GuildActivityMeta prayeMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildActivityDB, id) as GuildActivityMeta;
        return prayeMeta;
    }

    public int GetPrayerMaxCount()
    {
        int id = GuildActivityDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), 1);
        GuildActivityMeta prayeMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildActivityDB, id) as GuildActivityMeta;
        // This reads NumOfTimes directly, so a row for the current season must exist.
        return prayeMeta.NumOfTimes;
    }

    public int GetDonationMaxCount()
    {
        int id = GuildActivityDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), 3);
        GuildActivityMeta donationMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildActivityDB, id) as GuildActivityMeta;
        return donationMeta.NumOfTimes;
    }

    private void StartTime()
    {
        // Any running timer is stopped first, so only one countdown exists at a time.
        StopTime();
        // The duration is the end time minus the current server second, e.g. end 1000 and now 970
        // gives 30, with a tick every 0.05.
        _timer = Singleton<TimeManager>.Instance.StartTimer(_endCallTime- Singleton<TimeManager>.Instance.ServerTimeSecInt, 0.05f, OnTimer);
        
    }

    private void OnTimer(float leftTime , bool isOver)
    {
        // Each tick re-asserts the dot while time remains. Once leftTime reaches zero, the dot is
        // cleared and the timer released, so it stops firing.
        if (leftTime > 0)
        {
            //红点显示
            Singleton<RedManager>.Instance.SetRedState(18, true); 
        }
        else
        {
            //红点消失
            Singleton<RedManager>.Instance.SetRedState(18, false); 
            StopTime();
        }
    }

    private void StopTime()
    {
        if (_timer != null)
        {
            _timer.Stop();
            // Nulling the field makes later StopTime calls do nothing.
            _timer = null;
        }
    }

    public float GetNextCallTime()
    {
        return _nextCallTime;
    }
    
    public bool IsCallTimeing()
    {
        // This is the same test as SendGuildCall's guard, so true means a new call request would
        // be dropped.
        if (GetNextCallTime() > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            return true;
        }
        return false;
    }

    private void OnCallMemberCdNtf(IMessage message)
    {
        NetCmd.NewGuildCallMemberCD msg = message as NetCmd.NewGuildCallMemberCD;
        // Time is divided by 1000 before being added to the current server second, e.g. 45000 puts
        // the cooldown end 45 ahead.
        _nextCallTime = msg.Time/1000 + Singleton<TimeManager>.Instance.ServerTimeSecInt;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildCallCdChange);
    }

    private void OnCallMemberAck(IMessage message)
    {
        NetCmd.NewGuildCallMemberAck msg = message as NetCmd.NewGuildCallMemberAck;
        if (msg.Result == 0)
        {
            // A successful answer ends the reminder early, even if call time remains.
            Singleton<RedManager>.Instance.SetRedState(18, false);
            StopTime();
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + msg.Result);
        }
    }

    private void OnCallMemberNtf(IMessage message)
    {
        NetCmd.NewGuildCallMemberAck msg = message as NetCmd.NewGuildCallMemberAck;
        // The message is stored before the result check, so even a failed notification replaces
        // the previous call.
        _curCallProto = msg;
        if (msg.Result == 0)
        {
            // The end time must be set before StartTime and ShowGuildCall, because both of them
            // read it.
            _endCallTime = _curCallProto.Time / 1000 + Singleton<TimeManager>.Instance.ServerTimeSecInt;
            StartTime();
            ShowGuildCall();
            Singleton<RedManager>.Instance.SetRedState(18, true);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + msg.Result);
        }
    }

    public void SendGuildCall()
    {
        if (_nextCallTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            return;
        }

        NetCmd.NewGuildCallMemberReq req = new NetCmd.NewGuildCallMemberReq();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_CALLMEMBER, req);
    }

    public void SendMebCall()
    {
        if (_curCallProto == null)
        {
            return;
        }
        NetCmd.NewGuildCallMemberAck req = new NetCmd.NewGuildCallMemberAck();
        // The answer copies the call's map, position, time and Gsno; nothing is sent if no call
        // has been received.
        req.MapCode = _curCallProto.MapCode;
        req.X = _curCallProto.X;
        req.Y = _curCallProto.Y;
        req.H = _curCallProto.H;
        req.Time = _curCallProto.Time;
        req.Gsno = _curCallProto.Gsno;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_CALLMEMBER_ACK, req);
    }



    private void ShowGuildCall()
    {
        // No dialog appears once the call has expired. The MapMeta lookup assumes the call's map
        // code exists.
        if (_endCallTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            MapMeta meta = Singleton<DaoManager>.Instance.Query(DBName.MapDB , _curCallProto.MapCode) as MapMeta;
            string msg = LanguageManager.GetFormat("Guild_Tishi_19", _curCallProto.Playername, meta.MapName);
            Singleton<ToolManager>.Instance.ShowCheck(null, msg, () => { Singleton<GuildActivityModule>.Instance.SendMebCall(); }, null, UIParamTipCheck.CtType.OkAndCancel);
        }
    }

    private void OnCallMember(IMessage message)
    {
        NetCmd.NewGuildCallMemberReq msg = message as NetCmd.NewGuildCallMemberReq;
        if (msg.Result == 0)
        {
            // A successful call starts a local 600-second cooldown, which a later CD notification
            // can overwrite.
            _nextCallTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 600;
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_16");
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + msg.Result);
        }
    }

    /// <summary>
    /// 返回祈愿或捐献结果
    /// </summary>
    /// <param name="msg"></param>
    private void OnNewGuildPrayordonateAck(IMessage msg)
    {
        NetCmd.NewGuildPrayOrDonate rsp = msg as NetCmd.NewGuildPrayOrDonate;
        // Result 221 matches neither branch, so it shows no tip at all.
        if (rsp.Result !=0 && rsp.Result !=221)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_"+ rsp.Result);
        }
        else if (rsp.Result == 0)
        {
            // The success tip and the broadcast are both keyed on rsp.Type, so listeners can tell
            // which request succeeded.
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildActiveSuccess_" + rsp.Type);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildPrayerRefresh , rsp.Type);
        }
    }

    /// <summary>
    /// 发送祈愿或捐献请求
    /// </summary>
    /// <param name="type">类型</param>
    public void SendPrayOrDonate(int type)
    {
        var req = new NetCmd.NewGuildPrayOrDonate();
        req.Type = type;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_PRAYORDONATE, req);
    }
}
