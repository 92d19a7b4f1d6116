/*
 * Loads gold equipment refine rows from GoldEquipRefineDB keyed by job, grade and equipment slot
 * packed into one int, and answers lookups by that key.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipRefine数据
/// </summary>
public class GoldEquipRefineDao : DaoBase
{
    public Dictionary<int, GoldEquipRefineMeta> _dictData = new Dictionary<int, GoldEquipRefineMeta>();

    public GoldEquipRefineDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipRefineDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipRefineMeta meta = new GoldEquipRefineMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Job, meta.Grade, meta.EquipPos), meta);
            }
        }
    }

    public static int ConvertId(int job, int grade, int equipPos)
    {
        // job takes the ones digit, grade the tens and hundreds, and equipPos the thousands and
        // above; job 3, grade 2 and equipPos 5 give 5023.
        return job + grade * 10 + equipPos * 1000;
    }

    private string ParseId(int id)
    {
        // 5023 splits into equipPos 5, and the remaining 23 splits into grade 2 and job 3.
        int equipPos = id / 1000;
        id = id - equipPos * 1000;
        int grade = id / 10;
        id = id - grade * 10;
        int job = id;
        return string.Format("{{job:{0},grade:{1},equipPos:{2}}}", job, grade, equipPos);
    }

    public override IMeta Query(int key)
    {
        GoldEquipRefineMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            result.Add(meta);
        }
        return result;
    }
}
