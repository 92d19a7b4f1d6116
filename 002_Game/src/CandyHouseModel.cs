/*
 * Keeps the client-side state of the candy house activity. It holds cached config rows for the
 * charge, gift and reward tables, plus the per-player data pushed from the server. The first
 * opened charge row gates everything else. GetCandyCharge reloads that row whenever the cached one
 * is missing or outside its time window, and clears the gift and reward caches so they are queried
 * again for the new activity id. Server updates go through SetCandyHouseData, which merges counts
 * and then refreshes red points 56 and 57, whose checks Init registers along with the day-change
 * and bag-change handlers.
 */
using System.Collections.Generic;
using NetCmd;
using UnityEngine;

public class CandyHouseModel : Singleton<CandyHouseModel>
{
    /// <summary>
    /// Cached rows of the gift table. GetCandyGift fills it, and it is emptied when the charge
    /// config reloads, on Clear, or on a forced reset.
    /// </summary>
    private List<CandyGiftMeta> _giftMetas = new List<CandyGiftMeta>();
    private List<CandyRewardMeta> _rewardMetas = new List<CandyRewardMeta>();
    /// <summary>
    /// Opened charge rows; only the first entry is used as the current activity.
    /// </summary>
    private List<CandyChargeMeta> _chargeMetas = new List<CandyChargeMeta>();

    /// <summary>
    /// Null until the first SetCandyHouseData call, so each reader checks it before use.
    /// </summary>
    private CandyHouseData _candyHouseData;

    public CandyHouseData CandyHouseData
    {
        get { return _candyHouseData; }
    }

    #region Init

