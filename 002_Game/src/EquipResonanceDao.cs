/*
 * Loads equipment resonance rows keyed by a combined id built from level segment and resonance
 * level. Query expects that combined id, so callers build it with the public ConvertId.
 */
using System.Collections.Generic;
using LitJson;

public class EquipResonanceDao : DaoBase
{
    public Dictionary<long, EquipResonanceMeta> _dictData = new Dictionary<long, EquipResonanceMeta>();

    public EquipResonanceDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EquipResonanceDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EquipResonanceMeta meta = new EquipResonanceMeta();
                meta.Init(jd[i]);
                // Two rows with the same segment and level give the same key, and Add then throws.
                _dictData.Add(ConvertId(meta.LevelSegment, meta.ResonanceLevel), meta);
            }
        }
    }

    public static int ConvertId(int levelSegment, int resonanceLevel)
    {
        // Example: segment 3 and level 7 give 307. Keys stay distinct only while resonanceLevel is
        // within 0..99; level 100 in segment 3 gives 400, the same key as segment 4, level 0.
        return levelSegment * 100 + resonanceLevel;
    }

    public override IMeta Query(int key)
    {
        EquipResonanceMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EquipResonanceMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
