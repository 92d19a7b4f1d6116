/*
 * Loads the buff combination table into a dictionary keyed by id. Rows that repeat an id or fail
 * to parse are logged and skipped, so one bad row does not stop the rest of the load.
 */
using System;
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：buff组合数据库访问对象类
// 内容：
/************************************************************************************/
public class BuffCombinationDao : DaoBase
{
    public Dictionary<long, BuffCombinationMeta> _dictData = new Dictionary<long, BuffCombinationMeta>();
    public BuffCombinationDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.BuffCombinationDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                try
                {
                    BuffCombinationMeta meta = new BuffCombinationMeta();
                    meta.Init(jd[i]);
                    // On a repeated id the first row stays in the dictionary and only an error is
                    // logged.
                    if (_dictData.ContainsKey(meta.id))
                    {
                        Logger.LogError($"BuffCombinationMeta 配置id重复{ meta.id }");
                    }
                    else
                    {
                        _dictData.Add(meta.id, meta);
                    }
                }
                catch (Exception)
                {
                    // Any exception from Init or Add lands here. The row's raw Id is read from the
                    // JSON because the meta may not have been filled in.
                    Logger.LogError($"BuffCombinationMeta 配置解析错误id{jd[i]["Id"]}");
                }
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The int key is widened to long, and a missing id returns null.
        long keyLong = key;
        BuffCombinationMeta ret = null;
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
