/*
 * Loads the buff table into a dictionary keyed by buff Id. Alongside it, the code builds an index
 * from each nonzero AttributeBuff value to the first buff that carries that value. Errors for a
 * row are caught and logged, and the load moves on to the next row.
 */
using System;
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：buff数据库访问对象类
// 内容：
/************************************************************************************/
public class BuffDao : DaoBase
{
    public Dictionary<int, BuffMeta> _dictData = new Dictionary<int, BuffMeta> ();
    /// <summary>
    /// Maps an AttributeBuff value to one buff. When several buffs share a value, the first one
    /// loaded is kept.
    /// </summary>
    public Dictionary<int, BuffMeta> _dictAttributeBuffData = new Dictionary<int, BuffMeta>();
    public BuffDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.BuffDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                BuffMeta meta = new BuffMeta();
                try
                {
                    meta.Init(jd[i]);
                    // A repeated Id throws here, so that row never reaches the attribute index,
                    // and the catch below logs it.
                    _dictData.Add(meta.Id, meta);
                
                    // An AttributeBuff of 0 marks a buff with no attribute link, so it is not
                    // indexed.
                    if (meta.AttributeBuff != 0 && !_dictAttributeBuffData.ContainsKey(meta.AttributeBuff))
                    {
                        _dictAttributeBuffData.Add(meta.AttributeBuff, meta);
                    }
                }
                catch (Exception)
                {
                    Logger.LogError("buffMeta配置解析错误id： " + ((int)jd[i]["Id"]).ToString());
                }
            }
        }
    }

    public override IMeta Query(int key)
    {
        BuffMeta ret = null;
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

    /// <summary>
    /// Returns the cached dictionary itself, not a copy, so callers see and can change the stored
    /// index.
    /// </summary>
    public Dictionary<int, BuffMeta> GetAttributeBuffData() 
    { 
        return _dictAttributeBuffData; 
    }
}
