/*
 * Loads the candy gift table keyed by a combined activity-and-row id. Rows are looked up from a
 * GameData holding actId and id. QueryAllOpened lists the rows open on the current server day, and
 * it locks onto the first activity that has an open row, so its result holds rows of one activity
 * only.
 */
using System;
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：庆典糖果获取数据库访问对象类
// 内容：
/************************************************************************************/
public class CandyGiftDao : DaoBase
{
    public Dictionary<long, CandyGiftMeta> _dictData = new Dictionary<long, CandyGiftMeta>();
    public CandyGiftDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.CandyGiftDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                CandyGiftMeta meta = new CandyGiftMeta();
                meta.Init(jd[i]);

                // The combined key lets the same ID appear under different activities, but each
                // ActivityID/ID pair must still be unique or Add throws.
                long convertId = ConvertId(meta.ActivityID, meta.ID);
                _dictData.Add(convertId, meta);
            }
        }
    }
    /// <summary>
    /// Returns actId * 1000 + id. For example, activity 12 and row 5 give 12005. id must stay below
    /// 1000 to keep activities apart.
    /// </summary>
    private long ConvertId(int actId, int id)
    {
        return actId * 1000 + id;
    }

    public IMeta Query(object key)
    {
        // key must be a GameData whose "actId" and "id" entries convert to int.
        GameData param = (GameData)key;
        long actId = ConvertId((int)param["actId"], (int)param["id"]);
        CandyGiftMeta ret = null;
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

    public List<CandyGiftMeta> QueryAllOpened()
    {
        List<CandyGiftMeta> res = new List<CandyGiftMeta>();
        List<IMeta> metaList = QueryAll();

        int curOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        // A value of 0 means no activity has been chosen yet. The first row that passes the day
        // check sets it, and after that only rows of that activity are considered. Which activity
        // wins depends on dictionary enumeration order.
        int actId = 0;
        for (int i = 0; i < metaList.Count; i++)
        {
            CandyGiftMeta taotaoBuyMeta = metaList[i] as CandyGiftMeta;
            if (actId == 0 || taotaoBuyMeta.ActivityID == actId)
            {
                // "a|b" means open from day a up to but not including day b. For example, "3|10"
                // accepts days 3 to 9.
                if (taotaoBuyMeta.OpendayStart.Contains("|"))
                {
                    string[] days = taotaoBuyMeta.OpendayStart.Split("|");
                    if (curOpenDay < int.Parse(days[1]) && curOpenDay >= int.Parse(days[0]))
                    {
                        res.Add(taotaoBuyMeta);
                        actId = taotaoBuyMeta.ActivityID;
                    }
                }
                else
                {
                    // A value with no bar is a start day with no end, so any later open day
                    // passes.
                    if (curOpenDay >= int.Parse(taotaoBuyMeta.OpendayStart))
                    {
                        res.Add(taotaoBuyMeta);
                        actId = taotaoBuyMeta.ActivityID;
                    }
                }
            }
        }
        return res;
    }
}
