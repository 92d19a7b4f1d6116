/*
 * Loads the bless get-way table into a dictionary keyed by its id field. Rows are available as an
 * IMeta by key, as an IMeta list, or as a typed list. Everything is read once in the constructor.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：祈愿获取途径数据库访问对象类
// 内容：
/************************************************************************************/
public class BlessGetWayDao : DaoBase
{
    public Dictionary<long, BlessGetWayMeta> _dictData = new Dictionary<long, BlessGetWayMeta>();
    public BlessGetWayDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.BlessGetWayDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                BlessGetWayMeta meta = new BlessGetWayMeta();
                meta.Init(jd[i]);

                // A repeated id makes Dictionary.Add throw.
                _dictData.Add(meta.id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The int key is widened to long, and a missing id returns null.
        long keyLong = key;
        BlessGetWayMeta ret = null;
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
    /// Returns a new list typed as BlessGetWayMeta, so callers need no cast. It holds the same
    /// cached objects that QueryAll returns.
    /// </summary>
    public List<BlessGetWayMeta> GetAllMetas()
    {
        List<BlessGetWayMeta> res = new List<BlessGetWayMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            res.Add((BlessGetWayMeta)meta);
        }

        return res;
    }
}
