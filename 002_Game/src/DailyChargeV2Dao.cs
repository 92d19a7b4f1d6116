/*
 * Loads rows keyed by group id and reward, skipping and logging duplicates the same way as the
 * first charge table. QueryAll applies its filters in order. The current season must be in the
 * row's SeasonRange, and the server must not have opened after the row's OpenTimevalue. Rows timed
 * by server day are dropped after season 1, and finally the activity window must be open now.
 */
using System.Collections.Generic;
public class DailyChargeV2Dao : DaoBase
{
    public Dictionary<int, DailyChargeV2Meta> _dictData = new Dictionary<int, DailyChargeV2Meta>();
    public DailyChargeV2Dao()
    {
        var db = DaoManager.Instance.GetDB(DBName.DailyChargeV2DB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                DailyChargeV2Meta meta = new DailyChargeV2Meta();
                meta.Init(db[i]);
                // Reward must parse as an int or the load throws. Group 4 with reward 12 gives
                // 400012.
                int ID = ConvertId(meta.GroupID, int.Parse(meta.Reward));
                if (_dictData.ContainsKey(ID))
                {
                    Logger.LogError(string.Format("配置表DailyCharge的key(GroupID&&Reward) 重复 请检查配置 >> GroupID:{0},Reward:{1} << ", meta.GroupID, meta.Reward));
                }
                else
                {
                    // The same key is recomputed here, so the stored key equals ID.
                    _dictData.Add(ConvertId(meta.GroupID, int.Parse(meta.Reward)), meta);
                }

            }
        }
    }

    public int ConvertId(int groupId, int reward)
    {
        return groupId * 100000 + reward;

    }
    public override IMeta Query(int key)
    {
        DailyChargeV2Meta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        DailyChargeV2Meta meta = null;
        int start = 0;
        int end = 0;
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        // Read once before the loop and compared against each row's converted timestamp.
        int serverOpenTime = TimeManager.Instance.GetServerOpenDayTime();
        foreach (var item in _dictData.Values)
        {
            meta = item;
            //检查赛季范围
            if (!meta.SeasonRange.Contains(curSeason))
                continue;
            //检查开服时间 开服时间在该时间之前不开启
            if (!string.IsNullOrEmpty(meta.OpenTimevalue))
            {
                var openTime = TimeManager.Instance.ConvertDateStrToStamp(meta.OpenTimevalue);
                // A server opened at stamp 1200 skips a row whose OpenTimevalue converts to 1000.
                // An empty OpenTimevalue bypasses this check.
                if (serverOpenTime > openTime)
                    continue;
            }

            var skipForSeason = false;
            if (meta.timetype == EnumTimeType.OpenServerDay || meta.timetype == EnumTimeType.ServerDayRange)
            {
                // Rows timed by server day survive only while the current season is 1.
                skipForSeason = curSeason > 1;
            }
            if (!skipForSeason)
            {
                // start and end are reused, and this call refills them for each row.
                TimeManager.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref start, ref end);
                if (TimeManager.Instance.CheckActivityIsOpen(start, end))
                {
                    metas.Add(meta);
                }
            }
        }
        return metas;
    }

}
