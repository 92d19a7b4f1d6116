/*
 * Loads equipment vibration rows once at construction into a dictionary keyed by VibrationLv,
 * serving lookups by vibration level and a full listing.
 */
using System.Collections.Generic;
using LitJson;

public class EquipVibrationDao : DaoBase
{
    public Dictionary<long, EquipVibrationMeta> _dictData = new Dictionary<long, EquipVibrationMeta>();

    public EquipVibrationDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EquipVibrationDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EquipVibrationMeta meta = new EquipVibrationMeta();
                meta.Init(jd[i]);
                // Add throws on a repeated VibrationLv, so each level may appear only once.
                _dictData.Add(meta.VibrationLv, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        EquipVibrationMeta meta;
        // The int key widens to long; a missing level returns null.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EquipVibrationMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
