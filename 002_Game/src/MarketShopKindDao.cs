///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MarketShopKindDao : DaoBase
{
    public Dictionary<long, MarketShopKindMeta> _dictData = new Dictionary<long, MarketShopKindMeta>();

    public MarketShopKindDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MarketShopKindDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MarketShopKindMeta meta = new MarketShopKindMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.Marketid, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        long index = key;
        MarketShopKindMeta ret;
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
