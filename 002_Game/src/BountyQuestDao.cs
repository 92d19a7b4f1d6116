/*
 * Loads the bounty daily quest table, where one row may list several comma-separated task ids.
 * Each row is expanded into one meta per task id, and each meta is keyed by that id.
 */
using System;
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：悬赏每日任务数据库访问对象类
// 内容：
/************************************************************************************/
public class BountyQuestDao : DaoBase
{
    public Dictionary<int, BountyQuestMeta> _dictData = new Dictionary<int, BountyQuestMeta>();
    public BountyQuestDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.BountyQuestDB);

        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                // For example, "101,102" splits into two ids, which gives two metas that share the
                // row's other fields.
                string[] idArr = ((string)jd[i]["Taskid"]).Split(",");   //Taskid 字段不是 int 类型。需要拆开生成 meta
                for (int j = 0; j < idArr.Length; j++)
                {
                    BountyQuestMeta meta = new BountyQuestMeta();
                    // Writes a single id back into the row before Init, so the meta reads just
                    // that id. The row itself is changed and keeps the last id after the loop.
                    jd[i]["Taskid"] = idArr[j];
                    meta.Init(jd[i]);
                    // The first row to define a task id wins, and later repeats are skipped
                    // without any log.
                    if (!_dictData.ContainsKey(Convert.ToInt32(meta.Taskid)))
                    {
                        _dictData.Add(Convert.ToInt32(meta.Taskid), meta);
                    }
                }
            }
        }
    }

    public override IMeta Query(int key)
    {
        int keyInt = key;
        BountyQuestMeta ret = null;
        _dictData.TryGetValue(keyInt, out ret);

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
