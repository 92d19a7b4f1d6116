/*
 * Sends and receives messages for two parallel pass systems, a season pass and an activity pass
 * that uses the V2 commands. Each send method checks that its arguments are positive, fills the
 * shared request type and picks the season or V2 command id; nothing is sent otherwise. Each
 * acknowledgement handler shows a localized line tip keyed by prefix plus result code for every
 * result, including success. Only on success does it pass the reply fields to the matching
 * BattlePassModel method. Data and config notifications are handed to the model whole.
 */
using Google.Protobuf;
using NetCmd;
using System;
using UnityEngine;
using static Constant;
/*========================================季度通行证=========================================*/
public class BattlePassModule : Singleton<BattlePassModule>
{
    public override void Dispose() { }

    public override void Init()
    {
        // The season-pass replies and notifications are registered here; their V2 counterparts
        // below use the same message types.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_BUYEXP_ACK, SeasonBuyPassExpAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_GETREWARD_ACK, SeasonGetPassRewardAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_GETTASKREWARD_ACK, GetTaskRewardAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_DATA_NTF, OnPassDataNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_CONFIG_NTF, OnPassConfigDataNtf);

        // The activity-pass handlers are registered under the V2 command ids. They reuse the
        // season message classes and differ only in the model method they call.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_BUYEXP_V2_ACK, SeasonBuyActivityPassExpAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_GETREWARD_V2_ACK, SeasonGetActivityPassRewardAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_GETTASKREWARD_V2_ACK, GetActivityTaskRewardAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_DATA_V2_NTF, OnActivityPassDataNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PASSPORT_CONFIG_V2_NTF, OnActivityPassConfigDataNtf);
    }

