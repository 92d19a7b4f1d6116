/*
 * Client-side model for a draw activity and its cumulative reward track. It picks the active
 * LibraDB row and caches it in _actId until a day change clears it. Server responses fill in the
 * prize pool, the reward log and the running total. During a ten-draw sequence it counts responses
 * and merges their rewards, showing one popup after the tenth. It also keeps per-activity progress
 * and per-section draw flags for cyclic activity rows with the Libra entrance; the red-point
 * checks registered in Init read these flags, the free-draw count and the open state.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;

public class LibraActModel : Singleton<LibraActModel>
{
    private int _actId;  //当前活动ID
    private int _actEndTime;  //当前活动结束时间
    private int _poolId;  //当前奖池ID
    /// <summary>
    /// Holds absolute timestamps (config offset plus the server's day start at scan time), filled
    /// by IsActOpen and consumed from the front by GetNextGodTime.
    /// </summary>
    private List<int> _godTime = new List<int>();  //在哪天会出大奖

    /// <summary>
    /// Keyed by the item index inside the current pool, not the real item ID;
    /// LibraItemDao.ConvertId(PoolId, key) resolves the config row.
    /// </summary>
    private Dictionary<int, int> _poolItem = new Dictionary<int, int>();  //当前奖池信息
    private List<GreedScalesRewardEvent> _rewardEvents = new List<GreedScalesRewardEvent>();  //获奖记录
    public int ActId { get { return _actId; } }
    public int ActEndTime { get { return _actEndTime; } }
    public int PoolId { get { return _poolId; } }

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Free-count property changes refresh only the first red point; the add-up red point is
        // refreshed from OnCricleActivitiesDrawState instead.
        RedManager.Instance.AddRedPointFun(EnumLibraAct.Red, HasRed, EnumFunctionId.LibraAct);
        RedManager.Instance.AddRedPointFun((int)RedPointType.LibraActAddUpSub, HasAddUpSubRed, EnumFunctionId.LibraAct);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        PropertyObserverManager.Instance.AddMineListener(PropCode.Attr_GreedScalesFreeCount, OnFreeCountChange);

    }

    /// <summary>
    /// The badge shows only while the feature is open and the free-count property reads exactly 0.
    /// </summary>
    private bool HasRed()
    {
        if(!FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.LibraAct, false))
        {
            return false;
        }
        return HeroModel.Instance.GetIntProp(PropCode.Attr_GreedScalesFreeCount) == 0;
    }

    /// <summary>
    /// True as soon as any open cyclic row has a flag other than 1 and progress reaches its
    /// CheckNum. With progress 30 and rows at CheckNum 20 (flag 1) and 30 (flag 0), the second row
    /// returns true. Every row is compared against the progress of the single activity from
    /// GetCurActivityID.
    /// </summary>
    private bool HasAddUpSubRed()
    {
        if(!FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.LibraAddUp, false))
        {
            return false;
        }

        var listMeta = GetAllOpenMetas();
        int current = GetCurrvalue();
        for(int i = 0, count = listMeta.Count; i < count; i++)
        {
            if(listMeta[i] is CyclicActivitiesMeta mata)
            {
                if(GetFlag(mata.SectionID, mata.ActivityID) != 1 && current >= mata.CheckNum)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void OnFreeCountChange(PropertyData.Property property)
    {
        RedManager.Instance.UpdateRedType(EnumLibraAct.Red);
    }

    /// <summary>
    /// Zeroing the cached ID forces IsActOpen to rescan config, so the new day can select another
    /// row and rebuild _godTime with the new day start.
    /// </summary>
    private void OnDayChange(object obj)
    {
        _actId = 0;
        IsActOpen();
    }

    /// <summary>
    /// Resets all cached data, including ten-draw batching, but keeps the listeners and red-point
    /// callbacks added in Init.
    /// </summary>
    public void Clear()
    {
        _godTime.Clear();
        _actId = 0;
        _actEndTime = 0;
        _poolId = 0;
        _poolItem.Clear();

        dicActivityCurrvalue.Clear();
        dicActivityDraw.Clear();
        _rewardEvents.Clear();

        _continuousIndex = 0;
        _isTenDraw = false;
        _rewardList.Clear();
        _totalItemCount = 0;
    }

    /// <summary>
    /// Returns true at once while a row is cached. Otherwise it scans rows in table order and keeps
    /// the first whose time window is open. When nothing matches, only _godTime is cleared and
    /// false is returned.
    /// </summary>
    public bool IsActOpen()
    {
        if (_actId > 0)
        {
            return true;
        }
        _godTime.Clear();
        List<IMeta> list = DaoManager.Instance.QueryAll(DBName.LibraDB);
        int ServerOpenDayTime = TimeManager.Instance.GetServerOpenDayTime();
        int startTime = 0;
        int endTime = 0;
        var curSeason = SeasonModel.Instance.GetCurSeason();
        for (int i = 0, count = list.Count; i < count; i++)
        {
            LibraMeta meta = list[i] as LibraMeta;
            // A non-empty OpenTimevalue skips the row when the server opened after that date; an
            // empty value applies no such limit.
            if(!string.IsNullOrEmpty(meta.OpenTimevalue))
            {
                int time = TimeManager.Instance.ConvertDateStrToStamp(meta.OpenTimevalue);
                if(ServerOpenDayTime > time)
                {
                    continue;
                }
            }
           
            if (!meta.SeasonRange.Contains(curSeason))
            {
                continue;
            }


            TimeManager.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref startTime, ref endTime);
            if (TimeManager.Instance.CheckActivityIsOpen(startTime, endTime))
            {

                for (int j = 0, j_Count = meta.GodTime.Count; j < j_Count; j++)
                {
                    // Offsets are anchored to today: an offset of 3600 with a day start of
                    // 1,000,000 gives 1,003,600.
                    int realTime = meta.GodTime[j] + TimeManager.Instance.GetServerTodayStartStamp();
                    _godTime.Add(realTime);
                }

                _actId = meta.ID;
                _actEndTime = endTime;
                _poolId = meta.PoolId;
                return true;
            }
        }


        return false;
    }
    /// <summary>
    /// Drops at most one entry that is already before server time per call, then returns the front
    /// entry, or 0 when the list is empty.
    /// </summary>
    public int GetNextGodTime()
    {
        if (_godTime.Count == 0)
        {
            return 0;
        }

        if (_godTime[0] < TimeManager.Instance.ServerTimeSecInt)
        {
            _godTime.RemoveAt(0);
        }

        if (_godTime.Count > 0)
        {
            return _godTime[0];
        }
        return 0;
    }

    /// <summary>
    /// Full snapshot: pool and reward log are replaced rather than merged, unlike the incremental
    /// OnGreedScalesPoolItem.
    /// </summary>
    public void OnGreedScalesDataResp(GreedScalesData message)
    {
        _poolItem.Clear();
        _rewardEvents.Clear();
        for (int i = 0; i < message.ItemList.Count; i++)
        {
            ItemUnit item = message.ItemList[i];
            _poolItem[item.Id] = item.Count;
        }
        for (int i = 0; i < message.EventList.Count; i++)
        {
            GreedScalesRewardEvent item = message.EventList[i];
            _rewardEvents.Add(item);
        }
        _totalItemCount = message.TotalItemCount;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnLibraActInfo);
    }


    private bool _isTenDraw;
    private uint _totalItemCount;
    public uint TotalItemCount { get { return _totalItemCount; } }
    private int _continuousIndex = 0;
    private List<ItemInfo> _rewardList = new List<ItemInfo>();
    /// <summary>
    /// In ten-draw mode every response, empty or not, advances the counter, so the tenth response
    /// ends the batch whatever it contained. In single mode an empty response returns without any
    /// broadcast.
    /// </summary>
    public void OnGreedScalesDrawResp(GreedScalesDraw message)
    {
        if(_isTenDraw)
        {
            _continuousIndex++;
        }
        
        _totalItemCount = message.TotalItemCount;
        if(message.ItemList.Count == 0)
        {
            if(_isTenDraw)
            {
                // The tenth response can be empty, so the merged rewards from earlier responses
                // are shown here; if nothing was won, no popup appears but the mode still stops.
                if(_continuousIndex >= 10)
                {
                    if(_rewardList.Count > 0)
                    {
                        ToolManager.Instance.ShowItemReward(_rewardList);
                    }

                    StopTenDraw();
                }
            }

            return;
        }



        List<ItemInfo> newList = new List<ItemInfo>();
       

        for (int i = 0; i < message.ItemList.Count; i++)
        {
            ItemUnit item = message.ItemList[i];
            // item.Id is a pool index; meta.ItemId is the real item ID passed to ItemInfo, and
            // IsGrand 1 marks the grand prize flag.
            LibraItemMeta meta = DaoManager.Instance.Query(DBName.LibraItemDB, LibraItemDao.ConvertId(PoolId, item.Id)) as LibraItemMeta;
            bool isGrand = meta.IsGrand == 1;
            newList.Add(new ItemInfo(meta.ItemId, item.Count,true,true,0,isGrand));
        }

        // Merging also runs in single-draw mode; only StartTenDraw or Clear empties the list
        // before a new batch.
        _rewardList =  ToolManager.Instance.MergeItemRewards(_rewardList, newList);

        if (_isTenDraw)
        {
            if (_continuousIndex >= 10)
            {
                // Responses 1 to 9 only merge; the tenth shows the whole merged list once.
                ToolManager.Instance.ShowItemReward(_rewardList);
                StopTenDraw();
            }
        }
        else
        {
            ToolManager.Instance.ShowItemReward(newList);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnLibraActDraw);
    }

    /// <summary>
    /// Incremental update: a count of zero or less removes the entry, any other count overwrites
    /// it.
    /// </summary>
    public void OnGreedScalesPoolItem(GreedScalesData message)
    {
        for (int i = 0; i < message.ItemList.Count; i++)
        {
            ItemUnit item = message.ItemList[i];
            if (item.Count <= 0)
            {
                if( _poolItem.ContainsKey(item.Id))
                {
                    _poolItem.Remove(item.Id);
                }
            }
            else
            {
                _poolItem[item.Id] = item.Count;
            }
        }
        _totalItemCount = message.TotalItemCount;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnLibraActPoolItem);
    }
    /// <summary>
    /// Each event is appended and broadcast; those whose config row has IsGrand 1 also post a
    /// scrolling announcement through chat.
    /// </summary>
    public void OnGreedScalesRewardEvent(GreedScalesRewardEvent message)
    {
        _rewardEvents.Add(message);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnLibraActRewardEvent);

        // Events whose pool index has no config row are still logged but never announced.
        long id = LibraItemDao.ConvertId(PoolId, message.ItemIdx);
        var libraItem = DaoManager.Instance.Query(DBName.LibraItemDB, id) as LibraItemMeta;
        if (libraItem != null && libraItem.IsGrand == 1)
        {
            string nameContent = GetRewardTipStr(message);
            ChatModule.Instance.AddHorseRaceLamp(ChatModel.EnumHorseRaceLampType.Normal, nameContent, EnumSceneType.Normal);
        }
    }

    /// <summary>
    /// Pool entries without a config row are dropped; the rest are ordered ascending by the row's
    /// OrderID.
    /// </summary>
    public List<SortItemInfo> GetSortItemList()
    {
        List<SortItemInfo> listI = new List<SortItemInfo>();
        foreach (KeyValuePair<int, int> pair in _poolItem)
        {
            long id = LibraItemDao.ConvertId(PoolId, pair.Key);
            if (DaoManager.Instance.Query(DBName.LibraItemDB, id) is LibraItemMeta meta)
            {
                listI.Add(new SortItemInfo(meta.ItemId, pair.Value, meta.OrderID, meta.PrizeId));
            }
        }

        listI.Sort((a, b) =>
        {
            return a.SortId.CompareTo(b.SortId);
        });
        return listI;
    }

    public List<GreedScalesRewardEvent> GetRewardEventList()
    {
        return _rewardEvents;
    }

    public string GetRewardTipStr(GreedScalesRewardEvent eventItem)
    {
        // The event time is formatted as "yyyy-MM-dd HH:mm:ss" and filled into the localized
        // LibraAct_02 template with player name, item name and count.
        string dataTime = TimeManager.Instance.ConvertToDateTimeStr(eventItem.Time, "yyyy-MM-dd HH:mm:ss");

        LibraItemMeta meta = DaoManager.Instance.Query(DBName.LibraItemDB, LibraItemDao.ConvertId(PoolId, eventItem.ItemIdx)) as LibraItemMeta;
        string itemName = ToolManager.Instance.GetItemNameById(meta.ItemId);
        string content = LanguageManager.GetFormat("LibraAct_02", dataTime, eventItem.PlayerName, itemName, eventItem.ItemCount);
        return content;
    }

    /// <summary>
    /// Re-queries and re-sorts the table on every call, and GetCurActivityID, GetFlag defaults,
    /// IsAddUpOpen and GetAddUpEndTime all call it. A row is kept when its entrance is Libra, its
    /// server-time condition is reached and its window is open now.
    /// </summary>
    public List<IMeta> GetAllOpenMetas()
    {
        List<IMeta> list = DaoManager.Instance.GetDao<CyclicActivitiesDao>(DBName.CyclicActivitiesDB).QueryAll();

        List<IMeta> listOpen = new List<IMeta>();
        for (int i = 0; i < list.Count; i++)
        {
            CyclicActivitiesMeta meta = list[i] as CyclicActivitiesMeta;
            if (meta.Entrance == EnumCyclicActivitiesType.Libra)
            {
                int startTime = 0;
                int endTime = 0;
                string timeCondi = meta.OpenTimevalue;
                if (!FestivalActivityModel.Instance.CheckIfServerTimeIsReached(timeCondi))
                {
                    continue;
                }
                TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref startTime, ref endTime);
                if (TimeManager.Instance.CheckActivityIsOpen(startTime, endTime))
                {
                    listOpen.Add(meta);
                }
            }
        }

        listOpen.Sort((a, b) =>
        {
            CyclicActivitiesMeta one = a as CyclicActivitiesMeta;
            CyclicActivitiesMeta two = b as CyclicActivitiesMeta;
            // Subtraction comparator: ascending SectionID, so index 0 holds the lowest section.
            return one.SectionID - two.SectionID;
        });
        return listOpen;
    }

    /// <summary>
    /// Returns the latest end time among open rows, or 0 when none are open. Rows ending at 100 and
    /// 250 give 250.
    /// </summary>
    public int GetAddUpEndTime()
    {
        int endTime = 0;
        if(!IsAddUpOpen())
        {
            return endTime;
        }

        var listMeta = GetAllOpenMetas();
        for(int i = 0; i < listMeta.Count; i++)
        {
            if(listMeta[i] is CyclicActivitiesMeta mata)
            {
                int startTime = 0;
                int metaEndTime = 0;
                string timeCondi = mata.OpenTimevalue;
                if (!FestivalActivityModel.Instance.CheckIfServerTimeIsReached(timeCondi))
                {
                    continue;
                }
                TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)mata.timetype, mata.timevalue, ref startTime, ref metaEndTime);
                if(metaEndTime > endTime)
                {
                    endTime = metaEndTime;
                }
            }
        }

        return endTime;
    }

    public bool IsAddUpOpen()
    {
        if(GetAllOpenMetas().Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Progress value per activity ID as last reported by the server.
    /// </summary>
    private Dictionary<int, int> dicActivityCurrvalue = new Dictionary<int, int>();
    /// <summary>
    /// Activity ID, then section ID, to the latest draw record; a Flag of 1 keeps that section from
    /// raising the red point in HasAddUpSubRed.
    /// </summary>
    private Dictionary<int, Dictionary<int, CircleActivitiesDraw>> dicActivityDraw = new Dictionary<int, Dictionary<int, CircleActivitiesDraw>>();

    /// <summary>
    /// Upserts the progress, then upserts each draw record, creating the inner dictionary on first
    /// use. A null Drawlist leaves earlier records as they are.
    /// </summary>
    public void OnCricleActivitiesDrawState(CircleActivitiesDrawState proto)
    {
        if (dicActivityCurrvalue.TryGetValue(proto.Activityid, out int value))
        {
            dicActivityCurrvalue[proto.Activityid] = proto.Currvalue;
        }
        else
        {
            dicActivityCurrvalue.Add(proto.Activityid, proto.Currvalue);
        }

        if (proto.Drawlist != null)
        {
            for (int i = 0; i < proto.Drawlist.Count; i++)
            {
                CircleActivitiesDraw item = proto.Drawlist[i];

                if (!dicActivityDraw.TryGetValue(item.Activityid, out Dictionary<int, CircleActivitiesDraw> sectionDic))
                {
                    sectionDic = new Dictionary<int, CircleActivitiesDraw>();
                    dicActivityDraw.Add(item.Activityid, sectionDic);
                }

                if (dicActivityDraw[item.Activityid].TryGetValue(item.Sectionid, out var drawInfo))
                {
                    dicActivityDraw[item.Activityid][item.Sectionid] = item;
                }
                else
                {
                    dicActivityDraw[item.Activityid].Add(item.Sectionid, item);
                }
            }
        }

        RedManager.Instance.UpdateRedType((int)RedPointType.LibraActAddUpSub);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalLoginRewardsDataChanged);

    }

    /// <summary>
    /// An activityId of -1 means the current activity; an unknown activity or section yields flag
    /// 0.
    /// </summary>
    public int GetFlag(int sectionId, int activityId = -1)
    {
        if (activityId == -1)
        {
            activityId = GetCurActivityID();
        }

        int flag = 0;
        if (dicActivityDraw.TryGetValue(activityId, out Dictionary<int, CircleActivitiesDraw> sectionDic))
        {
            if (sectionDic.TryGetValue(sectionId, out var drawInfo))
            {
                flag = drawInfo.Flag;
            }
        }
        return flag;
    }

    /// <summary>
    /// Uses the open row with the lowest SectionID; 0 when no row is open.
    /// </summary>
    public int GetCurActivityID()
    {
        int ret = 0;
        var listMeta = GetAllOpenMetas();
        if (listMeta.Count > 0)
        {
            ret = (listMeta[0] as CyclicActivitiesMeta).ActivityID;
        }

        return ret;
    }

    /// <summary>
    /// Missing or negative progress comes back as 0.
    /// </summary>
    public int GetCurrvalue()
    {
        int ret = 0;
        if (dicActivityCurrvalue.TryGetValue(GetCurActivityID(), out int current))
        {
            ret = current;
        }
        return System.Math.Max(0, ret);
    }

    /// <summary>
    /// Call before sending ten draws so the counter and merged rewards start empty;
    /// OnGreedScalesDrawResp relies on this state.
    /// </summary>
    public void StartTenDraw()
    {
        _continuousIndex = 0;
        _isTenDraw = true;
        _rewardList.Clear();
    }

    /// <summary>
    /// A no-op outside ten-draw mode; _rewardList keeps its contents until the next StartTenDraw or
    /// Clear.
    /// </summary>
    public void StopTenDraw()
    {
        if(_isTenDraw)
        {
            _isTenDraw = false;
            _continuousIndex = 0;
        }
    }
}

/// <summary>
/// Pool display entry: the config OrderID becomes SortId for GetSortItemList's ordering, and
/// PrizeId is carried along for the view.
/// </summary>
public class SortItemInfo : ItemInfo
{
    public int SortId;
    public int PrizeId;
    public SortItemInfo(int itemId, int count, int sortId, int prizeId)
        :base (itemId, count, true, false, 0, false)
    {
        SortId = sortId;
        PrizeId = prizeId;
    }
}
