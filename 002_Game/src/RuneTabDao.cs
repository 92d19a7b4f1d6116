/*
 * Loads the rune tab table into a dictionary keyed by Id. GetConformLvMetaCount also compares each
 * tab's unlock level with the hero's current level from HeroModel.
 */
using System.Collections.Generic;

public class RuneTabDao : DaoBase
{
    public Dictionary<long, RuneTabMeta> _dictData = new Dictionary<long, RuneTabMeta>();

    public RuneTabDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RuneTabDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RuneTabMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.Id, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        // The int key is widened to the dictionary's long key type.
        long iKey = key;

        RuneTabMeta meta = null;
        _dictData.TryGetValue(iKey, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }

    /// <summary>
    /// Counts the tabs whose UnlockLv is at or below the hero's level. For example, with unlock
    /// levels 1, 10 and 30 and a hero at level 10, the count is 2. The count is 0 when the table is
    /// empty.
    /// </summary>
    public int GetConformLvMetaCount()
    {
        int count = 0;
        int selfLv = Singleton<HeroModel>.Instance.GetLevel();
        foreach (RuneTabMeta meta in _dictData.Values)
        {
            if (selfLv >= meta.UnlockLv)
                count++;
        }
        return count;
    }
}
