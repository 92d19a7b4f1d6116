/*
 * Loads ornament compose rows from OrnamentComposeDB keyed by a combined item id and target star,
 * so callers build the Query key with ConvertId.
 */
using LitJson;
using System.Collections.Generic;


public class OrnamentComposeDao : DaoBase
{
    public Dictionary<int, OrnamentComposeMeta> _dictData = new Dictionary<int, OrnamentComposeMeta>();


    public OrnamentComposeDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.OrnamentComposeDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new OrnamentComposeMeta();
                meta.Init(jsonData[i]);
                // Rows with the same item and star produce the same key and make Add throw.
                _dictData.Add(ConvertId(meta.ItemIdx, meta.AscendingStar), meta);
            }
        }
    }

    /// <summary>
    /// 道具编号 * 100 + 星级
    /// </summary>
    /// <param name="ItemIdx"></param>
    /// <param name="star"></param>
    /// <returns></returns>
    public static int ConvertId(int ItemIdx, int star)
    {
        // Example: item 1205 at star 3 gives 120503; star must stay between 0 and 99 to keep keys
        // distinct.
        return ItemIdx * 100 + star;
    }

    /// <summary>
    /// Splits the key back by integer division, e.g. 120503 becomes "{ItemIdx:1205,star:3}".
    /// </summary>
    private string ParseId(int id)
    {
        int ItemIdx = id / 100;
        id -= ItemIdx * 100;
        int star = id;

        return string.Format("{{ItemIdx:{0},star:{1}}}", ItemIdx, star);
    }

    public override IMeta Query(int key)
    {
        OrnamentComposeMeta _out = null;
        _dictData.TryGetValue(key, out _out);
        return _out;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }
}
