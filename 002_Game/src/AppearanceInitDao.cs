/*
 * Holds the initial appearance rows keyed by job and gender together, giving single-row and
 * full-table queries.
 */
using System.Collections.Generic;

public class AppearanceInitDao : DaoBase
{
    //外观表
    public Dictionary<int, AppearanceInitMeta> _dictData = new Dictionary<int, AppearanceInitMeta>();

    public AppearanceInitDao()
    {
        var db = Singleton<DaoManager>.Instance.GetDB(DBName.AppearanceInitDB);
        if (db != null)
        {
            for (int i = 0; i < db.Count; i++)
            {
                var meta = new AppearanceInitMeta();
                meta.Init(db[i]);

                int key = ConvertId(meta.Gender, meta.Job);

                // Add throws when two rows share the same job and gender.
                _dictData.Add(key, meta);
            }
        }
    }

    /// <summary>
    /// Arguments come gender first, but job fills the tens: gender 1 and job 3 give 31, and ParseId
    /// splits 31 back into job 3 and gender 1. Keys stay distinct only while gender is between 0
    /// and 9.
    /// </summary>
    public static int ConvertId(int gender, int job)
    {
        return job * 10 + gender;
    }

    string ParseId(int id)
    {
        int job = id / 10;
        id -= job * 10;

        int gender = id;

        return string.Format("{{gender:{0},job:{1}}}", gender, job);
    }

    public override IMeta Query(int key)
    {
        AppearanceInitMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }
    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }
}
