/*
 * Groups trigger rows by DuplicateId at construction, keeping table order within each group. Query
 * takes a GameData holding duplicateId and state and returns the first row of that duplicate whose
 * Statues equals the state. GetTriggerMetasByStatus returns every such row. QueryAll is refused
 * with an error log and null.
 */
using System.Collections.Generic;
using LitJson;

public class DuplicateTriggerDao : DaoBase
{
    public Dictionary<int, List<DuplicateTriggerMeta>> _dictData = new Dictionary<int, List<DuplicateTriggerMeta>>();

    public DuplicateTriggerDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.DuplicateTriggerDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                DuplicateTriggerMeta meta = new DuplicateTriggerMeta();
                meta.Init(jd[i]);

                // The first row of a duplicate creates its list and later rows append to it, so
                // one duplicate can have many triggers.
                if(!_dictData.ContainsKey(meta.DuplicateId))
                {
                    _dictData.Add(meta.DuplicateId, new List<DuplicateTriggerMeta>() { meta });
                }
                else
                {
                    _dictData[meta.DuplicateId].Add(meta);
                }
            }
        }
    }

    public override IMeta Query(GameData key)
    {
        int duplicateId = (int)key["duplicateId"];
        int state = (int)key["state"];
        if (!_dictData.ContainsKey(duplicateId))
        {
            return null;
        }
        List<DuplicateTriggerMeta> metas = _dictData[duplicateId];
        // Rows are tried in table order, and the first whose Statues matches is returned; no match
        // gives null.
        for (int i = 0;i < metas.Count;i++)
        {
            if(metas[i].DuplicateId == duplicateId && metas[i].Statues == state)
            {
                return metas[i];
            }
        }
        return null;
    }

    public override List<IMeta> QueryAll()
    {
        // Callers must use the per-duplicate methods instead and must handle the null this
        // returns.
        Logger.LogError("DuplicateTrigger表不允许使用QueryAll");
        return null;
    }

    public List<DuplicateTriggerMeta> GetTriggerMetas(int duplicateId)
    {
        if (!_dictData.ContainsKey(duplicateId))
        {
            // Unknown ids get a fresh empty list. Known ids return the stored list itself, so
            // modifying the result changes the index.
            return new List<DuplicateTriggerMeta>();
        }
        return _dictData[duplicateId];
    }

    public List<DuplicateTriggerMeta> GetTriggerMetasByStatus(int duplicateId,int state)
    {
        if (!_dictData.ContainsKey(duplicateId))
        {
            return new List<DuplicateTriggerMeta>();
        }
        // Always a new list, empty when no row of the duplicate has the given state.
        List<DuplicateTriggerMeta> retMeta = new List<DuplicateTriggerMeta>();
        List<DuplicateTriggerMeta> metas = _dictData[duplicateId];
        for (int i = 0; i < metas.Count; i++)
        {
            if (metas[i].DuplicateId == duplicateId && metas[i].Statues == state)
            {
                retMeta.Add(metas[i]);
            }
        }
        return retMeta;
    }
}
