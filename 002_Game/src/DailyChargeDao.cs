/*
 * Loads daily-charge rows keyed by group id and reward, skipping and logging duplicates, and
 * exposes the raw map through GetDictData. QueryAll returns only rows whose activity window
 * TimeManager reports open now. Before that check, it drops rows timed by server day once the
 * current season is past the first.
 */
using System.Collections.Generic;
public class DailyChargeDao : DaoBase
{
    public Dictionary<int, DailyChargeMeta> _dictData = new Dictionary<int, DailyChargeMeta>();
    public DailyChargeDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.DailyChargeDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                DailyChargeMeta meta = new DailyChargeMeta();
                meta.Init(db[i]);
                // Reward is parsed as an int, so a non-numeric value throws and stops the load.
                // Group 2 with reward 35 gives 200035.
                int ID = ConvertId(meta.GroupID, int.Parse(meta.Reward));
                // On a repeated key the first row stays and the later one is only logged.
                if(_dictData.ContainsKey(ID))
                {
                    Logger.LogError(string.Format("配置表DailyCharge的key(GroupID&&Reward) 重复 请检查配置 >> GroupID:{0},Reward:{1} << ",meta.GroupID,meta.Reward));
                }else
                {
                    _dictData.Add(ConvertId(meta.GroupID, int.Parse(meta.Reward)), meta);
                }

            }
        }
    }

    public int ConvertId(int groupId, int reward)
    {
        // Keys stay distinct only while reward is below 100000.
        return groupId * 100000 + reward;

    }
    public override IMeta Query(int key)
    {
        DailyChargeMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        DailyChargeMeta meta = null;
        int start = 0;
        int end = 0;
        int serverWeeNum = Singleton<SeasonModel>.Instance.GetCurSeason();
        foreach (var item in _dictData.Values)
        {
            meta = item;
            var isExcluded = false;
            // Rows timed by server open day are offered only in season 1. From season 2 on they
            // are excluded before any time check.
            if (meta.timetype == EnumTimeType.OpenServerDay || meta.timetype == EnumTimeType.ServerDayRange)
            {
                isExcluded = serverWeeNum > 1;
            }
            if (!isExcluded)
            {
                // start and end are shared across rows. This call overwrites both before each open
                // check.
                TimeManager.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref start, ref end);
                if (TimeManager.Instance.CheckActivityIsOpen(start, end))
                {
                    metas.Add(meta);
                }
            }
        }
        return metas;
    }

    public Dictionary<int, DailyChargeMeta> GetDictData()
    {
        return _dictData;
    }
}
