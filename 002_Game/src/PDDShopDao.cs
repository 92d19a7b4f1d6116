/*
 * Loads shop rows and groups them into lists keyed by ShopId, keeping table order inside each
 * list. QueryByShopId returns a whole group, while Query by row ID has to scan every group.
 */
using System.Collections.Generic;
using LitJson;
public class PDDShopDao : DaoBase
{
    public Dictionary<int, List<PDDShopMeta>> _dictData = new Dictionary<int, List<PDDShopMeta>>();

    public PDDShopDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PDDShopDB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PDDShopMeta();
                meta.Init(json[i]);
                // The first row seen for a shop creates its list, and later rows with the same
                // ShopId append to it.
                if (!_dictData.ContainsKey(meta.ShopId))
                {
                    _dictData.Add(meta.ShopId, new List<PDDShopMeta>());
                }
                _dictData[meta.ShopId].Add(meta);
            }
        }
    }

    /// <summary>
    /// Linear scan over all groups that returns the first row whose ID matches, or null.
    /// </summary>
    public override IMeta Query(int key)
    {
        foreach (var metaList in _dictData.Values)
        {
            for (int i = 0; i < metaList.Count; i++)
            {
                var meta = metaList[i];
                if (meta.ID == key)
                {
                    return meta;
                }
            }
        }
        return null;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var metaList in _dictData.Values) queryAllResult.AddRange(metaList);
        return queryAllResult;
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes this cache. Returns null
    /// for an unknown shop.
    /// </summary>
    public List<PDDShopMeta> QueryByShopId(int shopId)
    {
        List<PDDShopMeta> meta = null;
        _dictData.TryGetValue(shopId, out meta);
        return meta;
    }
}
