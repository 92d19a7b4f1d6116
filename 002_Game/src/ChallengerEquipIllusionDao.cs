/*
 * Loads the challenger equipment illusion table into a dictionary keyed by one int packed from
 * job, grade and illusion level. It answers lookups by that packed key and a full listing. The
 * public ConvertId lets callers build matching keys.
 */
using System.Collections.Generic;
using LitJson;
/************************************************************************************/
// 类型：挑战者装备幻化数据库访问对象类
// 内容：
/************************************************************************************/
public class ChallengerEquipIllusionDao : DaoBase
{
    //挑战者装备幻化数据库，以职业+阶数+幻化等级为key存储数据
    public Dictionary<int, ChallengerEquipIllusionMeta> _dictData = new Dictionary<int, ChallengerEquipIllusionMeta>();
    public ChallengerEquipIllusionDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.ChallengerEquipIllusionDB);
        if (jd != null)
        {
            int count = jd.Count;
            for (int i = 0; i < count; i++)
            {
                ChallengerEquipIllusionMeta meta = new ChallengerEquipIllusionMeta();
                meta.Init(jd[i]);

                int convertId = ConvertId(meta.Job, meta.Grade, meta.IllusionLv);
                // Each job/grade/illusion-level triple must be unique, because Add throws on a
                // repeat.
                _dictData.Add(convertId, meta);
            }
        }
    }

    /// <summary>
    /// Computes job + grade * 10 + illusionLv * 1000. For example, job 2, grade 7 and illusion
    /// level 3 give 3072. job must stay below 10 and grade below 100 to keep the fields apart.
    /// </summary>
    public static int ConvertId(int job, int grade,int illusionLv)
    {
        return job + grade * 10 + illusionLv * 1000;
    }

    /// <summary>
    /// Reverses ConvertId. For example, 3072 gives illusionLv 3, then grade 7 from the remaining
    /// 72, then job 2.
    /// </summary>
    private string ParseId(int id)
    {
        int illusionLv = id / 1000;
        id -= illusionLv * 1000;

        int grade = id / 10;
        id -= grade * 10;

        int job = id;

        return $"{{job:{job},grade:{grade},illusionLv:{illusionLv}}}";
    }

    public override IMeta Query(int key)
    {
        ChallengerEquipIllusionMeta ret = null;
        // A packed key with no row leaves ret null.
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
