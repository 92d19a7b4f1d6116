/*
 * Runs the TaoTaoLe feature on the client. It caches server pool info, sends draw requests, shows
 * draw results and supplies a red point. Init registers a listener on Attr_TaoTaoLeFree that
 * re-evaluates the red point, registers HasRed with RedManager, and routes the info and result
 * messages. The types currently open come from TaoTaoModel.QueryAllByTime. Free-draw state is read
 * from the hero's Attr_TaoTaoLeFree string.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Collections;
using NetCmd;
using static PropertyData;

public class TaoTaoModule : Singleton<TaoTaoModule>
{
    public override void Init()
    {
        dataList = new RepeatedField<NewTaoTaoLeInfo>();
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_TaoTaoLeFree, OnTaoTaoLeFreeChanged);
        Singleton<RedManager>.Instance.AddRedPointFun((int)EnumFunctionId.FuncSwitchNewTTL, HasRed, EnumFunctionId.FuncSwitchNewTTL);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEW_TTL_INFO, OnGetTaotaoLeData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEW_TTL_RET, OnLotteryResults);
    }
    public override void Dispose()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_TaoTaoLeFree, OnTaoTaoLeFreeChanged);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_NEW_TTL_RET);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_NEW_TTL_INFO);
    }
    //查询免费的TaoTaleType时会变换
    private void OnTaoTaoLeFreeChanged(Property property)
    {
        // Any change to the free-draw property triggers a fresh red-point evaluation.
        UpdateRedPoint();
    }
    public void UpdateRedPoint()
    {
        Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FuncSwitchNewTTL);
    }
    //红点
    private bool HasRed()
    {
        // Stops at the first open type that still has a free draw. With no open types it returns
        // false.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FuncSwitchNewTTL, false))
        {
            return false;
        }
        bool hasRed = false;
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.TaoTaoDB);
        var allList = GetTaotaoleLocalData();
        for (int i = 0; i < allList.Count; i++)
        {
            var AwardType = allList[i].AwardType;
            //某种抽奖次数还有至少一次
            hasRed = JudgeIsHaveFreeCountByType(AwardType);
            if (hasRed)
            {
                break;
            }
        }
        return hasRed;
    }
    //判断免费
    public bool JudgeIsHaveFreeCountByType(int taotaoleType)
    {
        // The property is a ';'-separated list of "type:value" entries, and a type listed there
        // counts as having no free draw. An empty string returns true before the open check runs.
        // With "1:0;3:2", type 3 gives false and an open type 2 gives true. Entries without
        // exactly two parts, or with a non-integer type, are skipped.
        string free = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TaoTaoLeFree);
        if (string.IsNullOrEmpty(free))
        {
            return true;
        }
        if (!JudgeIsOpen(taotaoleType))
        {
            return false;
        }
        //遍历
        string[] entries = ("" + free.ToString()).Split(';');
        for (int i = 0; i < entries.Length; i++)
        {
            string str = entries[i];
            if (!string.IsNullOrWhiteSpace(str))
            {
                string[] arr = str.Split(':');
                int type;
                if (arr.Length == 2 && int.TryParse(arr[0], out type) && type == taotaoleType)
                {
                    return false;
                }
            }
        }
        return true;
    }
    public bool JudgeIsOpen(int taoTaoIndex)
    {
        // Scans the open config rows, which are queried again on each call.
        bool isOpen = false;
        var allList = GetTaotaoleLocalData();
        foreach (var item in allList)
        {
            if (taoTaoIndex == item.AwardType)
            {
                isOpen = true;
                break;
            }
        }
        return isOpen;
    }

    /// <summary>
    /// Replaced as a whole by each S_NEW_TTL_INFO push, so a reference taken earlier keeps the old
    /// list.
    /// </summary>
    public RepeatedField<NewTaoTaoLeInfo> dataList = new RepeatedField<NewTaoTaoLeInfo>();
    //本地数据
    public RepeatedField<NewTaoTaoLeInfo> GetTaotaoleDataList()
    {
        return dataList;
    }
    //本地配置查询当前开启哪几个种类还未结束
    public List<TaoTaoMeta> GetTaotaoleLocalData()
    {
        return Singleton<TaoTaoModel>.Instance.QueryAllByTime();
    }
    //获取当前的种类
    public List<int> GetTaotaoleType()
    {
        List<int> typeList = new List<int>();
        var allList = GetTaotaoleLocalData();
        foreach (var item in allList)
        {
            int index = item.AwardType;
            typeList.Add(index);
        }
        return typeList;
    }
    public void SendGetTaotaoLeData()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEW_TTL_INFO);
    }
    private void OnGetTaotaoLeData(IMessage message)
    {
        dataList = null;
        dataList = new RepeatedField<NewTaoTaoLeInfo>();
        NewTaoTaoLeInfoList msg = message as NewTaoTaoLeInfoList;
        // The cached list becomes the server's Taolist, and REFRESH_TAOTAOLEDATA is then broadcast
        // to the UI.
        dataList = msg.Taolist;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_TAOTAOLEDATA);
    }
    public void SendOpenBlindBox(int poolid, int times, int buy = 0, RepeatedField<latticeAppr> latticelist = null)
    {
        NewTaoTaoLeReq msg = new NewTaoTaoLeReq();
        msg.Poolid = poolid;
        msg.Times = times;
        msg.Buy = buy;
        // A null latticelist sends no lattice entries; otherwise each one is copied into the
        // request.
        if (latticelist != null)
        {
            for (int i = 0; i < latticelist.Count; i++)
            {
                msg.Latticelist.Add(latticelist[i]);
            }
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEW_TTL_REQ, msg);
    }
    /// <summary>
    /// 抽奖结果
    /// </summary>
    private void OnLotteryResults(IMessage message)
    {
        // Ret 1, 2 and 10 each show a tip by language key. Any other value is treated as success
        // and its items are shown.
        NewTaoTaoLeRet msg = message as NewTaoTaoLeRet;
        int ret = msg.Ret;
        //obj不足
        if (ret == 1)
        {
            string str = LanguageManager.Get("Taotaole_17");
            Singleton<ToolManager>.Instance.ShowLineTip(str);
        }
        //次数不足
        else if (ret == 2)
        {
            string str = LanguageManager.Get("Taotaole_18");
            Singleton<ToolManager>.Instance.ShowLineTip(str);
        }
        else if (ret == 10)
        {
            string str = LanguageManager.Get("BountyError_2");
            Singleton<ToolManager>.Instance.ShowLineTip(str);
        }
        else
        {
            List<ItemInfo> awardList = new List<ItemInfo>();
            for (int i = 0; i < msg.Itemlist.Count; i++)
            {
                // Idx and Count are cast to int for ItemInfo; one ItemInfo is built for each entry
                // in Itemlist.
                ItemInfo info = new ItemInfo((int)msg.Itemlist[i].Idx, (int)msg.Itemlist[i].Count);
                awardList.Add(info);
            }

            Singleton<ToolManager>.Instance.ShowItemReward(awardList);
        }
    }
}
