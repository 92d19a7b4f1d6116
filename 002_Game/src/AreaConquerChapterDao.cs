/*
 * Loads the area conquest chapter table from DaoManager into a dictionary keyed by ChapterId. It
 * answers lookups by id, returns a full listing, or filters by season. All rows are read once in
 * the constructor, and the query methods only read the cached dictionary.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：区域征伐章节数据库访问对象类
// 内容：
/************************************************************************************/
public class AreaConquerChapterDao : DaoBase
{
    public Dictionary<long, AreaConquerChapterMeta> _dictData = new Dictionary<long, AreaConquerChapterMeta>();

    public AreaConquerChapterDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.AreaConquerChapterDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                AreaConquerChapterMeta meta = new AreaConquerChapterMeta();
                meta.Init(jd[i]);

                // Dictionary.Add throws on a repeated ChapterId, so the table must hold each
                // chapter id only once.
                _dictData.Add(meta.ChapterId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The int key is widened to long to match the dictionary's key type, and an unknown id
        // returns null.
        long keyLong = key;
        AreaConquerChapterMeta ret = null;
        _dictData.TryGetValue(keyLong, out ret);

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
    /// Scans every chapter and returns a fresh list of those whose Season equals seasonId. A season
    /// with no chapters yields an empty list, never null.
    /// </summary>
    public List<AreaConquerChapterMeta> QueryBySeason(int seasonId)
    {
        List<AreaConquerChapterMeta> ret = new List<AreaConquerChapterMeta>();
        foreach (var value in _dictData.Values)
        {
            if (value.Season == seasonId)
            {
                ret.Add(value);
            }
        }

        return ret;
    }
}
