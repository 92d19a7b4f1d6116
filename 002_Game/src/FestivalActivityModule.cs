/*
 * Sends requests and receives replies for festival and recharge activities: exchange, login and
 * circle-activity draws, seven-day and daily recharge, the NPC search reward, daily gift packs and
 * the monster-refresh activity. Init registers every reply handler and a role-info listener that
 * requests the monster-refresh data. Info replies are handed unchanged to the matching model
 * singletons, which hold the state, while result replies mostly turn a return code into a
 * localized tip. Init must run before any reply can be handled.
 */
using LitJson;
using Proto;
using Google.Protobuf;
using NetCmd;
using UnityEngine;

public class FestivalActivityModule : Singleton<FestivalActivityModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Once role info arrives, the monster-refresh activity state is requested.
        Singleton<EventCenter>.Instance.AddListener(EventEnum.GET_ROLE_INFO, OnGetRoleInfo);
        //兑换
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_FESTIVAL_REWARD_ACK, OnFestivalExchangeRewardsAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_FESTIVAL_REWARD_LIST, OnFestivalExchangeRewardsList);

        //登陆
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CIRCLE_ACTIVITIES_DRAW_INFO, OnCricleActivitiesDrawState);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CIRCLE_ACTIVITIES_DRAW_ACK, OnCricleActivititesDrawAck);
        //充值
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEW_SEVENDAY_RECHARGE_V2, OnNewSevenDayRechargeV2);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SEVENDAY_RECHARGE_ACK_V2, OnSevenDayRechargeAckV2);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GET_REF_MONSTER_ACTIVITY_INFO, OnRetMonsterActivityInfo);
        //累充
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DAILY_RECHARGE_V2_INFO, OnAddUpInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DAILY_RECHARGE_V2_ACK, OnAddUpAck);
        //寻找首席商人
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_FIND_NPC_REWARD, OnFindNPCReward);
        //每日特惠礼包
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DAILY_GIFT_V2_INFO, OnDailyGiftV2Info);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DAILY_GIFT_V2_ACK, OnDailyGiftV2Ack);
    }

    private void OnGetRoleInfo(object obj)
    {
        // The event argument is ignored; only the request is sent.
        SendRefMonsterActivityInfo();
    }

    #region RefMonsterActivity
    public void SendRefMonsterActivityInfo()
    {
        // The request carries no body; the reply comes to OnRetMonsterActivityInfo.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_REF_MONSTER_ACTIVITY_INFO);
    }

    private void OnRetMonsterActivityInfo(IMessage message)
    {
        NetCmd.RefMonsterActivityInfo info = message as NetCmd.RefMonsterActivityInfo;
        // The reply is passed to the model as is, including null if the message is of another
        // type.
        Singleton<FestivalRefMonsterModel>.Instance.OnRetMonsterActivityInfo(info);
    }

    #endregion

    #region 兑换
    private void OnFestivalExchangeRewardsList(IMessage message)
    {
        NetCmd.FestivalRewardList info = message as NetCmd.FestivalRewardList;
        Singleton<FestivalExchangeModel>.Instance.OnFestivalRewardList(info);
    }

    /// <summary>
    /// Requests the exchange reward with the given id; the result comes back in
    /// OnFestivalExchangeRewardsAck.
    /// </summary>
    public void SendGetFestivialExchangeRewards(int id)
    {
        NetCmd.FestivalRewards req = new NetCmd.FestivalRewards();
        req.NID = id;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_FESTIVIAL_REWARD, req);
    }

    /// <summary>
    /// Codes 0 to 5 each show the tip whose key number is one higher, so ret 2 shows
    /// "FestivalExchange_3"; any other code shows nothing.
    /// </summary>
    private void OnFestivalExchangeRewardsAck(IMessage message)
    {
        NetCmd.FestivalRewards info = message as NetCmd.FestivalRewards;
        int ret = info.Ret;
        if (ret == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_1"));
        }
        else if (ret == 1)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_2"));
        }
        else if (ret == 2)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_3"));
        }
        else if (ret == 3)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_4"));
        }
        else if (ret == 4)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_5"));
        }
        else if (ret == 5)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_6"));
        }
    }
    #endregion

    #region 登陆
    /// <summary>
    /// One draw-state message is fanned out to four models, each of which reads the parts it needs.
    /// </summary>
    private void OnCricleActivitiesDrawState(IMessage message)
    {
        NetCmd.CircleActivitiesDrawState info = message as NetCmd.CircleActivitiesDrawState;
        Singleton<FestivalLoginRewardsModel>.Instance.OnCricleActivitiesDrawState(info);
		Singleton<FestivalActivityPetConChargeModel>.Instance.OnCricleActivitiesDrawState(info);
		Singleton<FestivalActivityBingoConChargeModel>.Instance.OnCricleActivitiesDrawState(info);
        Singleton<LibraActModel>.Instance.OnCricleActivitiesDrawState(info);
    }

    /// <summary>
    /// 领取登陆奖励（没有红点的类型也需要进行更新）
    /// </summary>
    /// <param name="activityId">活动ID</param>
    /// <param name="sectionid">奖励ID</param>
    public void SendGetFestivalReward(int activityId, int sectionid)
    {
        NetCmd.CircleActivitiesDraw req = new NetCmd.CircleActivitiesDraw();
        req.Activityid = activityId;
        req.Sectionid = sectionid;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CIRCLE_ACTIVITIES_DRAW_GIFT, req);
    }

    /// <summary>
    /// The draw reply goes to three of the models; LibraActModel receives only the draw state.
    /// </summary>
    private void OnCricleActivititesDrawAck(IMessage message)
    {
        NetCmd.CircleActivitiesDraw info = message as NetCmd.CircleActivitiesDraw;
        Singleton<FestivalLoginRewardsModel>.Instance.OnCricleActivititesDrawAck(info);
		Singleton<FestivalActivityPetConChargeModel>.Instance.OnCricleActivititesDrawAck(info);
		Singleton<FestivalActivityBingoConChargeModel>.Instance.OnCricleActivititesDrawAck(info);
    }

    #endregion

    #region 充值
    /// <summary>
    /// Claims the new-server seven-day recharge prize for the given day.
    /// </summary>
    public void SendNewGetPrize(int day)
    {
        NetCmd.NewSevenDayRecharge req =  new NetCmd.NewSevenDayRecharge();
        req.Day = day;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RECEIVE_NEW_SERVER_DAY_RECHARGE_V2, req);
    }

    /// <summary>
    /// Seven-day recharge data is passed straight to the recharge model.
    /// </summary>
    private void OnNewSevenDayRechargeV2(IMessage _message)
    {
        NetCmd.NewSevenDayRechargeInfo info = _message as NetCmd.NewSevenDayRechargeInfo;
        Singleton<FestivalActivityConChargeModel>.Instance.UpdateNewSevenDayData(info);
    }

    private void OnSevenDayRechargeAckV2(IMessage _message)
    {
        NetCmd.SevenDayRecharges ret = _message as NetCmd.SevenDayRecharges;
        // Both branches read "SevendayRecharge_Error_" plus the code, so Ret 4 shows
        // "SevendayRecharge_Error_4".
        if(ret.Ret == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SevendayRecharge_Error_0"));
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SevendayRecharge_Error_" + ret.Ret.ToString()));
        }
    }
    #endregion

    #region 累充
    /// <summary>
    /// A num of zero or less sends nothing.
    /// </summary>
    public void SendAddUpReward(int num)
    {
        if(num > 0)
        {
            NetCmd.DailyRecharges req = new NetCmd.DailyRecharges();
            req.Num = num;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DAILY_RECHARGE_V2_REWARD, req);
        }
    }

    /// <summary>
    /// Every code, success included, shows the tip "RechargeDailyProto_" plus the code.
    /// </summary>
    private void OnAddUpAck(IMessage message)
    {
        NetCmd.DailyRecharges ret = message as NetCmd.DailyRecharges;
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RechargeDailyProto_" + ret.Ret.ToString()));
    }

    /// <summary>
    /// The cumulative recharge state is handed to the daily recharge model.
    /// </summary>
    private void OnAddUpInfo(IMessage message)
    {
        NetCmd.DailyRechargeInfo info = message as NetCmd.DailyRechargeInfo;
        Singleton<FestivalActivityDailyChargeModel>.Instance.OnAddUpInfo(info);
    }
    #endregion

    #region 寻找首席商人
    /// <summary>
    /// Requests the NPC search reward for the given object id.
    /// </summary>
    public void SendGetFindNpcReward(uint objId)
    {
        NetCmd.FindNPCReward req = new NetCmd.FindNPCReward();
        req.ObjId = objId;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_FIND_NPC_REWARD, req);
    }

    private void OnFindNPCReward(IMessage message)
    {
        NetCmd.FindNPCReward info = message as NetCmd.FindNPCReward;
        // Only a nonzero code shows a tip; a successful reply is silent here.
        if (info.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalFindNpcErr_" + info.RetCode.ToString()));
        }
    }

	#endregion
	#region Daily Gift
	/// <summary>
	/// Buys the daily gift pack of the given tier.
	/// </summary>
	public void SendBuyGift(int gears)
	{
		NetCmd.DailyGifts req = new NetCmd.DailyGifts();
		req.Gears = gears;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DAILY_GIFT_V2_REWARD, req);
	}

	/// <summary>
	/// Gift pack data is stored through the model's SetData.
	/// </summary>
	private void OnDailyGiftV2Info(IMessage message)
	{
		NetCmd.DailyGiftInfo info = message as NetCmd.DailyGiftInfo;
		Singleton<FestivalDailyGiftModel>.Instance.SetData(info);
	}

	//返回购买特惠礼包
	private void OnDailyGiftV2Ack(IMessage message)
	{
		NetCmd.DailyGifts ret = message as NetCmd.DailyGifts;
		// Only a successful reply updates the gift model, after the tip is shown.
		if (ret.Ret == 0)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DailyGift_Error_0"));
			Singleton<FestivalDailyGiftModel>.Instance.OnDailyGiftReward(ret);
		}
		else if (ret.Ret == 5) // 活动进行中，不能领取该礼包，活动结束， 才可以
		{
			// This code opens a confirm dialog with only an OK button instead of a line tip.
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("DailyGift_Error_5"), null, null, UIParamTipCheck.CtType.OnlyOk);
		}
		else
		{
			// Other codes show "DailyGift_Error_" plus the code, so code 3 shows
			// "DailyGift_Error_3".
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"DailyGift_Error_{ret.Ret}"));
		}
	}
	#endregion
}