    /// <summary>
    /// Hooks the model into the UI event bus and the red point manager; red type 56 is computed by
    /// CheckSingRed and 57 by CheckShopRed.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        Singleton<RedManager>.Instance.AddRedPointFun(56, CheckSingRed, EnumFunctionId.CandyHouse);
        Singleton<RedManager>.Instance.AddRedPointFun(57, CheckShopRed, EnumFunctionId.CandyHouse);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, OnBagChange);
    }

    /// <summary>
    /// A bag change can change the candy count, so only the shop red point (57) is re-evaluated.
    /// </summary>
    private void OnBagChange(object obj)
    {
        Singleton<RedManager>.Instance.UpdateRedType(57);
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Drops the server data and the charge and gift caches; the server data is recreated on the
    /// next SetCandyHouseData.
    /// </summary>
    public void Clear()
    {
        _candyHouseData = null;
        _chargeMetas.Clear();
        _giftMetas.Clear();
    }

    #endregion

    #region Public Method

    /// <summary>
    /// Returns 0 when no charge row is open; otherwise returns the end timestamp derived from that
    /// row's time type and value.
    /// </summary>
    public int GetEndTime()
    {
        int endT = 0;
        if (!JudgeCandyHouseOpen())
        {
            return endT;
        }

        int startT = 0;
        var candyMeta = Singleton<CandyHouseModel>.Instance.GetCandyCharge();
        Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)candyMeta.Timetype, candyMeta.Timevalue, ref startT, ref endT);
        return endT;
    }

    /// <summary>
    /// True if either the shop or the sign-in red point would be lit.
    /// </summary>
    public bool HasRed()
    {
        if (!JudgeCandyHouseOpen())
        {
            return false;
        }

        bool shopRed = CheckShopRed();
        bool singRed =CheckSingRed();
        return shopRed||singRed;
    }

    /// <summary>
    /// Lit only while the activity is open, outside its final day, after server data has arrived,
    /// and while signInState is 0.
    /// </summary>
    public bool CheckSingRed()
    {
        if (!JudgeCandyHouseOpen())
        {
            return false;
        }

        if (CheckLastDay())
        {
            return false;
        }

        if (_candyHouseData!=null)
        {
            if(_candyHouseData.signInState == 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Lit when some reward row can still be bought and the player holds enough candy for its cost.
    /// </summary>
    public bool CheckShopRed()
    {
        if (!JudgeCandyHouseOpen())
        {
            return false;
        }

        List<CandyRewardMeta> metas = GetCandyReward();
        if (metas.Count == 0)
        {
            return false;
        }

        long ownCandy = GetCandyNum();
        int buyNum = 0;

        for (int i = 0; i < metas.Count; i++)
        {
            CandyRewardMeta meta = metas[i];
            // Reset per row so one row's purchase count does not carry over to the next.
            buyNum = 0;
            if(_candyHouseData!=null&& _candyHouseData.exchangeList.ContainsKey(meta.ID))
            {
                buyNum = _candyHouseData.exchangeList[meta.ID];
            }
            // State 0 skips the purchase limit; otherwise the remaining count must be positive.
            // Example: limit 3 with 3 bought leaves 0, so the row is skipped; limit 3 with 1
            // bought, 50 candy and cost 40 returns true.
            if ( meta.State == 0 || meta.CurrentLimitNum - buyNum > 0)
            {
                if (ownCandy >= meta.Cost.itemCount)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Scalar fields are overwritten, while the buy and exchange lists are merged by id: ids in the
    /// message replace their counts, and ids absent from it keep their earlier counts.
    /// </summary>
    public void SetCandyHouseData(CandyHouseDate data)
    {
        if (_candyHouseData == null)
        {
            _candyHouseData = new CandyHouseData();
            _candyHouseData.buyList = new Dictionary<int, int>();
            _candyHouseData.exchangeList = new Dictionary<int, int>();
        }

        _candyHouseData.openDay = data.OpenDaty;
        _candyHouseData.cosGetCandyNum = data.CosGetCandyNum;
        _candyHouseData.rechargeGetCandyNum = data.RechargeGetCandyNum;
        _candyHouseData.signInState = data.SignInState;
        for (int i = 0; i < data.BuyList.Count; i++)
        {
            CandyHouses houses = data.BuyList[i];
            _candyHouseData.buyList[houses.Id] = houses.Num;
        }

        for (int i = 0; i < data.ExchangeList.Count; i++)
        {
            CandyHouses houses = data.ExchangeList[i];
            _candyHouseData.exchangeList[houses.Id] = houses.Num;
        }

        // Notifies open UI, then re-runs both red point checks against the new data.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.CandyInfo, null);
        Singleton<RedManager>.Instance.UpdateRedType(56);
        Singleton<RedManager>.Instance.UpdateRedType(57);
    }

    public CandyHouseData GetCandyHouseData()
    {
        return _candyHouseData;
    }

    /// <summary>
    /// Purchase count of a reward row, read from exchangeList; 0 when there is no data or no entry.
    /// </summary>
    public int GetCndyRewardBuyNum(int id)
    {
        if (_candyHouseData == null || _candyHouseData.exchangeList == null)
        {
            return 0;
        }

        if (_candyHouseData.exchangeList.ContainsKey(id))
        {
            return _candyHouseData.exchangeList[id];
        }

        return 0;
    }

    /// <summary>
    /// Purchase count of a gift row, read from buyList; 0 when there is no data or no entry.
    /// </summary>
    public int GetCndyGidftBuyNum(int id)
    {
        if (_candyHouseData == null || _candyHouseData.buyList == null)
        {
            return 0;
        }

        if (_candyHouseData.buyList.ContainsKey(id))
        {
            return _candyHouseData.buyList[id];
        }

        return 0;
    }

    public long GetCandyNum()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CandyNum);
    }

    /// <summary>
    /// On a cache hit this returns the cached list itself; on a reload it returns a new list
    /// holding the same rows. An empty query result leaves the cache empty, so the next call
    /// queries again.
    /// </summary>
    public List<CandyGiftMeta> GetCandyGift(bool reset = false)
    {
        if (_giftMetas.Count > 0 && !reset)
        {
            return _giftMetas;
        }

        _giftMetas.Clear();
        CandyGiftDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.CandyGiftDB) as CandyGiftDao;
        _giftMetas = dao.QueryAllOpened();

        List<CandyGiftMeta> metas = new List<CandyGiftMeta>();
        for (int i = 0; i < _giftMetas.Count; i++)
        {
            CandyGiftMeta meta = _giftMetas[i];
            metas.Add(meta);
        }

        return metas;
    }

    /// <summary>
    /// Same caching as GetCandyGift, but rows are filtered by the current activity id.
    /// </summary>
    public List<CandyRewardMeta> GetCandyReward(bool reset = false)
    {
        if (_rewardMetas.Count > 0 && !reset)
        {
            return _rewardMetas;
        }

        _rewardMetas.Clear();
        CandyRewardDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.CandyRewardDB) as CandyRewardDao;
        // Resolving the activity id goes through GetCandyCharge, which may reload the charge cache
        // and clear this one again before the query.
        int actId = GetCandyChargeActId();
        _rewardMetas = dao.QueryAllOpened(actId);

        List<CandyRewardMeta> metas = new List<CandyRewardMeta>();
        for (int i = 0; i < _rewardMetas.Count; i++)
        {
            CandyRewardMeta meta = _rewardMetas[i];
            metas.Add(meta);
        }

        return metas;
    }

    /// <summary>
    /// Queries the charge table directly and leaves the cached charge rows untouched.
    /// </summary>
    public bool IsOpen()
    {
        bool isOpen = false;
        CandyChargeDao chargeDao = Singleton<DaoManager>.Instance.GetDao(DBName.CandyChargeDB) as CandyChargeDao;
        List<CandyChargeMeta> chargeData = chargeDao.QueryAllOpened();
        if (chargeData.Count > 0) isOpen = true;
        return isOpen;
    }

    /// <summary>
    /// Re-queries only when the cached first row is absent or its window is not open now. The gift
    /// and reward caches are cleared at that point so they follow the new activity.
    /// </summary>
    public CandyChargeMeta GetCandyCharge()
    {
        //-- 小糖屋活动重新配置
        if (!IsCandyChargeConfigOk())
        {
            CandyChargeDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.CandyChargeDB) as CandyChargeDao;
            _chargeMetas = dao.QueryAllOpened();

            _giftMetas.Clear();
            _rewardMetas.Clear();
        }

        // Returns null when no row is open, which JudgeCandyHouseOpen treats as closed.
        if (_chargeMetas.Count > 0)
        {
            return _chargeMetas[0];
        }

        return null;
    }

    public int GetCandyChargeActId()
    {
        CandyChargeMeta meta = GetCandyCharge();
        if (meta == null)
        {
            return 0;
        }

        return meta.ActivityID;
    }

    /// <summary>
    /// False on an empty cache; otherwise reports whether the current server time falls inside the
    /// first row's window.
    /// </summary>
    public bool IsCandyChargeConfigOk()
    {
        if (_chargeMetas.Count == 0)
        {
            return false;
        }

        CandyChargeMeta meta = _chargeMetas[0];

        int startT = 0;
        int endT = 0;
        Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.Timetype, meta.Timevalue, ref startT, ref endT);
        return Singleton<TimeManager>.Instance.CheckActivityIsOpen(startT, endT);
    }

    public bool JudgeCandyHouseOpen()
    {
        return GetCandyCharge() != null;
    }

    /// <summary>
    /// True within the last 86400 seconds before the end, with both bounds inclusive. Example: endT
    /// 1,000,000 gives true for server times 913,600 to 1,000,000.
    /// </summary>
    public bool CheckLastDay()
    {
        CandyChargeMeta chargeMeta = GetCandyCharge();
        if (chargeMeta == null)
        {
            return false;
        }
        int startT = 0;
        int endT = 0;
        Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)chargeMeta.Timetype, chargeMeta.Timevalue, ref startT, ref endT);
        if (endT - 1 * 24 * 60 * 60 <= Singleton<TimeManager>.Instance.ServerTimeSecInt
            && Singleton<TimeManager>.Instance.ServerTimeSecInt <= endT)
        {
            return true;
        }

        return false;
    }

    #endregion


    #region Event Handle

    /// <summary>
    /// On a new day the charge row is rechecked, the gift and reward lists are forced to reload,
    /// and both red points are recomputed.
    /// </summary>
    private void OnDayChange(object obj)
    {
        GetCandyCharge();
        GetCandyGift(true);
        GetCandyReward(true);
        Singleton<RedManager>.Instance.UpdateRedType(56);
        Singleton<RedManager>.Instance.UpdateRedType(57);
    }

    #endregion
}

/// <summary>
/// Per-player state as received from the server; each dictionary maps a row id to how many times
/// that row was bought or exchanged.
/// </summary>
public class CandyHouseData
{
    public int openDay;
    public int cosGetCandyNum;
    public int rechargeGetCandyNum;
    /// <summary>
    /// A value of 0 lights the sign-in red point.
    /// </summary>
    public int signInState;

    public Dictionary<int, int> buyList;
    public Dictionary<int, int> exchangeList;
}
