/*
 * Loads the challenger equipment awaken table into a dictionary keyed by one int packed from job,
 * star level and equipment slot. It answers lookups by that packed key and a full listing.
 * ConvertId is public so callers can build the key the same way.
 */
using System.Collections.Generic;
using LitJson;
/************************************************************************************/
// 类型：挑战者装备觉醒数据库访问对象类
// 内容：
/************************************************************************************/
public class ChallengerEquipAwakenDao : DaoBase
{
    //挑战者装备觉醒数据库，以职业+星级+装备部位为key存储数据
    public Dictionary<int, ChallengerEquipAwakenMeta> _dictData = new Dictionary<int, ChallengerEquipAwakenMeta>();
    public ChallengerEquipAwakenDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.ChallengerEquipAwakenDB);
        if (jd != null)
        {
            int count = jd.Count;
            for (int i = 0; i < count; i++)
            {
                ChallengerEquipAwakenMeta meta = new ChallengerEquipAwakenMeta();
                meta.Init(jd[i]);

                int convertId = ConvertId(meta.Job, meta.StarLevel, meta.EquipPos);
                // Each job/star/slot triple must be unique, because Add throws on a repeat.
                _dictData.Add(convertId, meta);
            }
        }
    }

    /// <summary>
    /// Computes job + starLv * 10 + equipPos * 1000. For example, job 3, star 5 and slot 2 give
    /// 2053. job must stay below 10 and starLv below 100 to keep the fields apart.
    /// </summary>
    public static int ConvertId(int job, int starLv, int equipPos)
    {
        return job + starLv * 10 + equipPos * 1000;
    }

    /// <summary>
    /// Reverses ConvertId. For example, 2053 gives equipPos 2, then starLv 5 from the remaining 53,
    /// then job 3.
    /// </summary>
    private string ParseId(int id)
    {
        int equipPos = id / 1000;
        id -= equipPos * 1000;

        int starLv = id / 10;
        id -= starLv * 10;

        int job = id;

        return $"{{job:{job},starLv:{starLv},equipPos:{equipPos}}}";
    }

    public override IMeta Query(int key)
    {
        ChallengerEquipAwakenMeta ret = null;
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
