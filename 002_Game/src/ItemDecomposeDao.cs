/*
 * Loads ItemDecomposeDB rows into ItemDecomposeMeta objects keyed by one int packed from grade,
 * quality, strengthen level and equipment position; ConvertId builds keys for Query, and ParseId
 * unpacks them into text.
 */
using System.Collections.Generic;

public class ItemDecomposeDao : DaoBase
{
    public Dictionary<int, ItemDecomposeMeta> _dictData = new Dictionary<int, ItemDecomposeMeta>();

    public ItemDecomposeDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.ItemDecomposeDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                ItemDecomposeMeta meta = new ItemDecomposeMeta();
                meta.Init(db[i]);
                // EquipPos is stored as text and parsed here, so a non-numeric value makes
                // int.Parse throw during loading.
                _dictData.Add(ConvertId(meta.Grade, meta.Quality, meta.StrengthenLv, int.Parse(meta.EquipPos)), meta);
            }
        }

    }

    public static int ConvertId(int grade, int quality, int strengthLv, int equipPos)
    {
        // Grade 3, quality 4, level 15 and position 2 give 341502. Quality must stay within 0–9,
        // and level and position within 0–99, for keys to stay distinct.
        return grade * 100000 + quality * 10000 + strengthLv * 100 + equipPos;
    }

    private string ParseId(int id)
    {
        int grade = id / 100000;
        id -= grade * 100000;

        int quality = id / 10000;
        id -= quality * 10000;

        int strengthLv = id / 100;
        id -= strengthLv * 100;

        int equipPos = id;

        return string.Format("{{grade:{0},quality{1},strengthLv:{2},equipPos:{3}}}", grade, quality, strengthLv, equipPos);
    }


    public override IMeta Query(int key)
    {
        ItemDecomposeMeta val = null;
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