    #region 发送
    /// <summary>
    /// Ids of zero or below are ignored without any feedback. Otherwise the reply arrives through
    /// GetTaskRewardAck.
    /// </summary>
    public void SendGetPassTaskRewardReq(int id)
    {
        if (id > 0)
        {
            PassPortGetTaskReward req = new PassPortGetTaskReward();
            req.Taskid = id;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PASSPORT_GETTASKREWARD_REQ, req);
        }
    }

    /// <summary>
    /// Both level and reward type must be positive; if either is zero the request is dropped.
    /// </summary>
    public void SendGetPassRewardReq(int level, int rewardType)
    {
        if (level > 0 && rewardType > 0)
        {
            PassPortGetReward req = new PassPortGetReward();
            req.Level = level;
            req.Type = rewardType;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PASSPORT_GETREWARD_REQ, req);
        }
    }

    /// <summary>
    /// A value of zero or below sends nothing. A successful purchase comes back through
    /// SeasonBuyPassExpAck.
    /// </summary>
    public void SendBuyPassExpReq(int value)
    {
        if (value > 0)
        {
            PassPortBuyExp req = new PassPortBuyExp();
            req.Value = value;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PASSPORT_BUYEXP_REQ, req);
        }
    }
    
    /// <summary>
    /// This does the same as SendGetPassTaskRewardReq, but uses the V2 command, so the reply goes
    /// to GetActivityTaskRewardAck.
    /// </summary>
    public void SendGetActivityPassTaskRewardReq(int id)
    {
        if (id > 0)
        {
            PassPortGetTaskReward req = new PassPortGetTaskReward();
            req.Taskid = id;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PASSPORT_GETTASKREWARD_V2_REQ, req);
        }
    }

    /// <summary>
    /// Same checks as the season version, but the request goes to the V2 reward command.
    /// </summary>
    public void SendGetActivityPassRewardReq(int level, int rewardType)
    {
        if (level > 0 && rewardType > 0)
        {
            PassPortGetReward req = new PassPortGetReward();
            req.Level = level;
            req.Type = rewardType;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PASSPORT_GETREWARD_V2_REQ, req);
        }
    }

    /// <summary>
    /// The V2 experience purchase, answered by SeasonBuyActivityPassExpAck despite that handler's
    /// name.
    /// </summary>
    public void SendBuyActivityPassExpReq(int value)
    {
        if (value > 0)
        {
            PassPortBuyExp req = new PassPortBuyExp();
            req.Value = value;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PASSPORT_BUYEXP_V2_REQ, req);
        }
    }
    #endregion

    #region 返回
    private void SeasonBuyPassExpAck(IMessage message)
    {
        Debug.Log("private void BuyPassExpAck(IMessage message)");
        var info = message as PassPortBuyExp;
        if (info != null)
        {
            // The tip is shown before the result is checked, so success also gets a message; a Res
            // of 2 looks up "BattlePassBuyExpErr_2".
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyExpErr_" + info.Res));
            if (info.Res == (int)PassPortErrorCode.PassportErrorSuccess)
            {
                //购买经验成功
                Singleton<BattlePassModel>.Instance.OnSeasonBuyPassExpAck(info.Level, info.Exp);
            }
        }
    }

    /// <summary>
    /// Handles the reward-claim reply. On success the numeric Type is cast to BattlePassRewardType,
    /// and both reward fields are passed to the model.
    /// </summary>
    private void SeasonGetPassRewardAck(IMessage message)
    {
        Debug.Log("private void GetPassRewardAck(IMessage message)");
        var info = message as PassPortGetReward;
        if (info != null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassGetRewardErr_" + info.Res));
            if (info.Res == (int)PassPortErrorCode.PassportErrorSuccess)
            {
                //领取奖励成功
                Singleton<BattlePassModel>.Instance.OnSeasonGetPassRewardAck((BattlePassRewardType)info.Type, info.Level, info.Reward, info.Superreward);
            }
        }
    }

    /// <summary>
    /// Handles the task-reward reply. On success the model receives the new level, the experience
    /// and the task id.
    /// </summary>
    private void GetTaskRewardAck(IMessage message)
    {
        Debug.Log("private void GetTaskRewardAck(IMessage message)");
        var info = message as PassPortGetTaskReward;
        if (info != null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassGetTaskRewardErr_" + info.Res));
            if (info.Res == (int)PassPortErrorCode.PassportErrorSuccess)
            {
                //领取奖励成功
                Singleton<BattlePassModel>.Instance.OnGetTaskRewardAck(info.Level, info.Exp, info.Taskid);
            }
        }
    }

    /// <summary>
    /// Passes the season pass data to the model as it arrives.
    /// </summary>
    private void OnPassDataNtf(IMessage message)
    {
        Debug.Log("private void OnPassDataNtf(IMessage message)");
        var info = message as PassPortData;
        if (info != null)
        {
            Singleton<BattlePassModel>.Instance.OnPassDataNtf(info);
        }
    }

    /// <summary>
    /// Passes the season pass configuration to the model unchanged.
    /// </summary>
    private void OnPassConfigDataNtf(IMessage message)
    {
        Debug.Log("private void OnPassConfigDataNtf(IMessage message)");
        var info = message as PassPortConfig;
        if (info != null)
        {
            Singleton<BattlePassModel>.Instance.OnPassConfigDataNtf(info);
        }
    }

    /// <summary>
    /// Same flow as SeasonBuyPassExpAck, but success goes to the activity model method. The log
    /// line and the tip prefix are the same as the season ones.
    /// </summary>
    private void SeasonBuyActivityPassExpAck(IMessage message)
    {
        Debug.Log("private void BuyPassExpAck(IMessage message)");
        var info = message as PassPortBuyExp;
        if (info != null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyExpErr_" + info.Res));
            if (info.Res == (int)PassPortErrorCode.PassportErrorSuccess)
            {
                //购买经验成功
                Singleton<BattlePassModel>.Instance.OnActivityBuyPassExpAck(info.Level, info.Exp);
            }
        }
    }

    /// <summary>
    /// Activity version of the reward-claim reply, with the same cast of Type and the same tip
    /// prefix as the season handler.
    /// </summary>
    private void SeasonGetActivityPassRewardAck(IMessage message)
    {
        Debug.Log("private void GetPassRewardAck(IMessage message)");
        var info = message as PassPortGetReward;
        if (info != null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassGetRewardErr_" + info.Res));
            if (info.Res == (int)PassPortErrorCode.PassportErrorSuccess)
            {
                //领取奖励成功
                Singleton<BattlePassModel>.Instance.OnActivityGetPassRewardAck((BattlePassRewardType)info.Type, info.Level, info.Reward, info.Superreward);
            }
        }
    }

    /// <summary>
    /// Activity version of the task-reward reply, which forwards level, experience and task id on
    /// success.
    /// </summary>
    private void GetActivityTaskRewardAck(IMessage message)
    {
        Debug.Log("private void GetTaskRewardAck(IMessage message)");
        var info = message as PassPortGetTaskReward;
        if (info != null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassGetTaskRewardErr_" + info.Res));
            if (info.Res == (int)PassPortErrorCode.PassportErrorSuccess)
            {
                //领取奖励成功
                Singleton<BattlePassModel>.Instance.OnActivityGetTaskRewardAck(info.Level, info.Exp, info.Taskid);
            }
        }
    }
    /// <summary>
    /// Passes the activity pass data to the model; the log text is the same as the season
    /// handler's.
    /// </summary>
    private void OnActivityPassDataNtf(IMessage message)
    {
        Debug.Log("private void OnPassDataNtf(IMessage message)");
        var info = message as PassPortData;
        if (info != null)
        {
            Singleton<BattlePassModel>.Instance.OnActivityPassDataNtf(info);
        }
    }

    /// <summary>
    /// Passes the activity pass configuration to the model.
    /// </summary>
    private void OnActivityPassConfigDataNtf(IMessage message)
    {
        Debug.Log("private void OnPassConfigDataNtf(IMessage message)");
        var info = message as PassPortConfig;
        if (info != null)
        {
            Singleton<BattlePassModel>.Instance.OnActivityPassConfigDataNtf(info);
        }
    }
    #endregion
}
