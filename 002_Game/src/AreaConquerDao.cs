/*
 * Builds two indexes over the area conquest table in one pass. _dictData maps each TargetId to its
 * row, and _dictListData groups the rows by Chapter. Query and QueryAll read the first index,
 * while QueryByChapter reads the second.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：区域征伐数据库访问对象类
// 内容：
/************************************************************************************/
public class AreaConquerDao : DaoBase
{
    public Dictionary<long, AreaConquerMeta> _dictData = new Dictionary<long, AreaConquerMeta>();
    /// <summary>
    /// Each chapter's list keeps its rows in table order, because rows are appended as they are
    /// read.
    /// </summary>
    public Dictionary<long, List<AreaConquerMeta>> _dictListData = new Dictionary<long, List<AreaConquerMeta>>();

    public AreaConquerDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.AreaConquerDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                AreaConquerMeta meta = new AreaConquerMeta();
                meta.Init(jd[i]);
                if (_dictListData.ContainsKey(meta.Chapter))
                {
                    _dictListData[meta.Chapter].Add(meta);
                }
                else
                {
                    _dictListData.Add(meta.Chapter, new List<AreaConquerMeta>() { meta });
                }
                // TargetId must be unique across the whole table, since Dictionary.Add throws on a
                // repeat.
                _dictData.Add(meta.TargetId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        long keyLong = key;
        AreaConquerMeta ret = null;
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
    /// Copies the chapter's cached list into a new list, so callers can change the result without
    /// touching the cache. An unknown chapter returns an empty list.
    /// </summary>
    public List<AreaConquerMeta> QueryByChapter(long key)
    {
        List<AreaConquerMeta> ret = new List<AreaConquerMeta>();
        if (_dictListData.TryGetValue(key, out List<AreaConquerMeta> find))
        {
            ret.AddRange(find);
        }
        return ret;
    }
}
