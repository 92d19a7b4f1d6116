/*
 * Loads the challenger equipment evolution table into a dictionary keyed by Grade, so each grade
 * maps to exactly one row. It serves lookups by grade and a full listing.
 */
using System.Collections.Generic;
using LitJson;
/************************************************************************************/
// 类型：挑战者装备进化成功率数据库访问对象类
// 内容：
/************************************************************************************/
public class ChallengerEquipEvolutionDao : DaoBase
{
    //挑战者装备进化成功率数据库，以等级字段为key存储数据
    public Dictionary<int, ChallengerEquipEvolutionMeta> _dictData = new Dictionary<int, ChallengerEquipEvolutionMeta>();
    public ChallengerEquipEvolutionDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.ChallengerEquipEvolutionDB);
        if (jd != null)
        {
            int count = jd.Count;
            for (int i = 0; i < count; i++)
            {
                ChallengerEquipEvolutionMeta meta = new ChallengerEquipEvolutionMeta();
                meta.Init(jd[i]);

                // A repeated Grade throws from Dictionary.Add and stops the constructor.
                _dictData.Add(meta.Grade, meta);
            }
        }
    }

    /// <summary>
    /// 从数据库里查询某种数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public override IMeta Query(int key)
    {
        ChallengerEquipEvolutionMeta ret = null;
        // A grade with no row returns null.
        _dictData.TryGetValue(key, out ret);

        return ret;
    }

    public override List<IMeta> QueryAll()
    {
        // Builds a new list on each call, holding the cached meta objects in dictionary order.
        List<IMeta> ret = new List<IMeta>();
        foreach (var value in _dictData.Values)
        {
            ret.Add(value);
        }

        return ret;
    }
}
