/*
 * Loads month award rows from MonthAwardDB, keeping only those whose SeasonId equals the season
 * SeasonModel reports at construction, and keys them by MonthType.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MonthAwardDao : DaoBase
{
    public Dictionary<int, MonthAwardMeta> _dictData = new Dictionary<int, MonthAwardMeta>();

    public MonthAwardDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.MonthAwardDB);
        if (null != jsonData)
        {
            MonthAwardMeta meta = null;
            try
            {
                // The season is read once, so SeasonModel must already hold the current season
                // before this object is built, and later season changes are not picked up.
                int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
                for (int i = 0; i < jsonData.Count; ++i)
                {
                    // Rows of other seasons are skipped without being parsed.
                    if ((int)jsonData[i]["SeasonId"] == curSeason)
                    {
                        meta = new MonthAwardMeta();
                        meta.Init(jsonData[i]);
                        _dictData.Add(meta.MonthType, meta);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including a duplicate MonthType, ends loading; rows added before it
                // stay in _dictData, and the error is logged instead of rethrown.
                Logger.LogError(string.Format("初始化配置(MonthAwardDB)失败 ID:{0}\n{1}", meta != null ? meta.MonthType : "null", ex.Message));
            }
        }
    }

    public override IMeta Query(int key)
    {
        MonthAwardMeta _out = null;
        _dictData.TryGetValue(key, out _out);
        return _out;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }
}
