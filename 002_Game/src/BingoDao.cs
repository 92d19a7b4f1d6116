/*
 * Loads the Bingo table into a dictionary keyed by each row's ID. It serves single-row lookups and
 * a full listing, and the data is read once in the constructor.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：双骰子数据库访问对象类
// 内容：
/************************************************************************************/
public class BingoDao : DaoBase
{
    public Dictionary<int, BingoMeta> _dictData = new Dictionary<int, BingoMeta>();
    public BingoDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.BingoDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                BingoMeta meta = new BingoMeta();
                meta.Init(jd[i]);
                // ID must be unique, because Dictionary.Add throws on a repeat and the constructor
                // then fails.
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        BingoMeta ret = null;
        // An unknown ID leaves ret null, and that null is what the caller receives.
        _dictData.TryGetValue(key, out ret);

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
