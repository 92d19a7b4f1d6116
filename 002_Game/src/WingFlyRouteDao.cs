/*
 * Loads fly routes into two indexes in one pass. One is keyed by route id and serves Query and
 * QueryAll. The other groups routes by their starting NPC, so GetNpcWingFlyRouteMetas can list
 * every route that starts at a given NPC.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀飞行路线数据Meta
public class WingFlyRouteDao : DaoBase
{
    public Dictionary<int, WingFlyRouteMeta> _dictData = new();
    public Dictionary<int, List<WingFlyRouteMeta>> _dictNpcData = new();
    public WingFlyRouteDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingFlyRouteDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingFlyRouteMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.FlyRouteID, meta);
  
                // Routes whose StartPointNPC is 0 are kept out of the NPC index.
                if (meta.StartPointNPC != 0)
                {
                    if(!_dictNpcData.TryGetValue(meta.StartPointNPC, out var _list))
                    {
                        _list = new();
                        _dictNpcData.Add(meta.StartPointNPC, _list);
                    }
                    _list.Add(meta);
                }
            }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out var data);
        return data;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        foreach (var item in _dictData.Values) metas.Add(item);
        return metas;
    }
    
    /// <summary>
    /// An unknown npcId gets an empty list that is stored and returned, so later calls get that
    /// same list. The returned list is always the stored one, so changing it changes the index.
    /// </summary>
    public List<WingFlyRouteMeta> GetNpcWingFlyRouteMetas(int npcId)
    {
        if (!_dictNpcData.TryGetValue(npcId, out var metas))
        {
            metas = new();
            _dictNpcData.Add(npcId, metas);
        }
        return metas;
    }
}
