/*
 * Tracks the Lucky Bingo activity: which config rows are open now, the player's round limits, the
 * server-sent bingo lists, the drawn numbers and the red-dot rule. Init registers bag and property
 * listeners plus the red-point predicate, and the bag handlers re-evaluate the red dot only when
 * the configured cost item is involved. GetAllOpenMetas is the shared source of open config,
 * filtered by server open day, a server-time check and the activity's time window, then sorted by
 * _Order. IsOpen, GetCfgMeta and the time helpers each query it again. OnBingoInfo and
 * OnBingoRandNums replace cached data from server messages and broadcast UI events.
 */
using System;
using System.Collections.Generic;
using NetCmd;

public class LuckyBingoModel : Singleton<LuckyBingoModel>
{
    /// <summary>
    /// -1 until OnBingoInfo stores the server's OpenDay.
    /// </summary>
    private int _openDay = -1;
    /// <summary>
    /// This list and _bingoList are replaced, not cleared, by OnBingoInfo, so a reference taken
    /// earlier from IdList or BingoList keeps the old contents.
    /// </summary>
    private List<BingGo> _idList=new List<BingGo>();
    private List<BingGo> _bingoList = new List<BingGo>();
    public int OpenDay
    {
        get
        {
            return _openDay;
        }
    }
    public List<BingGo> IdList
    {
        get
        {
            return _idList;
        }
    }
    public List<BingGo> BingoList
    {
        get
        {
            return _bingoList;
        }
    }
    /// <summary>
    /// Cache of drawn numbers keyed by index; built lazily by GetDicRandNums and rebuilt by
    /// OnBingoRandNums.
    /// </summary>
    private Dictionary<int, int> _dicBingoNum;

