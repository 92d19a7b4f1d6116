/*
 * Drives the wish feature: it loads the current season's CaimaoContrlMeta, maps each exchange type
 * to its stage reward and slot, sends exchange requests, handles their replies, and feeds
 * red-point type 50. InitDB builds dbMeta and exchangeTypeDic lazily on first use and again after
 * a day change, so the accessors call it first. Counts, claim flags and free-time stamps come from
 * HeroModel properties rather than being stored here.
 */
using System.Collections.Generic;
using System.Numerics;
using FairyGUI;
using Google.Protobuf;
    
public class WishModule : Singleton<WishModule>
{
    public enum BoxState
    {
        UnFinish = 0,
        Finish = 1,
        IsGet = 2,
    }
    
    /// <summary>
    /// Null until InitDB finds a row for the season group, and reset on each day change.
    /// exchangeTypeDic below is keyed by stage value plus key 0 for the normal exchange, and each
    /// entry carries the slot index that GetState tests.
    /// </summary>
    CaimaoContrlMeta dbMeta;//点金配表

    //key是池子的面子，六种面子！
    private Dictionary<int, ChangeTypeData> exchangeTypeDic;

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ZHAOCAIMAO_EXCHANGE_ACK, OnLuckyCatAck);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        newState = true;
        Singleton<RedManager>.Instance.AddRedPointFun(50, HasNew, EnumFunctionId.Wish);
    }

    /// <summary>
    /// Drops the cached meta so that InitDB re-reads the season's group, then rebuilds the table
    /// immediately.
    /// </summary>
    private void OnDayChange(object obj)
    {
        dbMeta = null;
        InitDB();
    }

    private void OnDayReset()
    {
        newState = true;
        Singleton<RedManager>.Instance.UpdateRedType(50);
    }

    /// <summary>
    /// Scans every row and keeps the last one whose GroupId equals the season group. Returns null
    /// if none match, which is what IsOpen tests.
    /// </summary>
    private CaimaoContrlMeta GetCurCaimaoContrlMeta()
    {
        CaimaoContrlMeta meta = null;
        int groupId = Singleton<SeasonModel>.Instance.GetZCMGroupId();
        
        var metalist = (Singleton<DaoManager>.Instance.GetDao(DBName.CaimaoContrlDB) as CaimaoContrlDao).QueryAll();
        for (int i = 0; i < metalist.Count; i++)
        {
            CaimaoContrlMeta dbmeta = metalist[i] as CaimaoContrlMeta;
            if (dbmeta.GroupId == groupId)
                meta = dbmeta;
        }
        return meta;
    }

    void InitDB()
    {
        if (dbMeta != null)
        {
            return;
        }
        //点金是否开启
        if (!IsOpen())
        {
            return;
        }
        
        dbMeta = GetCurCaimaoContrlMeta();
        // For stage rewards [5, 10, 20], the table becomes keys 0, 5, 10 and 20 with pos 0, 1, 2
        // and 3. A repeated stage value makes Dictionary.Add throw ArgumentException.
        exchangeTypeDic = new Dictionary<int, ChangeTypeData>();
        var normalData = new ChangeTypeData();
        normalData.id = 0;//0是普通拉霸id
        normalData.pos = 0;
        normalData.stageItem = null;
        exchangeTypeDic.Add(0, normalData);//添加普通的兑换
        List<StageItem> list = dbMeta.GetStageRewardList();
        for(int i = 0;i< list.Count;i++)
        {
            ChangeTypeData stageData = new ChangeTypeData();
            stageData.id = list[i].stage;
            stageData.pos = i+1;
            stageData.stageItem = list[i];
            exchangeTypeDic.Add(list[i].stage, stageData);
        }
    }

    public ItemInfo GetCostItemInfo()
    {
        CaimaoContrlMeta meta = GetLuckyCatDB();
        if(meta == null) { return null; }
        List<ExchangeConsData> costData = meta.GetListExchangeConsData();
        // Costs are priced for the next exchange. With 4 done, cnt is 5 and the first band with
        // minTimes ≤ 5 ≤ maxTimes wins; if no band matches, the method returns null.
        int cnt = GetCurCount() + 1;
        ItemInfo info = null;
        for(int i = 0; i < costData.Count; i++)
        {
            var data = costData[i];
            if (cnt >= data.minTimes && cnt <= data.maxTimes)
            {
                info = data.itemInfo;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// When the feature is closed, InitDB leaves dbMeta null, so this method and
    /// GetLuckyCatDBStageRewardList throw unless IsOpen was checked first.
    /// </summary>
    public string GetCurGlobalText() 
    {
        InitDB();
        return dbMeta.GlobalText;
    }
    
    public CaimaoContrlMeta GetLuckyCatDB()
    { 
        InitDB();
        return dbMeta;
    }

    public List<StageItem> GetLuckyCatDBStageRewardList()
    { 
        InitDB();
        return dbMeta.GetStageRewardList();
    }

    //普通拉霸type = 0；其他实际id对应着数据表的《StageReward》字段
    public ChangeTypeData GetExchangeValue(int iStage)
    {
        InitDB();
        // An unknown stage throws KeyNotFoundException.
        return exchangeTypeDic[iStage];
    }

    public int ExchangeNormalTypeID()
    {
        InitDB();
        return exchangeTypeDic[0].id;
    }

    private void Clear()
    {
        newState = true;
    }

    /// <summary>
    /// Returns IsGet if the claim flag for this entry's pos is set, otherwise Finish once today's
    /// count reaches the stage, else UnFinish. For example, stage 10 with count 12 and the flag
    /// clear gives Finish (1). The normal entry has a null stageItem, so only stage entries may be
    /// passed in.
    /// </summary>
    public int GetState(ChangeTypeData changeTypeData)
    {
        int curCount = GetCurCount();
        int state = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ZhaoCaiMaoDailyGetAwardFlag);
        bool isGet = Singleton<ToolManager>.Instance.GetBitNumberJudgment(state, changeTypeData.pos);
        int stage = changeTypeData.stageItem.stage;
        int retState = 0;
        if (isGet)
            retState = (int)BoxState.IsGet;
        else if (curCount >= stage)
            retState = (int)BoxState.Finish;
        return retState;
    }
   
    private bool newState = true;

    /// <summary>
    /// The red point shows when the free time has arrived, when any stage box is finished but
    /// unclaimed, or, while newState is still set, when today's count is below DailyLimit.
    /// </summary>
    private bool HasNew()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Wish, false))
            return false;
        if (!IsOpen()) return false;
        InitDB();
        if (GetFreeTime() <= 0) 
            return true;
        List<StageItem> list = dbMeta.GetStageRewardList();
        for (int i = 0; i < list.Count; i++)
        {
            ChangeTypeData curData = exchangeTypeDic[list[i].stage];
            var state = GetState(curData);
            if (state == (int)BoxState.Finish)
                return true;
        }
        return newState && GetCurCount() < dbMeta.DailyLimit;
    }

    public void CheckNew()
    {
        Singleton<RedManager>.Instance.UpdateRedType(50);
    }

    public void ClearNewState()
    {
        newState = false;
    }

    public void SendLuckyCatReq(int eType)
    {
        NetCmd.ZhaoCaiMaoExchange zc = new NetCmd.ZhaoCaiMaoExchange();
        zc.ExchangeType = eType;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ZHAOCAIMAO_EXCHANGE_REQ, zc);
    }

    public void OnLuckyCatAck(IMessage msg)
    {
        NetCmd.ZhaoCaiMaoExchange data = msg as NetCmd.ZhaoCaiMaoExchange;
        // Any nonzero result shows a localized tip keyed by the code; only positive codes stop
        // here, after broadcasting an error refresh.
        if (data.Result != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WishErr_" + data.Result));
        }
        if (data.Result > 0)
        {
            //刷新界面
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.LuckyCatUpdate_Error);
            return;
        }
        // A positive ExchangeType is a stage key in exchangeTypeDic, and that stage's reward item
        // is shown.
        if (data.ExchangeType > 0)
        {
            InitDB();
            ChangeTypeData changeTypeData = exchangeTypeDic[data.ExchangeType];
            Singleton<ToolManager>.Instance.ShowItemReward(new List<ItemInfo>() { changeTypeData.stageItem.itemInfo});
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.LuckyCatUpdate, data.MultId);
        CheckNew();
    }

    public bool IsOpen()
    {
        if(GetCurCaimaoContrlMeta() == null)
        { 
            return false;
        }

        return true;
    }

    public int GetCurCount()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ZhaoCaiMaoDailyExchangeCount);
    }

    public int GetFreeTime()
    {
        // Seconds from server time now to the stored free-time timestamp; zero or less means that
        // time has been reached.
        int nextSec = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ZhaoCaiMaoFreeTime);
        int curSec = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        return nextSec - curSec;
    }

    public override void Dispose()
    {
    }
}
