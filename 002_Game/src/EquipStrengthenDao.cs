/*
 * Loads equipment strengthen rows keyed by the ID read from each row. GetKey composes grade,
 * strengthen level and slot into one int, which finds a row only when the table's IDs follow the
 * same layout.
 */
using System.Collections.Generic;
using LitJson;

public class EquipStrengthenDao : DaoBase
{
    public Dictionary<int, EquipStrengthenMeta> _dictData = new Dictionary<int, EquipStrengthenMeta>();

    public EquipStrengthenDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EquipStrengthenDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EquipStrengthenMeta meta = new EquipStrengthenMeta();
                meta.Init(jd[i]);
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    public static int GetKey(int grade, int equipStrengthLv, int equipPos)
    {
        // Example: grade 2, level 15, position 3 give 21503. Level and position must each stay
        // within 0..99, or keys from different inputs overlap.
        return (grade * 10000 + equipStrengthLv * 100 + equipPos);
    }

    public override IMeta Query(int key)
    {
        EquipStrengthenMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EquipStrengthenMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
