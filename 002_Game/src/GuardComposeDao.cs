/*
 * Loads GuardComposeDB rows into GuardComposeMeta objects keyed by a single int packed from
 * ItemIdx and AscendingStar; callers build the same key with the public ConvertId before calling
 * Query.
 */
using System.Collections.Generic;

public class GuardComposeDao : DaoBase
{
    public Dictionary<int, GuardComposeMeta> _dictData = new Dictionary<int, GuardComposeMeta>();

    public GuardComposeDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuardComposeDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuardComposeMeta meta = new GuardComposeMeta();
                meta.Init(db[i]);
                // Duplicate ItemIdx/star pairs make Add throw during construction.
                _dictData.Add(ConvertId(meta.ItemIdx, meta.AscendingStar), meta);
            }
        }

    }

    /// <summary>
    /// Packs two values into one key: ItemIdx 1234 and star 3 give 123403. Star must stay within
    /// 0–99 to keep keys distinct, and ItemIdx*100 must fit in an int.
    /// </summary>
    public static int ConvertId(int ItemIdx, int star)
    {
        return ItemIdx * 100 + star;
    }

    /// <summary>
    /// Reverses ConvertId into readable text, so 123403 becomes {ItemIdx:1234,star:3}.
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
        GuardComposeMeta val = null;
        _dictData.TryGetValue(key, out val);

        return val;
    }

    public override List<IMeta> QueryAll()
    {
        var list = new List<IMeta>();
        foreach (var val in _dictData.Values)
        {
            list.Add(val);
        }

        return list;
    }

}
