/*
 * Loads the common drop table at construction into two indexes: one keyed by each row's UniqueID,
 * and one grouping rows by drop Id in table order. Lookups by drop Id read the grouped index. The
 * two-argument lookup and the base Query/QueryAll read the UniqueID index. GetDictMetasByGroupId
 * splits one drop Id's rows by Group and keeps only rows that have no Job, or whose Job matches
 * the hero's current class. The count helpers work over the same grouped rows.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class DropCommonDao : DaoBase
{
    /// <summary>
    /// Keyed by UniqueID; Dictionary.Add throws if two rows share one, so UniqueIDs in the table
    /// must be distinct.
    /// </summary>
    public Dictionary<long, DropCommonMeta> _dictData = new Dictionary<long, DropCommonMeta>();

    /// <summary>
    /// Many rows may share one drop Id, so each Id maps to a list that holds them in table order.
    /// </summary>
    public Dictionary<long, List<DropCommonMeta>> _dictDrop = new Dictionary<long, List<DropCommonMeta>>();

    /// <summary>
    /// Shared empty list returned for unknown drop Ids; readonly fixes only the reference, so
    /// anything a caller adds to it shows up in every later miss.
    /// </summary>
    public readonly List<DropCommonMeta> _defDrop = new List<DropCommonMeta>();

    public DropCommonDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.DropCommonDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                DropCommonMeta meta = new DropCommonMeta();
                meta.Init(jd[i]);
                _dictData.Add(meta.UniqueID, meta);

                List<DropCommonMeta> metas;
                // The list is created the first time an Id is seen and appended to afterwards, so
                // each Id has exactly one list.
                if (!_dictDrop.TryGetValue(meta.Id, out metas))
                {
                    metas = new List<DropCommonMeta>();
                    _dictDrop[meta.Id] = metas;
                }
                metas.Add(meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        DropCommonMeta meta;
        // On a miss TryGetValue leaves meta null, so null is returned; the int key widens to long
        // for the lookup.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (DropCommonMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }

    public List<DropCommonMeta> GetMetasByGroupId(int groupId)
    {
        List<DropCommonMeta> metas;
        // A hit returns the stored list itself rather than a copy, so a caller that changes it
        // changes the index.
        if (_dictDrop.TryGetValue(groupId, out metas))
        {
            return metas;
        }
        return _defDrop;
    }

    public List<DropCommonMeta> GetMetasByGroupId(int groupId, int group)
    {
        List<DropCommonMeta> metas = new List<DropCommonMeta>();
        // Scans every row instead of using _dictDrop and returns a new list, empty when no row has
        // both the Id and the Group.
        foreach (DropCommonMeta meta in _dictData.Values)
        {
            if (meta.Id == groupId && meta.Group == group)
            {
                metas.Add(meta);
            }
        }
        return metas;
    }

    //特殊处理一下拾取掉落物，会把所有职业的掉落物都读到
    public Dictionary<int, List<DropCommonMeta>> GetDictMetasByGroupId(int groupId)
    {
        List<DropCommonMeta> metas = GetMetasByGroupId(groupId);
        Dictionary<int, List<DropCommonMeta>> metasDict = new Dictionary<int, List<DropCommonMeta>>();
        foreach (DropCommonMeta meta in metas)
        {
            // Example: for a class-5 hero, Group 1 rows with Job "3" and Job "" give {1: [the Job
            // "" row]}. A Group whose rows are all rejected gets no entry.
            if (metasDict.ContainsKey(meta.Group))
            {
                if (!string.IsNullOrEmpty(meta.Job))
                {
                    if (IsConformJob(meta))
                    {
                        metasDict[meta.Group].Add(meta);
                    }
                }
                else
                {
                    metasDict[meta.Group].Add(meta);
                }
            }
            else if (!string.IsNullOrEmpty(meta.Job))
            {
                if (IsConformJob(meta))
                {
                    metasDict.Add(meta.Group, new List<DropCommonMeta>() { meta });
                }
            }
            else
            {
                metasDict.Add(meta.Group, new List<DropCommonMeta>() { meta });
            }
        }
        return metasDict;
    }

    public bool IsConformJob(DropCommonMeta meta)
    {
        // Every comma-separated entry is compared, so Job "3,5" matches classes 3 and 5, and -1
        // matches every class. A non-numeric entry makes int.Parse throw.
        string[] jobs = meta.Job.Split(",");
        for (int i = 0; i < jobs.Length; i++)
        {
            if (!string.IsNullOrEmpty(jobs[i]))
            {
                int jobValue = int.Parse(jobs[i]);
                // The hero's class is read again for each non-empty entry, with isOri set to
                // false.
                EnumJob job = HeroModel.Instance.GetJob(isOri: false);
                if (jobValue == (int)job || jobValue == -1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public int GetDropGroupCount(int groupId)
    {
        List<DropCommonMeta> metas = GetMetasByGroupId(groupId);
        // Used only as a set of distinct Group values, Group 0 included. Example: rows with Groups
        // 1, 1, 2 give 2.
        Dictionary<int, bool> groupDic = new Dictionary<int, bool>();
        for (int i = 0; i < metas.Count; i++)
        {
            if (!groupDic.ContainsKey(metas[i].Group))
            {
                groupDic.Add(metas[i].Group, true);
            }
        }
        return groupDic.Count;
    }

    public int GetDropGroupOppCount(int groupId, int group)
    {
        List<DropCommonMeta> metas = GetMetasByGroupId(groupId);
        int opFullCount = 0;
        for (int i = 0; i < metas.Count; i++)
        {
            // Rows with Group 0 never add, so asking for group 0 returns 0. Example: two Group 2
            // rows with Opp 30 and 20 give 50 for group 2.
            if (metas[i].Group != 0 && metas[i].Group == group)
            {
                opFullCount += metas[i].Opp;
            }
        }
        return opFullCount;
    }
}
