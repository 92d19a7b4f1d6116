/*
 * Loads gold equipment strengthen rows from GoldEquipStrengthenDB, keyed by job, grade, strengthen
 * level and equipment slot packed into one int. Before each Add, loading checks whether the key is
 * already taken; on a clash it logs the clash and moves on, so one bad row does not abort the
 * table.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipStrengthen数据
/// </summary>
public class GoldEquipStrengthenDao : DaoBase
{
    public Dictionary<int, GoldEquipStrengthenMeta> _dictData = new Dictionary<int, GoldEquipStrengthenMeta>();

    public GoldEquipStrengthenDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipStrengthenDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipStrengthenMeta meta = new GoldEquipStrengthenMeta();
                meta.Init(jsonData[i]);
                // The first row with a given key is kept; later rows with the same key are logged
                // and dropped.
                if (_dictData.ContainsKey(ConvertId(meta.Job, meta.Grade, meta.StrengthenLevel, meta.EquipPos)))
                {
                    Logger.LogError(string.Format("键值冲突 Job{0} Grade{1} StrengthenLevel{2} EquipPos{3}", meta.Job, meta.Grade, meta.StrengthenLevel, meta.EquipPos));
                    continue;
                }
                _dictData.Add(ConvertId(meta.Job, meta.Grade, meta.StrengthenLevel, meta.EquipPos), meta);
            }
        }
    }

    public static int ConvertId(int job, int grade, int strengthLv, int equipPos)
    {
        // job takes the ones digit, grade the next two digits, strengthLv the next two (0-99), and
        // equipPos the hundred-thousands and above; job 2, grade 3, strengthLv 10 and equipPos 4
        // give 410032.
        return job + grade * 10 + strengthLv * 1000 + equipPos * 100000;
    }

    private string ParseId(int id)
    {
        // 410032 splits into equipPos 4, strengthLv 10, grade 3 and job 2.
        int equipPos = id / 100000;
        id = id - equipPos * 100000;
        int strengthLv = id / 1000;
        id = id - strengthLv * 1000;
        int grade = id / 10;
        id = id - grade * 10;
        int job = id;
        return string.Format("{{job:{0},grade:{1},strengthLv:{2},equipPos:{3}}}", job, grade, strengthLv, equipPos);
    }

    public override IMeta Query(int key)
    {
        GoldEquipStrengthenMeta meta;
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
