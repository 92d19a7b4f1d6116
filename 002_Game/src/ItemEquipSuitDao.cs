/*
 * Loads ItemEquipSuitDB rows into ItemEquipSuitMeta objects stored by ItemIdx in a long-keyed
 * dictionary; Query widens its int key to long and returns the row or null.
 */
using System.Collections.Generic;

public class ItemEquipSuitDao : DaoBase
{
    public Dictionary<long, ItemEquipSuitMeta> _dictData = new Dictionary<long, ItemEquipSuitMeta>();

    public ItemEquipSuitDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.ItemEquipSuitDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                ItemEquipSuitMeta meta = new ItemEquipSuitMeta();
                meta.Init(db[i]);
                // Each ItemIdx may appear only once; a repeat makes Add throw.
                _dictData.Add(meta.ItemIdx, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        long key2 = key;

        ItemEquipSuitMeta val = null;
        _dictData.TryGetValue(key2, out val);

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
