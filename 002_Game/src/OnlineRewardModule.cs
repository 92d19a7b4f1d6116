/*
 * Handles online-time rewards. Reward config rows are loaded once from OnlineTimeDB and cached.
 * Claim requests go to the game server, and the reply triggers a UI refresh broadcast. A reward's
 * state is computed from server time, the login timestamp and the accumulated online time, and
 * then checked against a claimed-entry string read from the hero's properties.
 * GetOnlineRewardState reads the cached fields, so LoginTime and CumulativeTime must be read first
 * to load fresh values.
 */
using Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;

public class OnlineRewardModule : Singleton<OnlineRewardModule>
{

    private List<OnlineTimeMeta> _onlineRewardMetas = new List<OnlineTimeMeta>();
    private int _cumulativeTime;
    public int CumulativeTime
	{
		get
		{
            // Each read overwrites the cached field that GetOnlineRewardState later uses.
            _cumulativeTime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PrizeOnlineTime);
            return _cumulativeTime;
        }
	}
    private int _loginTime;
    public int LoginTime
	{
		get
		{
            _loginTime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_LoginTimestamp);
            return _loginTime;
        }
	}
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ONLINE_TIME_RESULT, OnReceivedRewardResult);
        // Starts with an empty cache and zeroed times, so the config is loaded on the first
        // GetAllMetas call.
        Clear();
    }
    public void Reset()
    {
    }
    public override void Dispose()
    {
    }
    /// <summary> 清理所有领取的记录 </summary>
    public void Clear()
    {
        _onlineRewardMetas.Clear();
        _cumulativeTime = 0;
        _loginTime = 0;
    }
    /// <summary> 获取在线奖励配置 </summary>
    public List<OnlineTimeMeta> GetAllMetas()
    {
        // Loads lazily; after Clear empties the list, the next call queries the table again.
        if (_onlineRewardMetas.Count <= 0)
        {
            List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.OnlineTimeDB);
            foreach (var meta in metas)
            {
                // An entry that is not an OnlineTimeMeta becomes null and is still added.
                OnlineTimeMeta onlineRewardMeta = meta as OnlineTimeMeta;
                _onlineRewardMetas.Add(onlineRewardMeta);
            }
        }
        return _onlineRewardMetas;
    }
    /// <summary> 领取奖励 </summary>
    public void SendReceiveReward(int rewardId)
    {
        NetCmd.OnlinePrizeReq cs = new NetCmd.OnlinePrizeReq();
        cs.Prizeid = rewardId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ONLINE_TIME_PRIZE, cs);
    }
    /// <summary> 返回领取结果 </summary>
    private void OnReceivedRewardResult(IMessage obj)
    {
        // Only replies of type OnlinePrizeReq trigger the refresh; any other message is dropped
        // silently.
        var prizeReq = obj as NetCmd.OnlinePrizeReq;
        if (prizeReq == null) return;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_ONLINEREWARD, null);
        Logger.LogDebug("####服务器返回--》在线奖励--》在线奖励领取结果");
    }
    /// <summary> 获取在线奖励状态 </summary>
    public int GetOnlineRewardState(int id)
    {

        OnlineTimeMeta Ometa = Singleton<DaoManager>.Instance.Query(DBName.OnlineTimeDB, id, true) as OnlineTimeMeta;
        // Online seconds are the time since login plus earlier accumulated time, e.g. server 1000,
        // login 900, cumulative 50 gives 150.
        var oTime = Singleton<TimeManager>.Instance.ServerTimeSecInt - _loginTime + _cumulativeTime;
        // With a required Time of 120 and 150 online seconds, 120 - 150 <= 0, so the time is
        // reached.
        if (Ometa.Time - oTime <= 0)
        {
            string idstr = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_OnlinePrizeCount);
            if (idstr != "0" && idstr != "")
            {
                // Expected format is "id:type" pairs joined by ';'; "0" and "" mean no entries.
                var idArray = idstr.Split(';');
                foreach (var entry in idArray)
                {
                    var pair = entry.Split(':');
                    int gid = System.Convert.ToInt32(pair[0]);
                    int gtype = System.Convert.ToInt32(pair[1]);
                    if (gid == id && gtype == 1)
                    {
                        // Returns 2 only for an entry whose id matches and whose type is 1;
                        // otherwise a reached reward returns 1 and an unreached one returns 0.
                        return 2;
                    }
                }
            }
            return 1;
        }
        else
        {
            return 0;
        }

    }

}
