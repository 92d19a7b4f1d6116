/*
 * Loads the territory war shop table keyed by season and goods id combined. Callers use the public
 * ConvertId to build the key that Query expects.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
public class TerritoryWarShopDao : DaoBase
{
    public Dictionary<int, TerritoryWarShopMeta> _dictData = new Dictionary<int, TerritoryWarShopMeta>();
    public TerritoryWarShopDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TerritoryWarShopDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TerritoryWarShopMeta meta = new TerritoryWarShopMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.SeasonId, meta.GoodsId), meta);
            }
        }
    }

    public static int ConvertId(int season, int goodsId)
    {
        // Example: season 2, goods 301 gives 2000301. Goods ids must stay below 1000000 for keys
        // to stay unique. Large seasons overflow int.
        return season * 1000000 + goodsId;
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TerritoryWarShopMeta result);
        return result;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            list.Add(item);
        }
        return list;
    }

}
