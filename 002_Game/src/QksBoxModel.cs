/*
 * Singleton model for the box activity. It caches the server's current round and per-id records
 * from OnQikasInfo. It reads QksBoxDao rows and keeps those open by server time, open-day range
 * and activity time window. From the open rows it derives start and end times, round limits and
 * remaining counts. Init registers red point 95, and bag events and server info cause it to be
 * recomputed through IsShowRedPoint. It also builds the sorted market shop kind list used by that
 * red point and by callers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 七卡斯宝盒
/// </summary>

/// <summary>
/// 精灵宝箱数据
/// </summary>
public class QksBoxModel : Singleton<QksBoxModel>
{
    /// <summary>
    /// Round number taken from the server's Period field. It is 0 before any data arrives and after
    /// Clear.
    /// </summary>
    private int qikasRounds;
    private List<NetCmd.QikasId> qikasList;
    /// <summary>
    /// Server records by Id. It is null until the first OnQikasInfo and after Clear, and
    /// GetQikasIdForId checks for that.
    /// </summary>
    private Dictionary<int, NetCmd.QikasId> qikasDic;

    public QksBoxModel()
    {

    }

    /// <summary>
    /// Leaves the bag listeners added in Init in place.
    /// </summary>
    public override void Dispose()
    {
    }

    /// <summary>
    /// Registers both bag listeners and the red point check. Until this runs, bag events do not
    /// refresh red point 95.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagItemAdd, OnBagItemAdd);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, OnBagChange);
        InitRedPoint();
    }

    private void InitRedPoint()
    {
        // IsShowRedPoint decides red point 95 under FestivalQksBox. The same 95 is passed to every
        // UpdateRedType call in this class.
        Singleton<RedManager>.Instance.AddRedPointFun(95, IsShowRedPoint, EnumFunctionId.FestivalQksBox);
    }

    /// <summary>
    /// After this, GetQikasIdForId returns null, so remaining counts treat every id as having none
    /// sent.
    /// </summary>
    public void Clear()
    {
        qikasRounds = 0;
        qikasList = null;
        qikasDic = null;
    }

    /// <summary>
    /// Each call queries the DAO and reads server time again. Most methods here call it, so their
    /// results can change between calls.
    /// </summary>
    public List<IMeta> GetAllOpenMetas()
    {
        //这个是活动开放且超出时间的才显示
        List<IMeta> allMetas = Singleton<DaoManager>.Instance.GetDao<QksBoxDao>(DBName.QksBoxDB).QueryAll();
        List<IMeta> allOpenMetas = new List<IMeta>();
        for (int i = 0; i < allMetas.Count; i++)
        {
            int serverOpenDayCount = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
            QksBoxMeta meta = allMetas[i] as QksBoxMeta;
            int startTime = 0;
            int endTime = 0;
            int startDay = meta.OpendayStart;
            int endDay = meta.OpendayEnd;
           
            var timevalue = meta.OpenTimevalue;
            // A row passes only if its OpenTimevalue has been reached, the server open day is
            // within OpendayStart..OpendayEnd inclusive, and its timetype/timevalue window is open
            // now.
            if (Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(timevalue))
            {
                if (serverOpenDayCount >= startDay && serverOpenDayCount <= endDay)
                {
                    Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref startTime, ref endTime);
                    if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime))
                    {
                        allOpenMetas.Add(meta);
                    }
                }
            }
        }
        // Ascending by Id, so metas[0] in the red point code is the open row with the lowest Id.
        allOpenMetas.Sort((a, b) =>
        {
            var aMeta = a as QksBoxMeta;
            var bMeta = b as QksBoxMeta;
            return aMeta.Id - bMeta.Id;
        });
        return allOpenMetas;
    }
    public IMeta GetMeta(int activityId, int id)
    {
        int dataId = QksBoxDao.ConvertId(activityId, id);
        return Singleton<DaoManager>.Instance.GetDao<QksBoxDao>(DBName.QksBoxDB).Query(dataId);
    }

    /// <summary>
    /// True when at least one configured row is open now.
    /// </summary>
    public bool IsOpen()
    {
        var allOpenMetas = this.GetAllOpenMetas();
        if (allOpenMetas.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false when nothing is open, nothing is left to give out, or the cached round is past
    /// the current day's round. Otherwise it shows the red point if the hero owns at least one of
    /// the first open row's Consume item. If not, and the hero owns at least one QksScore item, it
    /// returns what CheckRedPointShop returns.
    /// </summary>
    public bool IsShowRedPoint()
    {
        bool isShow = false;
        List<IMeta> metas = this.GetAllOpenMetas();
        if (metas.Count <= 0)
        {
            return isShow;
        }
        var remainCount = this.GetRemainItemCount();
        if (remainCount <= 0)  //兑完了， 不显示红点
        {
            return isShow;
        }
        var curRound = GetCurMaxRound();
        if (this.GetQikasCurRounds() > curRound)  //已经超过当前最大轮次， 也不显示红点
        {
            return isShow;
        }

        var meta = metas[0] as QksBoxMeta;
        // Consume is "itemId:count"; int.Parse throws if either part is not a number.
        var consumeArr = meta.Consume.Split(":");
        var itemId = int.Parse(consumeArr[0]);
        var count = int.Parse(consumeArr[1]);
        if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, 1, false))
        {
            isShow = true;;
        }
        if (isShow == false)
        {
            if (Singleton<ItemModel>.Instance.CheckItemCount(Constant.MoneyType.QksScore.ItemId,1, false))
            {
                isShow = CheckRedPointShop();
            }
        }

        return isShow;
    }

    /// <summary>
    /// Returns true at the first shop item that is unlocked by level, not unlimited, bought fewer
    /// times than its limit (NoLimit items have none), and affordable. Currency is "moneyId:count".
    /// </summary>
    public bool CheckRedPointShop()
    {
        bool isShow = false;
        var metas = GetMarketShopMetas();
        for (int i = 0; i < metas.Count; i++)
        {
            var kindMeta = metas[i];
            var shopMeta = Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB, kindMeta.ShopID) as MarketShopMeta;
            // Kinds whose shop row is missing, or whose OpenLevel is above the hero's level, are
            // skipped.
            if (shopMeta != null && Singleton<HeroModel>.Instance.GetLevel() >= kindMeta.OpenLevel)
            {
                int hasBuyNum = Singleton<MarketModule>.Instance.GetHasBuyNum(shopMeta.ShopID);
                int limitNum = shopMeta.LimitNumber;

                // Example: a limited item with limit 3 passes after 2 buys and fails after 3.
                // NoLimit items pass whatever the buy count; Infinite items never pass.
                if (shopMeta.LimitType != EnumLimitBuyType.Infinite && (shopMeta.LimitType == EnumLimitBuyType.NoLimit || hasBuyNum < limitNum))
                {
                    string[] currencyArr = shopMeta.Currency.Split(':');
                    int moneyId = Convert.ToInt32(currencyArr[0]);
                    int needCount = Convert.ToInt32(currencyArr[1]);
                    var ownerNum = Singleton<ItemModel>.Instance.GetItemCount(moneyId);
                    if (ownerNum >= needCount)
                    {
                        return true ;
                    }
                }
            }
        }
        return isShow;
    }

    /// <summary>
    /// obj is the added item's id. The red point is refreshed only when that item is the first open
    /// row's Consume item and some count remains.
    /// </summary>
    private void OnBagItemAdd(object obj)
    {
        if (obj == null)
        {
            return;
        }
        List<IMeta> metas = this.GetAllOpenMetas();
        if (metas.Count <= 0)
        {
            return;
        }
        var remainCount = this.GetRemainItemCount();
        if (remainCount <= 0)  //兑完了， 不显示红点
        {
            return;
        }

        var evenItemId = (int)obj;
        var meta = metas[0] as QksBoxMeta;
        var consumeArr = meta.Consume.Split(":");
        var itemId = int.Parse(consumeArr[0]);
        var count = int.Parse(consumeArr[1]);
        if (evenItemId != itemId)
        {
            return;
        }
        Singleton<RedManager>.Instance.UpdateRedType(95);
    }

    /// <summary>
    /// Refreshes the red point on any bag change, without filtering.
    /// </summary>
    private void OnBagChange(object obj)  //兑换后触发变化
    {
        Singleton<RedManager>.Instance.UpdateRedType(95);
    }

   

    /// <summary>
    /// Latest end time among open rows, or 0 when none is open.
    /// </summary>
    public int GetEndTime()
    {
        var endTime = 0;
        if (!IsOpen())
        {
            return endTime;
        }

        var metas = GetAllOpenMetas();
        for (int i = 0; i < metas.Count; i++)
        {
            var meta = metas[i] as QksBoxMeta;
            var startTime = 0;
            var tempEndTime = 0;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref startTime, ref tempEndTime);
            if (tempEndTime > endTime)
            {
                endTime = tempEndTime;
            }
        }

        return endTime;
    }

    /// <summary>
    /// Earliest start time among open rows, or 0 when none is open. The first row's start seeds the
    /// minimum.
    /// </summary>
    public int GetStarTime()
    {
        var stime = 0;
        if (!IsOpen())
        {
            return stime;
        }

        var metas = GetAllOpenMetas();
        for (int i = 0; i < metas.Count; i++)
        {
            var meta = metas[i] as QksBoxMeta;
            var starTime = 0;
            var endTime = 0;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref starTime, ref endTime);
            if (stime == 0)
            {
                stime = starTime;
                continue;
            }
            if (starTime < stime)
            {
                stime = starTime;
            }
        }

        return stime;
    }
    
    /// <summary>
    /// t_qks_data
    /// </summary>
    /// <param name="proto"></param>
    public void OnQikasInfo(NetCmd.QikasData proto)
    {
        // Replaces the whole cache, not merging with it. Dictionary.Add throws if Idlist repeats
        // an Id.
        qikasRounds = proto.Period;
        qikasList = new List<NetCmd.QikasId>();
        qikasDic = new Dictionary<int, NetCmd.QikasId>();
        if (proto.Idlist!=null)
        {
            for (int i = 0; i < proto.Idlist.Count; i++)
            {
                var itemData = proto.Idlist[i];
                qikasList.Add(itemData);
                qikasDic.Add(itemData.Id, itemData);
            }
        }
        // Sent after the cache is filled, so UI listeners and the red point check read the new
        // data.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalActivityQikasChanged);
        Singleton<RedManager>.Instance.UpdateRedType(95);
    }

    public int GetQikasCurRounds()
    {
        return qikasRounds;
    }

    /// <summary>
    /// Day number counted from the earliest open start. Example: 1.5 days after start, TotalDays
    /// truncates to 1, so it returns 2. Before the start it returns 0.
    /// </summary>
    public int GetCurMaxRound()
    {
        var start = this.GetStarTime();
        var timeNow = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        var dateTimeOffset1 = DateTimeOffset.FromUnixTimeSeconds(start);
        var dateTimeOffset2 = DateTimeOffset.FromUnixTimeSeconds(timeNow);
        if (dateTimeOffset2 < dateTimeOffset1)
        {
            return 0;
        }
        TimeSpan timeSpan = dateTimeOffset2 - dateTimeOffset1;
        var sub = (int)timeSpan.TotalDays;
        return sub + 1;
    }

    /// <summary>
    /// Largest LunNum among open rows, or 0 when none is open.
    /// </summary>
    public int GetMaxRoud()
    {
        var metas = this.GetAllOpenMetas();
        var maxRound = 0;
        for (int i = 0; i < metas.Count; i++)
        {
            var meta = metas[i] as QksBoxMeta;
            if (maxRound < meta.LunNum)
            {
                maxRound = meta.LunNum;
            }
        }
        return maxRound;
    }

    /// <summary>
    /// Returns 0 once the cached round is past the current day's round. Otherwise it sums what is
    /// left per open row, clamped at zero: limit 5 with 7 sent adds 0.
    /// </summary>
    public int GetCurLeftGiftNum()
    {
        var remainNum = 0;
        var roudCur = Singleton<QksBoxModel>.Instance.GetQikasCurRounds();
        var roudMax = Singleton<QksBoxModel>.Instance.GetCurMaxRound();
        if (roudCur > roudMax)
        {
            return remainNum;
        }
        var metas = Singleton<QksBoxModel>.Instance.GetAllOpenMetas();
        for (int i = 0; i < metas.Count; i++)
        {
            var meta = metas[i] as QksBoxMeta;
            var idData = Singleton<QksBoxModel>.Instance.GetQikasIdForId(meta.Id);
            var limitCount = meta.CurrentLimitNum;
            var remainCount = idData == null ? 0 : idData.Num;
            var dif = limitCount - remainCount;
            dif = Math.Max(0, dif);
            remainNum += dif;
        }
        return remainNum;
    }
    /// <summary>
    /// Returns null when no server data is cached or the id has no record.
    /// </summary>
    public NetCmd.QikasId GetQikasIdForId(int id)
    {
        if (qikasDic == null)
        {
            return null;
        }
        NetCmd.QikasId meta;
        if (!qikasDic.TryGetValue(id, out meta))
        {
            return null;
        }
        return meta;
    }
    /// <summary>
    /// Reads the hero's Attr_QikasScore and narrows it to int.
    /// </summary>
    public int GetQksScore()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_QikasScore);
    }

    /// <summary>
    /// Sum of CurrentLimitNum minus the sent Num over open rows, without clamping, so limit 5 with
    /// 7 sent adds -2. It ignores rounds. The red point code only checks whether it is above 0.
    /// </summary>
    public int GetRemainItemCount()
    {
        var metas = GetAllOpenMetas();
        var remainCount = 0;
        for (int i = 0; i < metas.Count; i++)
        {
            var meta = metas[i] as QksBoxMeta;
            var limitCount = meta.CurrentLimitNum;
            var temp = Singleton<QksBoxModel>.Instance.GetQikasIdForId(meta.Id);
            var sendCount = 0;
            if (temp != null)
            {
                sendCount = temp.Num;
            }
            remainCount += limitCount - sendCount;
        }
        return remainCount;
    }
    public List<MarketShopKindMeta> GetMarketShopMetas(int type = 0)
    {
        //type:1七七  0：其他（目前就是神兽商店）
        int kind = -1;
        // Any type other than 0 or 1 leaves kind at -1, which matches only rows whose Kind is -1.
        if (type == 0)
        {
            kind = 99;
        }
        else if (type == 1)
        {
            kind = 97;
        }

        List<MarketShopKindMeta> temp = new List<MarketShopKindMeta>();
        var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.MarketShopKindDB);

        var job = Singleton<HeroModel>.Instance.GetJob();
        var level = Singleton<HeroModel>.Instance.GetLevel();
        for (int i = 0; i < metas.Count; i++)
        {
            var kindMeta = metas[i] as MarketShopKindMeta;
            if (kindMeta.IsMatchJob(job) == false)  //判断职业
            {
                continue;
            }
            if (kindMeta.Kind != kind)  //按类型查找
            {
                continue;
            }
            // Rows that fail the job or kind check are left out. Rows that are still locked are
            // kept, but sort later.
            var shopMeta = Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB,kindMeta.ShopID) as MarketShopMeta;
            var funcisOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(kindMeta.UnlockFunctionId, false);
            var dayIsOpen = (Singleton<TimeManager>.Instance.GetServerOpenDayCount() >= kindMeta.OpenDay);
            // Writes NewOrder onto the row objects themselves. With OrderID 3: available gives 3,
            // locked gives 300000, and sold-out total-limit gives 3000000. So available rows come
            // first, then locked ones, then sold-out ones, at least while OrderIDs stay small.
            if (funcisOpen && dayIsOpen && level >= kindMeta.OpenLevel)
            {
                if (shopMeta.LimitType == EnumLimitBuyType.TotalLimit)  //永久限购
                {
                    // A total-limit item counts as sold out only when the buy count equals
                    // LimitNumber exactly.
                    if (Singleton<MarketModule>.Instance.GetHasBuyNum(shopMeta.ShopID) == shopMeta.LimitNumber)
                    {
                        kindMeta.NewOrder = kindMeta.OrderID * 1000000;
                    }
                    else
                    {
                        kindMeta.NewOrder = kindMeta.OrderID;
                    }
                }
                else
                {
                    kindMeta.NewOrder = kindMeta.OrderID;
                }
               
            }
            else
            {
                kindMeta.NewOrder = kindMeta.OrderID * 100000;
            }
            temp.Add(kindMeta);
        }
        temp.Sort((a, b) =>
        {
            return a.NewOrder.CompareTo(b.NewOrder);
        });

        return temp;
    }
}
