///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MarketShopDao : DaoBase
{
    public Dictionary<long, MarketShopMeta> _dictData = new Dictionary<long, MarketShopMeta>();

    public MarketShopDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MarketShopDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MarketShopMeta meta = new MarketShopMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.ShopID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        long index = key;
        MarketShopMeta ret;
        _dictData.TryGetValue(index, out ret);
        return ret;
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
