/*
 * Holds the client state for a pray-and-draw activity. It filters TreviAwardDB rows down to the
 * ones currently open, keeps the player's chosen awards and cumulative-draw states from server
 * packets, and stores a local draw history in PlayerPrefs. GetCurCfg is the root query: IsOpen,
 * GetActId, GetCloseTime and CheckRedDot all read its first row, the one with the highest
 * activityID. OnModelPrayData replaces both dictionaries wholesale and then refreshes red point 83
 * and the UI, so the getters reflect only the latest packet. Init must run before CheckRedDot is
 * registered with the red point system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetCmd;
using UnityEngine;

public class MagicBoxModel : Singleton<MagicBoxModel>
{
    /// <summary>
    /// Keyed by Pos1 * 100 + Pos2, so Pos1 2 with Pos2 3 is stored under 203; GetAwardSelected
    /// builds the same key from level and sort.
    /// </summary>
    private Dictionary<int, PrayAwardSelete> selectedAwards = new Dictionary<int, PrayAwardSelete>();                              //祈愿数据
    /// <summary>
    /// Keyed by the Count of each draw state; IsPrayDrawStateGot only tests whether that key
    /// exists.
    /// </summary>
    private Dictionary<int, PrayDrawState> drawStates = new Dictionary<int, PrayDrawState>();                                 //抽奖情况

    private List<MagicBoxData> prayDatas;                   //祈愿显示数据
    public List<MagicBoxData> PrayDatas
    {
        get
        {
            // Built lazily once and never rebuilt: nine entries from the argument pairs (1,1)
            // through (3,3), grouped by the first argument in ascending order.
            if (prayDatas == null)
            {
                prayDatas = new List<MagicBoxData>();
                for (int i = 1; i < 4; i++)
                {
                    MagicBoxData prayData = new MagicBoxData(1, i);
                    prayDatas.Add(prayData);
                }
                for (int i = 1; i < 4; i++)
                {
                    MagicBoxData prayData = new MagicBoxData(2, i);
                    prayDatas.Add(prayData);
                }
                for (int i = 1; i < 4; i++)
                {
                    MagicBoxData prayData = new MagicBoxData(3, i);
                    prayDatas.Add(prayData);
                }
            }
            return prayDatas;
        }
    }

    public override void Init()
    {
        // Registers CheckRedDot as the evaluator for red point 83, the same id refreshed after
        // each pray packet.
        Singleton<RedManager>.Instance.AddRedPointFun(83, CheckRedDot, EnumFunctionId.MagicBox);
    }
    public bool IsOpen()
    {
        List<IMeta> curCfg = GetCurCfg();
        // Open means at least one TreviAwardDB row passes the season and time-window filter in
        // GetCurCfg.
        if (curCfg == null || curCfg.Count <= 0)
        {
            return false;
        }
        return true;
    }
    public int GetCloseTime()
    {
        int closeTime = 0;
        int openTime = 0;

        List<IMeta> datas = GetCurCfg();
        // With no open row the result stays 0.
        if (datas.Count > 0)
        {
            TreviAwardMeta meta = datas[0] as TreviAwardMeta;
            // Converts the time type and value of the first open row into open and close times;
            // only the close time is returned.
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.Timetype, meta.Timevalue, ref openTime, ref closeTime);
        }
        return closeTime;
    }

    //获取当前可显示的活动状态
    public List<IMeta> GetCurCfg()
    {
        Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<IMeta> datas = (Singleton<DaoManager>.Instance.GetDao(DBName.TreviAwardDB) as TreviAwardDao).QueryAll();
        List<IMeta> retDatas = new List<IMeta>();
        for (int i = 0; i < datas.Count; i++)
        {
            TreviAwardMeta meta = datas[i] as TreviAwardMeta;
            bool isOver = false;
            // Rows with time type 1 or 5 drop out once the current season is past 1, without their
            // time window being checked.
            if (meta.Timetype == 1 || meta.Timetype == 5)
            {
                isOver = curSeason > 1;
            }
            //到时间移除
            if (!isOver)
            {
                int openTime = 0; int closeTime = 0;
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.Timetype, meta.Timevalue, ref openTime, ref closeTime);
                // Other rows stay only while the current time falls inside the window derived from
                // their time type and value.
                if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(openTime, closeTime))
                {
                    retDatas.Add(meta);
                }
            }
        }
        // Sorts by activityID descending, so index 0 holds the highest ID; for example, open IDs
        // 3, 7, 5 become 7, 5, 3, and 7 is taken as the main activity.
        retDatas.Sort((a, b) =>
        {
            return (b as TreviAwardMeta).activityID.CompareTo((a as TreviAwardMeta).activityID);
        });
        return retDatas;
    }

    //获得主活动的活动ID
    public int GetActId()
    {
        List<IMeta> activityDatas = GetCurCfg();
        if (activityDatas.Count > 0)
        {
            TreviAwardMeta meta = activityDatas[0] as TreviAwardMeta;
            int curActivityId = meta.activityID;
            return curActivityId;
        }
        // Returns -1 when nothing is open; GetCurAllTotalAwards then matches only
        // TreviTotalAwardDB rows whose activityID is -1.
        return -1;
    }

    public List<IMeta> GetAllTotalAwardsForActivityID(int _activityID)
    {
        List<IMeta> source = (Singleton<DaoManager>.Instance.GetDao(DBName.TreviTotalAwardDB) as TreviTotalAwardDao).QueryAll();
        List<IMeta> awards = new List<IMeta>();
        for (int i = 0; i < source.Count; i++)
        {
            TreviTotalAwardMeta meta = (source[i] as TreviTotalAwardMeta);
            // Linear scan over every cumulative award row; the result keeps the DAO's QueryAll
            // order.
            if (meta.activityID == _activityID)
            {
                awards.Add(meta);
            }
        }
        return awards;
    }

    public List<IMeta> GetCurAllTotalAwards()
    {
        int actId = GetActId();
        return GetAllTotalAwardsForActivityID(actId);
    }

    //=========================协议处理=========================
    public void OnModelPrayData(PrayDate _proto)
    {
        // Both dictionaries are replaced, not merged, so selections or states absent from the
        // packet are dropped.
        selectedAwards = null;
        selectedAwards = new Dictionary<int, PrayAwardSelete>();
        if (_proto.List1 != null && _proto.List1.Count > 0)
        {
            for (int i = 0; i < _proto.List1.Count; i++)
            {
                PrayAwardSelete prayAward = _proto.List1[i];
                int id = prayAward.Pos2 + prayAward.Pos1 * 100;
                // Dictionary.Add throws on a duplicate key, so two entries with the same Pos1 and
                // Pos2 in one packet stop this handler before the red point refresh and UI
                // broadcast.
                selectedAwards.Add(id, prayAward);
            }
        }

        drawStates = null;
        drawStates = new Dictionary<int, PrayDrawState>();
        if (_proto.List2 != null && _proto.List2.Count > 0)
        {
            for (int i = 0; i < _proto.List2.Count; i++)
            {
                PrayDrawState drawState = _proto.List2[i];
                // The same rule applies here: two states with the same Count throw at this Add.
                drawStates.Add(drawState.Count, drawState);
            }
        }
        //通知刷新界面
        Singleton<RedManager>.Instance.UpdateRedType(83);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MagicBoxPrayDataChanged);
    }
    public void OnModelPrayItem(PrayItemList _proto)
    {
        List<ItemInfo> items = new List<ItemInfo>();
        for (int i = 0; i < _proto.Itemlist.Count; i++)
        {
            PrayItemInfo itemInfo = _proto.Itemlist[i];
            //添加记录
            SetSaveOneWishRecord(itemInfo.ItemId, itemInfo.ItemNum, itemInfo.Time);
            ItemInfo info = new ItemInfo(itemInfo.ItemId, itemInfo.ItemNum);
            items.Add(info);
        }
        //表现性抽中物品通知
        Singleton<RedManager>.Instance.UpdateRedType(83);
        Singleton<ToolManager>.Instance.ShowItemReward(items);
    }

    public PrayAwardSelete GetAwardSelected(int _level, int _sort)
    {
        PrayAwardSelete data = null;
        // Uses the same encoding as OnModelPrayData: level 1 with sort 2 looks up key 102. Returns
        // null when nothing is selected there.
        int _id = _sort + _level * 100;
        selectedAwards.TryGetValue(_id, out data);
        return data;
    }
    public ItemInfo GetAwardItemInfo(int _activityId, int _id, int _index)
    {
        ItemInfo itemInfo = null;
        TreviAwardDao treviCfg = Singleton<DaoManager>.Instance.GetDao(DBName.TreviAwardDB) as TreviAwardDao;
        // The row ID comes from TreviAwardDao.ConvertId applied to the activity ID and id.
        int dataId = TreviAwardDao.ConvertId(_activityId, _id);
        TreviAwardMeta cfg = treviCfg.Query(dataId) as TreviAwardMeta;
        if (cfg != null)
        {
            // Reward is parsed as 'sort:itemId:num' cells joined by '|'. For example,
            // "1:1001:5|2:1002:3" with _index 2 yields item 1002 times 3. Returns null when the
            // row is missing or no cell has that sort; a non-numeric field makes int.Parse throw.
            string[] strs = cfg.Reward.Split("|");
            for (int i = 0; i < strs.Length; i++)
            {
                string[] itemStrs = strs[i].Split(":");
                int sort = int.Parse(itemStrs[0]);
                if (sort == _index)
                {
                    int itemId = int.Parse(itemStrs[1]);
                    int itemNum = int.Parse(itemStrs[2]);
                    itemInfo = new ItemInfo(itemId, itemNum);
                    break;
                }
            }
        }
        return itemInfo;
    }
    public bool IsWishFull()
    {
        // Full only when every one of the nine PrayDatas level/slot pairs has a selection;
        // selections outside those pairs don't count.
        bool isFull = true;
        for (int i = 0; i < PrayDatas.Count; i++)
        {
            PrayAwardSelete data = GetAwardSelected(PrayDatas[i].level, PrayDatas[i].slot);
            if (data == null)
            {
                isFull = false;
                break;
            }
        }
        return isFull;
    }
    public List<int> GetSelectedIndexList(int _level)
    {
        List<int> retData = new List<int>();
        foreach (var data in selectedAwards)
        {
            if (data.Value.Pos1 == _level)
            {
                // Collects the Pos3 of each selection at this level, in dictionary enumeration
                // order.
                retData.Add(data.Value.Pos3);
            }
        }
        return retData;
    }
    public bool HaveFreeTime()
    {
        // A free draw is available only while today's draw counter is zero.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_FontanaDiCount) == 0)
        {
            return true;
        }
        return false;
    }
    public int GetToDayCount()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_FontanaDiCount);
    }
    public int GetTotalCount()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_FontanaDiTotalCount);
    }
    public bool IsPrayDrawStateGot(int _count)
    {
        PrayDrawState data;
        // True only if the last pray packet contained a state with this Count.
        bool success = drawStates.TryGetValue(_count, out data);
        if (success)
        {
            return true;
        }
        return false;
    }
    public void GetLevelSelectedInfo(int _lever, out int _maxCount, out int _seletedCount)
    {
        _maxCount = 0;
        // The maximum is the number of PrayDatas entries with this level: 3 for levels 1 to 3 and
        // 0 otherwise.
        for (int i = 0; i < PrayDatas.Count; i++)
        {
            if (PrayDatas[i].level == _lever)
            {
                _maxCount++;
            }
        }
        _seletedCount = 0;
        // While the activity is closed, the selected count stays 0 even if old selections remain
        // in the dictionary.
        if (!IsOpen())
        {
            return;
        }
        foreach (var data in selectedAwards)
        {
            if (data.Value.Pos1 == _lever)
            {
                _seletedCount++;
            }
        }
    }


    #region 保存记录
    /// <summary>
    /// The history is stored as 'itemId:num:time' cells joined by '|'.
    /// </summary>
    private readonly string analysisTab = "|";
    private readonly string analysisOne = ":";
    private readonly string RecordKey = "MagicBoxRecord";
    private readonly int RecordMax = 100;

    private string ConvertSaveKey()
    {
        // The key is prefixed with the player ID, so each account on the device keeps its own
        // history.
        return Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_PlayerID) + "_" + RecordKey;
    }
    public string GetSaveWishRecord()
    {
        return PlayerPrefs.GetString(ConvertSaveKey());
    }
    public string GetSaveWishRecordStr()
    {
        string retStr = "";
        string saveStr = Singleton<MagicBoxModel>.Instance.GetSaveWishRecord();
        if (string.IsNullOrEmpty(saveStr))
        {
            return retStr;
        }
        // Rendered oldest first, cells separated by newlines. Each cell becomes its formatted
        // time, a newline, then the item's color name, 'x' and the count; for example, "1001:5:T"
        // gives T's date string, a newline, the color name for 1001 and "x5".
        List<string> saveCells = saveStr.Split(analysisTab).ToList();
        for (int i = 0; i < saveCells.Count; i++)
        {
            string[] cellFields = saveCells[i].Split(analysisOne);
            int itemId = int.Parse(cellFields[0]);
            int itemNum = int.Parse(cellFields[1]);
            int time = int.Parse(cellFields[2]);
            string strTime = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(time);
            string color = Singleton<UIHelper>.Instance.GetItemColorNameByItemId(itemId);
            string oneStr = strTime + "\n" + color + "x" + itemNum;
            if (string.IsNullOrEmpty(retStr))
            {
                retStr = oneStr;
            }
            else
            {
                retStr += "\n" + oneStr;
            }
        }
        return retStr;
    }
    public void SetSaveOneWishRecord(int _itemId, int _num, int _time)
    {
        string curStr = GetSaveWishRecord();
        List<string> curCells = new List<string>();
        if (!string.IsNullOrEmpty(curStr))
        {
            curCells = curStr.Split(analysisTab).ToList();
        }
        string upStr = GetRecordOneStr(_itemId, _num, _time);
        curCells.Add(upStr);
        // Only one cell is dropped per call, so once the history reaches RecordMax (100) it stays
        // there, losing its oldest entry each time.
        if (curCells.Count > RecordMax)
        {
            curCells.RemoveAt(0);
        }
        string endStr = "";
        for (int i = 0; i < curCells.Count; i++)
        {
            if (!string.IsNullOrEmpty(endStr))
            {
                endStr = endStr + analysisTab + curCells[i];
            }
            else
            {
                endStr = curCells[i];
            }
        }
        // Save writes to disk immediately, once per recorded item.
        PlayerPrefs.SetString(ConvertSaveKey(), endStr);
        PlayerPrefs.Save();
    }
    public string GetRecordOneStr(int _itemId, int _num, int _time)
    {
        return _itemId + analysisOne + _num + analysisOne + _time;
    }
    #endregion

    public bool CheckRedDot()
    {
        bool showRedPoint = false;
        if (!IsOpen())
        {
            return showRedPoint;
        }
        // Uses the first open row, the one with the highest activityID, for MaxBuy and Cost.
        TreviAwardMeta meta = GetCurCfg()[0] as TreviAwardMeta;
        int toDayCount = GetToDayCount();
        int maxCount = meta.MaxBuy;
        // Once today's draws reach MaxBuy, no red point shows, whatever else is pending.
        if (toDayCount >= maxCount)
        {
            return showRedPoint;
        }
        if (!showRedPoint)
        {
            if (HaveFreeTime())
            {
                showRedPoint = true;
            }
        }
        if (!showRedPoint)
        {
            // Any cumulative threshold reached by the total draw count that has no state in
            // drawStates lights the point. For example, a total of 12 with thresholds 10 and 20
            // and no state for 10 gives true.
            int count = GetTotalCount();
            List<IMeta> metas = GetCurAllTotalAwards();
            for (int i = 0; i < metas.Count; i++)
            {
                TreviTotalAwardMeta totalMeta = metas[i] as TreviTotalAwardMeta;
                if (!IsPrayDrawStateGot(totalMeta.Count))
                {
                    if (count >= totalMeta.Count)
                    {
                        showRedPoint = true;
                        break;
                    }
                }
            }
        }
        if (!showRedPoint)
        {
            // The cost item ID is the first ':' field of Cost; owning at least one of that item
            // lights the point.
            int costId = int.Parse(meta.Cost.Split(":")[0]);
            if (Singleton<ItemModel>.Instance.CheckItemCount(costId, 1, false))
            {
                showRedPoint = true;
            }
        }
        return showRedPoint;
    }
    public override void Dispose()
    {

    }
}
