/*
 * Loads the candy reward table keyed by activity and row id, and looks rows up from a GameData
 * with actId and id. QueryAllOpened lists the rows open on the current server day, sorted by their
 * Sort field. That filter can be pinned to one activity, or left to lock onto the first activity
 * with an open row.
 */
using System;
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：庆典糖果奖励数据库访问对象类
// 内容：
/************************************************************************************/
public class CandyRewardDao : DaoBase
{
    public Dictionary<long, CandyRewardMeta> _dictData = new Dictionary<long, CandyRewardMeta>();
    public CandyRewardDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.CandyRewardDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                CandyRewardMeta meta = new CandyRewardMeta();
                meta.Init(jd[i]);

                // The ActivityID/ID pair must be unique, or Add throws.
                long convertId = ConvertId(meta.ActivityID, meta.ID);
                _dictData.Add(convertId, meta);
            }
        }
    }
    /// <summary>
    /// Returns actId * 1000 + id. For example, activity 7 and row 21 give 7021.
    /// </summary>
    private long ConvertId(int actId, int id)
    {
        return actId * 1000 + id;
    }
    public IMeta Query(object key)
    {
        // key must be a GameData carrying "actId" and "id" values that convert to int.
        GameData param = (GameData)key;
        long actId = ConvertId((int)param["actId"], (int)param["id"]);
        CandyRewardMeta ret = null;
        _dictData.TryGetValue(actId, out ret);

        return ret;
    }
    public override List<IMeta> QueryAll()
    {
        List<IMeta> ret = new List<IMeta>();
        foreach (var value in _dictData.Values)
        {
            ret.Add(value);
        }

        return ret;
    }

    /// <summary>
    /// With actId 0, the first row that passes the day check fixes actId, and rows of other
    /// activities are skipped after that. A nonzero actId restricts the search from the start.
    /// </summary>
    public List<CandyRewardMeta> QueryAllOpened(int actId = 0)
    {
        List<CandyRewardMeta> res = new List<CandyRewardMeta>();
        List<IMeta> metaList = QueryAll();

        int curOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        for (int i = 0; i < metaList.Count; i++)
        {
            CandyRewardMeta candyRewardMeta = metaList[i] as CandyRewardMeta;
            if (actId == 0 || candyRewardMeta.ActivityID == actId)
            {
                // "a|b" accepts days from a to b - 1. For example, "1|8" includes day 7 but not
                // day 8. A value with no bar is only a start day.
                if (candyRewardMeta.OpendayStart.Contains("|"))
                {
                    string[] days = candyRewardMeta.OpendayStart.Split("|");
                    if (curOpenDay < int.Parse(days[1]) && curOpenDay >= int.Parse(days[0]))
                    {
                        res.Add(candyRewardMeta);
                        actId = candyRewardMeta.ActivityID;
                    }
                }
                else
                {
                    if (curOpenDay >= int.Parse(candyRewardMeta.OpendayStart))
                    {
                        res.Add(candyRewardMeta);
                        actId = candyRewardMeta.ActivityID;
                    }
                }
            }
        }
        // Sorts by ascending Sort. List.Sort is not stable, so rows with equal Sort values have no
        // fixed order.
        res.Sort((CandyRewardMeta a, CandyRewardMeta b) =>
        {
            return a.Sort.CompareTo(b.Sort);
        });
        return res;
    }
}
