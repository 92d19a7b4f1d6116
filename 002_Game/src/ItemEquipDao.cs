/*
 * Constructs one ItemEquipMeta per ItemEquipDB row and indexes it by ItemIdx; Query returns the
 * row for an item id or null, and QueryAll returns every row in a new list.
 */
using System.Collections.Generic;

public class ItemEquipDao : DaoBase
{
    public Dictionary<int, ItemEquipMeta> _dictData = new Dictionary<int, ItemEquipMeta>();

    public ItemEquipDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.ItemEquipDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                ItemEquipMeta meta = new ItemEquipMeta();
                meta.Init(db[i]);
                // Duplicate ItemIdx values make Add throw.
                _dictData.Add(meta.ItemIdx, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        ItemEquipMeta val = null;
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
