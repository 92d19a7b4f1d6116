/*
 * Tracks per-function unlock-reward counts in _rewardlist. The server's full list and each
 * successful claim update the dictionary and broadcast Fun_Open_Prize, and the query methods read
 * it together with the FunctionUnlock table. A count of 1 or more makes IsGetPrize true.
 */
using NetCmd;
using System.Collections.Generic;
using Google.Protobuf;

public class FunOpenModule : Singleton<FunOpenModule>
{
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_UNLOCK_REWARD_INFO, OnUnlockRewardInfo);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_UNLOCK_REWARD_RESULT, OnUnlockRewardResult);
    }

    public void Reset()
    {
    }

    public override void Dispose()
    {
       
    }

    public void ReqUnlockReward(EnumFunctionId unlockid)
    {
        UnlockRewardReq ureq = new UnlockRewardReq();
        ureq.Unlockid = (int) unlockid;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_UNLOCK_REWARD, ureq);
    }

    // 解锁奖励信息
    private void OnUnlockRewardInfo(IMessage obj)
    {
        ALLUnlockRewardInfo msg = obj as ALLUnlockRewardInfo;
        if (msg == null)
        {
            return;
        }

        // Ids in the message overwrite or add their counts, and ids absent from the message keep
        // their old values.
        foreach (AUnlockRewardInfo info in msg.Unlocklist)
        {
            if (_rewardlist.ContainsKey((EnumFunctionId) info.Unlockid))
            {
                _rewardlist[(EnumFunctionId) info.Unlockid] = info.Num;
            }
            else
                _rewardlist.Add((EnumFunctionId) info.Unlockid, info.Num);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Fun_Open_Prize);
    }

    // 可领取奖励返回
    private void OnUnlockRewardResult(IMessage obj)
    {
        UnlockRewardReq ureq = obj as UnlockRewardReq;
        if (ureq == null)
        {
            return;
        }
        // Ret 0 sets the entry to 1, which is enough for IsGetPrize. Any other Ret shows a tip
        // such as "Fun_Open_Errcode_2" for Ret 2 and leaves _rewardlist unchanged.
        if (ureq.Ret == 0)  // 成功
        {
            if (_rewardlist.ContainsKey((EnumFunctionId)ureq.Unlockid))
            {
                _rewardlist[(EnumFunctionId) ureq.Unlockid] = 1;
            }
            else
            {
                _rewardlist.Add((EnumFunctionId) ureq.Unlockid,1);
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Fun_Open_Prize);
        }
        else         // 失败
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Fun_Open_Errcode_"+ureq.Ret));
            return;
        }
    }

    /*配置判断*/
    public bool IsUnlockByCfg(FunctionUnlockMeta meta)
    {
        if(meta == null)
        {
            return false;
        }
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(meta.FunctionId, false))
        {
            return false;
        }
        return true;
    }

    public bool IsGetPrize(EnumFunctionId unlockid)
    {
        int count;
        // A missing id and a count below 1 both give false, so a count of 0 gives false and a
        // count of 1 gives true.
        return _rewardlist.TryGetValue(unlockid,out count) && !(count < 1);
    }

    /// <summary>
    /// 是否领取了全部奖励
    /// </summary>
    /// <returns></returns>
    public bool IsGetAllPrize()
    {
        // Only entries from the herald list are checked, and an empty list returns true.
        List<FunctionUnlockMeta> list = Singleton<DaoManager>.Instance.GetDao<FunctionUnlockDao>(DBName.FunctionUnlockDB).GetHeraldList();
        foreach (var meta in list)
        {
            if (!IsGetPrize(meta.FunctionId))
            {
                return false;
            }
        }
        return true;
    }
    
    public string GetIconImg(string url)
    {
        return string.Format("ui://CommonMainIcon/{0}", url);
    }

    /// <summary>
    /// Keyed by function id and filled only from server messages; Reset and Dispose leave it
    /// untouched.
    /// </summary>
    private Dictionary<EnumFunctionId, int> _rewardlist = new Dictionary<EnumFunctionId, int>();     // 可领取奖励
}
