/*
 * Stores wing upgrade rows under a key that packs the wing index and the level. The key is built
 * by the public ConvertId, which callers also use for Query.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀技能效果升级数据Meta
public class WingUpgradeDao : DaoBase
{
    public Dictionary<int, WingUpgradeMeta> _dictData = new();
    public WingUpgradeDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingUpgradeDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingUpgradeMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.WingIdx, meta.Level), meta);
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
    /// Example: wing 12 at level 45 gives 1200045. Levels can go up to 99999 before they collide
    /// with the next wing.
    /// </summary>
    public static int ConvertId(int id, int level)
    {
        return level + id * 100000;
    }

    /// <summary>
    /// Inverse of ConvertId for display: 1200045 becomes {id:12,level:45}.
    /// </summary>
    private string ParseId(int key)
    {
        var id = key / 100000;
        key -= id * 100000;
        return string.Format("{{id:{0},level:{1}}}", id, key);
    }
}
