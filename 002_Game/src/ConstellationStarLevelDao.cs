/*
 * Loads star-level rows into a map whose key packs constellation type, star index and star level
 * into one number. It also records the largest StarLevel seen. Query expects the caller to pass
 * that packed number. The cost, property and per-constellation lookups instead scan every value
 * and compare the three fields, so they need no knowledge of the packing.
 */
using System.Collections.Generic;
public class ConstellationStarLevelDao : DaoBase
{
    /// <summary>
    /// This field is static, so all instances share it and it only grows. It starts at 0, so a
    /// missing or empty table leaves it 0.
    /// </summary>
    public static int _maxStarLevel = 0;
    public Dictionary<long, ConstellationStarLevelMeta> _dictData = new Dictionary<long, ConstellationStarLevelMeta>();
    public ConstellationStarLevelDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.ConstellationStarLevelDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                ConstellationStarLevelMeta meta = new ConstellationStarLevelMeta();
                meta.Init(db[i]);
                if (_maxStarLevel < meta.StarLevel)
                {
                    _maxStarLevel = meta.StarLevel;
                }
                // For type 3, star 2, level 5 the key is 3*10000 + 2*1000 + 5 = 32005.
                var idx = ConvertId(meta.ConstellationType, meta.StarIndex, meta.StarLevel);

                // The packing keeps the fields apart only while StarIndex is below 10 and
                // StarLevel below 1000. Outside that range, (1, 10, 0) and (2, 0, 0) both give
                // 20000, and Add throws on the second.
                _dictData.Add(idx, meta);
            }
        }
    }

    private int ConvertId(int ConstellationType, int StarIndex, int StarLevel)
    {
        return ConstellationType * 10000 + StarIndex * 1000 + StarLevel;
    }

    public override IMeta Query(int key)
    {
        // ConvertId is private, so a caller must build the packed key itself. An unknown key
        // returns null.
        long key2 = key;
        ConstellationStarLevelMeta value;
        _dictData.TryGetValue(key2, out value);
        return value;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            metas.Add(item);
        }
        return metas;
    }

    public string GetStarUpCost(int constellationType, int starIndex, int starLevel)
    {
        // This is a linear scan, and the first row matching all three fields is returned.
        foreach (var item in _dictData.Values)
        {
            ConstellationStarLevelMeta meta = item;
            if (meta.ConstellationType == constellationType && meta.StarIndex == starIndex && meta.StarLevel == starLevel)
            {
                return meta.StarUpCost;
            }
        }
        // An empty string stands for no match, so a caller cannot tell a missing row from a row
        // whose cost is empty.
        return string.Empty;
    }

    public string GetAddProperty(int constellationType, int starIndex, int starLevel)
    {
        foreach (var item in _dictData.Values)
        {
            ConstellationStarLevelMeta meta = item;
            if (meta.ConstellationType == constellationType && meta.StarIndex == starIndex && meta.StarLevel == starLevel)
            {
                return meta.AddProperty;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns every level of every star for the constellation, in map order.
    /// </summary>
    public List<ConstellationStarLevelMeta> GetMetasByConstellationId(int constellationId)
    {
        List<ConstellationStarLevelMeta> resultMetas = new List<ConstellationStarLevelMeta>();
        foreach (var item in _dictData.Values)
        {
            ConstellationStarLevelMeta meta = item;
            if (meta.ConstellationType == constellationId)
            {
                resultMetas.Add(meta);
            }
        }
        return resultMetas;
    }
}
