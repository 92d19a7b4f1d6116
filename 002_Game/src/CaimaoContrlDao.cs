/*
 * Loads the Caimao control table into a dictionary keyed by GroupId. It serves lookups by group
 * and a full listing, and all rows are read in the constructor.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：基金活动控制数据库访问对象类
// 内容：
/************************************************************************************/
public class CaimaoContrlDao : DaoBase
{
    public Dictionary<int, CaimaoContrlMeta> _dictData = new Dictionary<int, CaimaoContrlMeta>();
    public CaimaoContrlDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.CaimaoContrlDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                CaimaoContrlMeta meta = new CaimaoContrlMeta();
                meta.Init(jd[i]);

                // GroupId must be unique per row, because a repeat throws from Dictionary.Add.
                _dictData.Add(meta.GroupId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        CaimaoContrlMeta ret = null;
        // An unknown group leaves ret null, and that null is returned.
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
