/*
 * Holds the player's zero-price gift purchase records (ZeroBuyInfo, keyed by gift id). It checks
 * them against the ZeroGiftDB config to drive the red point, per-gift state and the activity
 * countdown. Server data arrives through OnZeroBuyInfoData, which keeps only records whose config
 * window is still open and then notifies the UI, function-open and red-point systems.
 * GetCurOpenList decides which configs are on show. While any purchased gift is still claimable,
 * that gift's activity group is shown. Otherwise configs are filtered by time window, season and
 * server list. Init must run before the red point can be queried, because it registers HasRed with
 * RedManager.
 */
using System;
using System.Collections.Generic;
using NetCmd;

public class ZeroBuyModel:Singleton<ZeroBuyModel>
{
    /// <summary>
    /// Entries are only added or overwritten, never removed one by one. Clear empties the
    /// dictionary.
    /// </summary>
    private Dictionary<int,ZeroBuyInfo> _infoData = new Dictionary<int, ZeroBuyInfo>();

    public override void Dispose()
    {
        
    }

    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.ZeroBuyRed,
            HasRed,EnumFunctionId.ZeroBuy);
    }

    public void Clear()
    {
        _infoData.Clear();
    }

    //红点
    public bool HasRed()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ZeroBuy, false))
        {
            return false;
        }
        if (!IsFunOpen())
        {
            return false;
        }
        return CheckAllGift();
    }

    //活动开了没有
    public bool IsFunOpen()
    {
        var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.ZeroGiftDB);
        var tmpList = GetCurOpenList(metas);
        return tmpList.Count > 0;
    }

    public bool CheckAllGift()
    {
        // An empty dictionary means nothing has been bought, so there is no red point.
        if (_infoData.Count == 0)
        {
            return false;
        }
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;

        foreach (var info in _infoData.Values)
        {
            // A purchased gift counts once its return time has passed and State is still 0, which
            // every state check here treats as not yet collected.
            if (info.ReturnYBTime - curTime <= 0 && info.State == 0)
            {
                return true;
            }
        }
        return false;
    }

    public void OnZeroBuyInfoData(ZeroBuyInfo info)
    {
        ZeroGiftMeta meta =
            Singleton<DaoManager>.Instance.Query(DBName.ZeroGiftDB,info.Id) as ZeroGiftMeta;
        // An unknown id is dropped with no broadcast or red-point refresh.
        if (meta == null)
        {
            return;
        }

        if (meta.timetype == EnumTimeType.OpenServerDay)
        {
            int serverOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
            // Kept while the configured last day has not been passed. With Endvalue 7 the record
            // is kept on open day 7 and ignored from day 8.
            if (int.Parse(meta.Endvalue) >= serverOpenDay)
            {
                _infoData[info.Id] = info;
            }
        }
        else if (meta.timetype == EnumTimeType.DateTime)
        {
            int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            // The window runs until one day plus five hours (86400 + 18000 = 104400 s) after the
            // stamp of the Endvalue date.
            if (Singleton<TimeManager>.Instance.ConvertDateStrToStamp(meta.Endvalue)+86400+5*3600 > curTime)
            {
                _infoData[info.Id] = info;
            }
        }
        else if (meta.timetype == EnumTimeType.SeasonDay)
        {
            // timevalue is ';'-separated with the season number first. Records from a season other
            // than the current one are not stored.
            string[] timeArr = meta.timevalue.Split(';');
            int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
            int season = int.Parse(timeArr[0]);
            if (curSeason == season)
            {
                if ((int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime() +
                        24 * 60 * 60 * int.Parse(meta.Endvalue) >curTime)
                {
                    _infoData[info.Id] = info;
                }
            }
            
        }

        // These notifications run even when the record was not stored because its window had
        // closed.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnZeroBuyInfoData);
        Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.ZeroBuy,false);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.ZeroBuyRed);
    }

    public List<ZeroGiftMeta> GetCurOpenList(List<IMeta> metas)
    {
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<ZeroGiftMeta> openMetas = new List<ZeroGiftMeta>();

        // If any stored purchase is still claimable, its ActID overrides all filtering. Every
        // config row with that ActID is returned, whatever its time or server fields.
        ZeroGiftMeta meta = GetAnyCanGetMeta();
        int actId = -1;
        if (meta != null)
        {
            actId = meta.ActID;
        }
        for (int i = 0; i < metas.Count; i++)
        {
            ZeroGiftMeta point = metas[i] as ZeroGiftMeta;
            if( actId!=-1)
            {
                if (point.ActID == actId)
                {
                    openMetas.Add(point);
                }
                continue;
            }
            //赛季活动是否开启
            bool seasonOpenFlag = false;
            // Server-day based configs are skipped from season 2 on, and shown only during season
            // 1 or lower.
            if (point.timetype == EnumTimeType.OpenServerDay || point.timetype == EnumTimeType.ServerDayRange)
            {
                seasonOpenFlag = curSeason > 1;
            }
            if (seasonOpenFlag)
            {
                continue;
            }

            int startTime = 0;
            int endTime = 0;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime(point.timetype, point.timevalue, ref startTime,
                ref endTime);
            //是否是活动时间
            bool showTimeFlag = Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime);
            if (showTimeFlag)
            {
                // 按照开服天数显示
                bool showServerFlag = false;
                // OpenServerDay rows are added directly here. showServerFlag stays false, so the
                // later check does not add them a second time.
                if (point.timetype == EnumTimeType.OpenServerDay)
                {
                    openMetas.Add(point);
                }
                else if (string.IsNullOrEmpty(point.ServerId))
                {
                    showServerFlag = true;
                }
                else
                {
                    // ServerId is '|'-separated, with each entry either a single id or an
                    // inclusive start~end range. For example, 3|10~20 matches server 3 and servers
                    // 10 through 20.
                    string[] servers = point.ServerId.Split('|');
                    int curServerId = GlobalVar.serverInfo.serverId;
                    for (int serverIndex = 0; serverIndex < servers.Length; ++serverIndex)
                    {
                        if (servers[serverIndex].Contains('~'))
                        {
                            string[] range = servers[serverIndex].Split("~");
                            int startId = int.Parse(range[0]);
                            int endId = int.Parse(range[1]);
                            if (curServerId < startId || curServerId > endId)
                            {
                                // A range entry that does not match moves on to the next entry, so
                                // it is never parsed as a single id.
                                continue;
                            }
                            else
                            {
                                showServerFlag = true;
                                break;
                            }
                        }
                        if (int.Parse(servers[serverIndex]) == curServerId)
                        {
                            showServerFlag = true;
                            break;
                        }
                    }
                }
                if (showTimeFlag && showServerFlag)
                {
                    openMetas.Add(point);
                }
            }
        }
        return openMetas;
    }
    //取一个可以购买的活动
    public ZeroGiftMeta GetAnyCanGetMeta()
    {
        
        // Returns the first record the dictionary yields that is unclaimed and whose config end
        // time (the second element of GetEndTime) is still ahead.
        if (_infoData.Count == 0)
        {
            return null;
        }
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        foreach (var info in _infoData.Values)
        {
            var meta = Singleton<DaoManager>.Instance.Query(DBName.ZeroGiftDB,info.Id) as ZeroGiftMeta;
            var endTime = GetEndTime(meta).Item2; 
            if (curTime < endTime  && info.State==0)
            {
                return meta;
            }
        }

        return null;
    }
    public (EnumZeroGiftState, NetCmd.ZeroBuyInfo) GetGiftState(ZeroGiftMeta meta)
    {
        NetCmd.ZeroBuyInfo bInfo = null;
        if (_infoData.ContainsKey(meta.ID))
        {
            bInfo = _infoData[meta.ID];
        }

        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (bInfo == null)
        {
            // With no purchase record, the state comes from the first element of GetEndTime, the
            // start time. The gift is OutDate once that moment has passed and NotBuy before it.
            var tuple = GetEndTime(meta); 
            var endTime = tuple.Item1;
            if (endTime - curTime <= 0)
            {
                return (EnumZeroGiftState.OutDate, bInfo);
            }
            return (EnumZeroGiftState.NotBuy, bInfo);
        }

        // A purchased, unclaimed gift is CanGetNow once ReturnYBTime has passed and CanGetLater
        // before it. Any non-zero State is HasGet.
        if (bInfo.State == 0)
        {
            if (bInfo.ReturnYBTime - curTime <= 0)
            {
                return (EnumZeroGiftState.CanGetNow, bInfo);
            }
            return (EnumZeroGiftState.CanGetLater, bInfo);
        }
        return (EnumZeroGiftState.HasGet, bInfo);
    }

    /// <summary>
    /// Returns (start, end) as server seconds, worked out per time type from timevalue and
    /// Endvalue. Other types, or a SeasonDay row from another season, give (0, 0).
    /// </summary>
    public (int, int) GetEndTime(ZeroGiftMeta meta)
    {
        int startTime = 0;
        int endTime = 0;
        string[] timeArr = meta.timevalue.Split(';');
        if (meta.timetype == EnumTimeType.OpenServerDay)
        {
            // Start is the server open time plus the day in timevalue's second field, and end is
            // plus Endvalue days. With fields 0;2 and Endvalue 7, the window is open day time +
            // 172800 to + 604800.
            startTime = Singleton<TimeManager>.Instance.GetServerOpenDayTime()+int.Parse(timeArr[1])*86400;
            endTime = Singleton<TimeManager>.Instance.GetServerOpenDayTime() + int.Parse(meta.Endvalue) * 24 * 60 * 60;
        }
        else if (meta.timetype == EnumTimeType.DateTime)
        {
            // Both dates get the same one-day-plus-five-hours offset that OnZeroBuyInfoData uses.
            startTime = Singleton<TimeManager>.Instance.ConvertDateStrToStamp(timeArr[1])+5*3600+86400;
            endTime = Singleton<TimeManager>.Instance.ConvertDateStrToStamp(meta.Endvalue)+5*3600+86400;
        }
        else if (meta.timetype == EnumTimeType.SeasonDay)
        {
            int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
            int season = int.Parse(timeArr[0]);
            if (curSeason == season)
            {
                // The third timevalue field is the start day offset and Endvalue is the end day
                // offset, both counted from the season's begin time.
                int addDay = int.Parse(timeArr[2]);
                uint seasonTime = Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
                startTime = (int)seasonTime + 24 * 60 * 60 * addDay;
                endTime = (int)seasonTime + 24 * 60 * 60 * int.Parse(meta.Endvalue);
            }
        }
        return (startTime, endTime);
    }
    
    public int GetActEndTime()
    {
        var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.ZeroGiftDB);
        var curOpenList = GetCurOpenList(metas);
        
        if (curOpenList.Count == 0)
        {
            return 0;
        }

        // Only the first open config sets the countdown. Its end time is returned while some
        // purchase is still claimable, otherwise its start time. An empty open list gives 0.
        var meta =  curOpenList[0]; 
        var tuple = GetEndTime(meta); 
        var startTime = tuple.Item1;
        var endTime = tuple.Item2;
        if (GetAnyCanGetMeta() != null)
        {
            return endTime;
        }
        return startTime;
    }
}
