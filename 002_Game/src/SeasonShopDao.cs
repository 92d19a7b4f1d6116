/*
 * Loads the season shop table from DaoManager at construction into a dictionary keyed by ShopID.
 * QueryAllBySeason picks out the items that belong to one season.
 */
using System.Collections.Generic;

public class SeasonShopDao : DaoBase
{
    public Dictionary<long, SeasonShopMeta> _dictData = new Dictionary<long, SeasonShopMeta>();

    public SeasonShopDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonShopDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonShopMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated ShopID, so each shop item needs its own id.
                _dictData.Add(meta.ShopID, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        // The int key is widened to the dictionary's long key type.
        long iKey = key;

        SeasonShopMeta meta = null;
        _dictData.TryGetValue(iKey, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }
    /// <summary>
    /// Scans every row and returns a new list of those whose SeasonId equals season. The list is
    /// empty when no row matches.
    /// </summary>
    public List<SeasonShopMeta> QueryAllBySeason(int season) //@
    {
        var list = new List<SeasonShopMeta>();
        foreach (SeasonShopMeta meta in _dictData.Values)
        {
            if (meta.SeasonId == season) list.Add(meta);
        }
        return list;
    }
}
