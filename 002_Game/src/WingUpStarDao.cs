/*
 * Keeps wing star-up rows under one key packed from wing index and star. The public ConvertId
 * builds the key for Query, which returns null when the pair is absent.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀升星数据Meta
public class WingUpStarDao : DaoBase
{
    public Dictionary<int, WingUpStarMeta> _dictData = new();
    public WingUpStarDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingUpStarDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingUpStarMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.WingIdx, meta.WingStar), meta);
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
    /// Example: wing 7 at star 3 gives 703. A star of 100 or more would collide with the next wing.
    /// </summary>
    public static int ConvertId(int id, int wingStar)
    {
        return wingStar + id * 100;
    }

    /// <summary>
    /// Splits a key back for display: 703 becomes {id:7,wingStar:3}.
    /// </summary>
    private string ParseId(int key)
    {
        var id = key / 100;
        key -= id * 100;
        return string.Format("{{id:{0},wingStar:{1}}}", id, key);
    }
}
