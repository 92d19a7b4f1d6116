/*
 * Loads function-unlock rows from FunctionUnlockDB, keyed by EnumFunctionId. The constructor
 * builds two derived views: a level-sorted list of leaf functions flagged as herald, and a
 * ParentFunId back-link on each child named in a parent's Subset. The back-links are set only
 * after every row is in the dictionary, so a child that appears before its parent is still found.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// FunctionUnlock数据
/// </summary>
public class FunctionUnlockDao : DaoBase
{
    private Dictionary<EnumFunctionId, FunctionUnlockMeta> _dictData = new Dictionary<EnumFunctionId, FunctionUnlockMeta>();
    private List<FunctionUnlockMeta> _heraldList = new List<FunctionUnlockMeta>(); // 预告功能列表

    public FunctionUnlockDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FunctionUnlockDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FunctionUnlockMeta meta = new FunctionUnlockMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.FunctionId, meta);

                // Only rows with no Subset entries can join the herald list; parents flagged
                // IsHerald are left out.
                if (meta.Subset.Count == 0)
                {
                    if (meta.IsHerald)
                    {
                        // 无子功能且为预告
                        _heraldList.Add(meta);
                    }
                }
            }

            if (_heraldList.Count > 1)
            {
                // Sorts ascending by Level. List.Sort is not stable, so rows with equal Level may
                // come out in any order.
                _heraldList.Sort((FunctionUnlockMeta a, FunctionUnlockMeta b) => 
                {
                    return a.Level.CompareTo(b.Level);
                });
            }
        }

        foreach (FunctionUnlockMeta meta in _dictData.Values)
        {
            if (meta.Subset.Count != 0)
            {
                for (int sub = 0, len = meta.Subset.Count; sub < len; sub++)
                {
                    FunctionUnlockMeta subMeta;
                    // Subset ids that have no row are skipped. If a child is listed under several
                    // parents, the last parent visited sets its ParentFunId.
                    if (_dictData.TryGetValue(meta.Subset[sub], out subMeta))
                    {
                        subMeta.ParentFunId = meta.FunctionId;
                    }
                }
            }
        }
    }

    public override IMeta Query(int key)
    {
        // Casts the int key straight to EnumFunctionId.
        EnumFunctionId functionId = (EnumFunctionId)key;
        FunctionUnlockMeta meta;
        _dictData.TryGetValue(functionId, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            result.Add(meta);
        }
        return result;
    }

    public List<FunctionUnlockMeta> GetHeraldList()
    {
        // Returns the stored list itself, so a caller that changes it changes the cached list.
        return _heraldList;
    }
}
