/*
 * Loads the Caimao reward table into a dictionary keyed by Id. It serves lookups by id and a full
 * listing, and the data is read once in the constructor.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：基金赠送数据库访问对象类
// 内容：
/************************************************************************************/
public class CaimaoRewardDao : DaoBase
{
    public Dictionary<long, CaimaoRewardMeta> _dictData = new Dictionary<long, CaimaoRewardMeta>();
    public CaimaoRewardDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.CaimaoRewardDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                CaimaoRewardMeta meta = new CaimaoRewardMeta();
                meta.Init(jd[i]);

                // Id must be unique, because Dictionary.Add throws on a repeat.
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The int key is widened to long, and a missing id returns null.
        long keyLong = key;
        CaimaoRewardMeta ret = null;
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
}