    /// <summary>
    /// Subscribes to the two bag events and the Attr_BingGoRandNums property, then registers
    /// IsShowRedPoint as the LuckyBingo red-point predicate.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagItemAdd, OnBagItemAdd);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, OnBagItemCount);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_BingGoRandNums, OnBingoRandNums);
        InitRedPoint();
    }

    private void InitRedPoint()
    {
        Singleton<RedManager>.Instance.AddRedPointFun((int)RedPointType.LuckyBingo, IsShowRedPoint, EnumFunctionId.LuckyBingo);
    }

    /// <summary>
    /// The red dot shows only when the activity is open, the current round has not passed the
    /// rounds unlocked so far, and the bag holds the cost item in the required amount.
    /// </summary>
    public bool IsShowRedPoint()
    {
        bool isShow = false;
        if (IsOpen() == false)
        {
            return isShow;
        }
        var maxRound = GetCurMaxRound();
        var curRound = GetCurRound();
        if (curRound > maxRound)
        {
            return isShow;
        }
        var cfg = GetCfgMeta();
        // Cost is "itemId:count"; for example, "1001:5" checks that item 1001 is held at least in
        // the amount 5 by CheckItemCount's rule.
        string[] arr = cfg.Cost.Split(":");
        int itemId = int.Parse(arr[0]);
        int count = int.Parse(arr[1]);
        if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, count))
        {
            isShow = true;
        }
        return isShow;
    }

    /// <summary>
    /// obj is expected to be a boxed int item id; only an id equal to the cost item refreshes the
    /// red dot.
    /// </summary>
    private void OnBagItemAdd(object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (IsOpen() == false)
        {
            return;
        }
        var itemId = (int)obj;
        var cfg = GetCfgMeta();
        string[] arr = cfg.Cost.Split(":");
        int id = int.Parse(arr[0]);
        int count = int.Parse(arr[1]);
        if(itemId!= id)
        {
            return;
        }
        Singleton<RedManager>.Instance.UpdateRedType((int)RedPointType.LuckyBingo);
    }

    private void OnBagItemCount(object data)
    {
        if (IsOpen() == false)
        {
            return;
        }
        var isUpdate = false;
        // The payload must be a HashSet<int>, and anything else is ignored; the red dot refreshes
        // only when one of its entries equals the cost item id.
        var changedSlots = data as HashSet<int>;
        if (changedSlots != null)
        {
            var cfg = GetCfgMeta();
            string[] arr = cfg.Cost.Split(":");
            int id = int.Parse(arr[0]);
            int count = int.Parse(arr[1]);
            foreach (int slotIndex in changedSlots)
            {
               if(slotIndex == id)
                {
                    isUpdate = true;
                    break;
                }
            }
            if (isUpdate)
            {
                Singleton<RedManager>.Instance.UpdateRedType((int)RedPointType.LuckyBingo);
            }
        }
    }

    public void Clear()
    {

    }
    /// <summary>
    /// Open means at least one config row passes GetAllOpenMetas.
    /// </summary>
    public bool IsOpen()
    {
        var ls = GetAllOpenMetas();
        return ls.Count > 0;
    }

    public List<IMeta> GetAllOpenMetas()
    {
        var dao = Singleton<DaoManager>.Instance.GetDao<BingoDao>(DBName.BingoDB);

        var ls = dao.QueryAll();
        var ret = new List<IMeta>();
        for (int i = 0; i < ls.Count; ++i)
        {
            var meta = ls[i] as BingoMeta;

            var sOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
            int startTime = 0;
            int endTime = 0;
            int startDate = meta.OpendayStart;
            int endDate = meta.OpendayEnd;
            var date = meta.OpenTimevalue;
            // A row counts only when all three hold: OpenTimevalue has been reached, the server
            // open day is within OpendayStart..OpendayEnd inclusive, and the converted time window
            // is open now.
            bool isReached = Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(date);
            if (isReached)
            {
                if (sOpenDay >= startDate && sOpenDay <= endDate)
                {
                    Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref startTime, ref endTime);
                    if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime))
                    {
                        ret.Add(meta);
                    }
                }
            }

        }
        // Ascending _Order, so GetCfgMeta's first element is the open row with the lowest order.
        ret.Sort(delegate (IMeta a, IMeta b) {
            var meetsA = a as BingoMeta;
            var meetsB = b as BingoMeta;
            return meetsA._Order.CompareTo(meetsB._Order);
        });
        return ret;
    }
    public BingoMeta GetMeta(int id)
    {
        var cfg = Singleton<DaoManager>.Instance.Query(DBName.BingoDB, id) as BingoMeta;
        return cfg;
    }
    /// <summary>
    /// Returns the open row with this _Order, or null if none matches.
    /// </summary>
    public BingoMeta GetMetaForOrder(int order)
    {
        BingoMeta meta = null;
        var metaList = GetAllOpenMetas();
        for (int i = 0; i < metaList.Count; ++i)
        {
            var m = metaList[i] as BingoMeta;
            if(m._Order == order)
            {
                meta = m;
                break;
            }
        }
        return meta;
    }
    /// <summary>
    /// Earliest start across open rows, with 0 doubling as not set; for example, starts 500 and 300
    /// give 300. Returns 0 when closed.
    /// </summary>
    public int GetStarTime()
    {
        int startTime = 0;
        if (!IsOpen())
        {
            return startTime;
        }
        var metaList = GetAllOpenMetas();
        for (int i = 0; i < metaList.Count; ++i)
        {
            var meta = metaList[i] as BingoMeta;
            int tempStartTime = 0;
            int tempEndTime = 0;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref tempStartTime, ref tempEndTime);
            if (startTime == 0)
            {
                startTime = tempStartTime;
            }
            else if (tempStartTime < startTime)
            {
                startTime = tempStartTime;
            }

        }
        return startTime;
    }
    /// <summary>
    /// Latest end across open rows, starting from 0; for example, ends 800 and 900 give 900.
    /// </summary>
    public int GetEndTime()
    {
        int endTime = 0;
        if (!IsOpen())
        {
            return endTime;
        }
        var metaList = GetAllOpenMetas();
        for (int i = 0; i < metaList.Count; ++i)
        {
            var meta = metaList[i] as BingoMeta;
            int tempStartTime = 0;
            int tempEndTime = 0;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref tempStartTime, ref tempEndTime);

            if (tempEndTime > endTime)
            {
                endTime = tempEndTime;
            }

        }
        return endTime;
    }

    /// <summary>
    /// Null when nothing is open, so callers that read Cost from it rely on IsOpen having passed
    /// first.
    /// </summary>
    public BingoMeta GetCfgMeta()
    {
        var ls = GetAllOpenMetas();
        if(ls.Count>0)
        {
            return ls[0] as BingoMeta;
        }
        return null;
    }
    public int GetMaxRound()
    {
        int maxNum = 0;
        var meta = GetCfgMeta();
        if (meta!=null)
        {
            maxNum = meta.LunNum;
        }
        return maxNum;
    }
    /// <summary>
    /// Rounds unlocked so far: three per started day, counting the first day. For example, 1.5 days
    /// after start gives TotalDays 1.5, cast to 1, so (1 + 1) * 3 = 6; before the start it is 0.
    /// When closed, GetStarTime gives 0, so the start is the Unix epoch.
    /// </summary>
    public int GetCurMaxRound()
    {
        var startTime = GetStarTime();
        var nowTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        var startDateTime = DateTimeOffset.FromUnixTimeSeconds(startTime);
        var endDateTime = DateTimeOffset.FromUnixTimeSeconds(nowTime);
        if (endDateTime < startDateTime)
        {
            return 0;
        }
        return ((int)((endDateTime - startDateTime).TotalDays) + 1) * 3;
    }
    public int GetCurRound()
    {
        // The current round is read from the hero's Attr_BinGoPeriod property.
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_BinGoPeriod);
    }
    /// <summary>
    /// Linear search by Id; null when absent. GetBinggolistData does the same over _bingoList.
    /// </summary>
    public BingGo GetIdListData(int id)
    {
        BingGo data = null;
        if (_idList.Count > 0)
        {
            for (int i = 0; i < _idList.Count; ++i)
            {
                if (_idList[i].Id == id)
                {
                    data = _idList[i];
                    break;
                }
            }
        }
        return data;
    }
    public BingGo GetBinggolistData(int id)
    {
        BingGo data = null;
        if(_bingoList.Count > 0)
        {
            for (int i = 0; i < _bingoList.Count; ++i)
            {
                if (_bingoList[i].Id == id)
                {
                    data = _bingoList[i];
                    break;
                }
            }
        }
        return data;
    }
    /// <summary>
    /// Parses "index:value" pairs joined by "|"; for example, "1:7|2:15" gives {1:7, 2:15}. Only
    /// the first call parses, and later calls return the cache until OnBingoRandNums rebuilds it. A
    /// repeated index makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, int> GetDicRandNums()
    {
        if (_dicBingoNum == null)
        {
            _dicBingoNum = new Dictionary<int, int>();
            var str = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_BingGoRandNums);
            if (str != string.Empty)//当前轮数有开奖才有RandNums数据
            {
                var strings = str.Split("|");

                for (int i = 0; i < strings.Length; i++)
                {
                    var index = int.Parse(strings[i].Split(":")[0]);
                    var value = int.Parse(strings[i].Split(":")[1]);
                    _dicBingoNum.Add(index, value);
                }
            }
        }

        return _dicBingoNum;
    }

    /// <summary>
    /// Rebuilds the cache eagerly with the same parsing on each property change, then broadcasts so
    /// the UI reads fresh values.
    /// </summary>
    private void OnBingoRandNums(PropertyData.Property property)
    {
        _dicBingoNum = new Dictionary<int, int>();
        var str = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_BingGoRandNums);
        if (str != string.Empty)
        {
            var strings = str.Split("|");

            for (int i = 0; i < strings.Length; i++)
            {
                var index = int.Parse(strings[i].Split(":")[0]);
                var value = int.Parse(strings[i].Split(":")[1]);
                _dicBingoNum.Add(index, value);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBingoRandNum, null);
    }

    public void OnBingoInfo(BingGoData proto)
    {
        _idList = new List<BingGo>();
        _bingoList = new List<BingGo>();
        _openDay = proto.OpenDay;
        for (int i = 0; i < proto.Idlist.Count; ++i)
        {
            _idList.Add(proto.Idlist[i]);
        }
        for (int i = 0; i < proto.Binggolist.Count; ++i)
        {
            _bingoList.Add(proto.Binggolist[i]);
        }
        // The UI is notified before the red dot is recomputed against the new data.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBingoInfo, null);
        Singleton<RedManager>.Instance.UpdateRedType((int)RedPointType.LuckyBingo);
    }

    /// <summary>
    /// Passes the proto straight to the UI; no state is kept.
    /// </summary>
    public void OnBingoAward(BingGoData proto)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBingoAward, proto);
    }

    /// <summary>
    /// Builds the job's BingoSale shop list ordered by a computed NewOrder. Available items keep
    /// OrderID, items locked by function, open day or level get OrderID * 100000, and total-limit
    /// items bought up to the limit get OrderID * 1000000. For example, OrderID 3 gives 3, 300000
    /// or 3000000.
    /// </summary>
    public List<MarketShopKindMeta> GetMarketShopMetas()
    {
        List<MarketShopKindMeta> resultList = new List<MarketShopKindMeta>();
        var allMarketShopKindMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.MarketShopKindDB);
        EnumJob myJob = Singleton<HeroModel>.Instance.GetJob();
        int heroLev = Singleton<HeroModel>.Instance.GetLevel();
         
        for (int i = 0; i < allMarketShopKindMetas.Count; i++)
        {
            MarketShopKindMeta marketShopKindMeta = allMarketShopKindMetas[i] as MarketShopKindMeta;
            if (!marketShopKindMeta.IsMatchJob(myJob)|| marketShopKindMeta.Kind!=(int)EnumKindType.BingoSale)
            {
                continue;
            }
            MarketShopMeta relShopMeta =
                Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB, marketShopKindMeta.ShopID) as MarketShopMeta;
            var isFunOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(marketShopKindMeta.UnlockFunctionId, false);
            var isOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount() >= marketShopKindMeta.OpenDay ;
            if (isFunOpen && isOpenDay && heroLev >= marketShopKindMeta.OpenLevel)
            {
                if (relShopMeta.LimitType == EnumLimitBuyType.TotalLimit)
                {
                    var num = Singleton<MarketModule>.Instance.GetHasBuyNum(relShopMeta.ShopID);
                    // Only a bought count exactly equal to LimitNumber moves the item to the
                    // sold-out order.
                    if (num == relShopMeta.LimitNumber)
                    {
                        // NewOrder is written onto the meta objects returned by the query, and the
                        // final sort reads it there.
                        marketShopKindMeta.NewOrder = marketShopKindMeta.OrderID * 1000000;
                    }
                    else
                    {
                        marketShopKindMeta.NewOrder = marketShopKindMeta.OrderID;
                    }
                }
                else
                {
                    marketShopKindMeta.NewOrder = marketShopKindMeta.OrderID;
                }
            }
            else
            {
                marketShopKindMeta.NewOrder = marketShopKindMeta.OrderID*100000;
            }
            resultList.Add(marketShopKindMeta);
        }
        
        resultList.Sort(delegate(MarketShopKindMeta a, MarketShopKindMeta b)
        {
            return a.NewOrder.CompareTo(b.NewOrder);
        });
        
        return resultList;
    }
}
