/*
 * Loads gold equipment awaken rows from GoldEquipAwakenDB, indexes each by an int that packs job,
 * grade, star level and equipment slot, and answers lookups by that packed key.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipAwaken数据
/// </summary>
public class GoldEquipAwakenDao : DaoBase
{
    public Dictionary<int, GoldEquipAwakenMeta> _dictData = new Dictionary<int, GoldEquipAwakenMeta>();

    public GoldEquipAwakenDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipAwakenDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipAwakenMeta meta = new GoldEquipAwakenMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Job, meta.Grade, meta.StarLevel, meta.EquipPos), meta);
            }
        }
    }

    public static int ConvertId(int job, int grade, int starLv, int equipPos)
    {
        // job takes the ones digit, grade the next two digits, starLv the next two, and equipPos
        // the hundred-thousands and above; job 1, grade 3, starLv 5 and equipPos 2 give 205031. A
        // field wider than its digits would overlap the next field.
        return job + grade * 10 + starLv * 1000 + equipPos * 100000;
    }

    private string ParseId(int id)
    {
        // Undoes ConvertId from the top: 205031 gives equipPos 2, starLv 5, grade 3 and job 1.
        int equipPos = id / 100000;
        id = id - equipPos * 100000;
        int starLv = id / 1000;
        id = id - starLv * 1000;
        int grade = id / 10;
        id = id - grade * 10;
        int job = id;
        return string.Format("{{job:{0},grade:{1},starLv:{2},equipPos:{3}}}", job, grade, starLv, equipPos);
    }

    public override IMeta Query(int key)
    {
        GoldEquipAwakenMeta meta;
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
