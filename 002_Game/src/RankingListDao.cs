/*
 * Loads ranking list rows keyed by RankingID and can regroup some of them by kind name. Query
 * widens its int key to long.
 */
using System.Collections.Generic;
using LitJson;
public class RankingListDao : DaoBase
{
    public Dictionary<long, RankingListMeta> _dictData = new Dictionary<long, RankingListMeta>();

    public RankingListDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.RankingListDB);
        if (json != null)
        {

            for (int i = 0; i < json.Count; i++)
            {
                var meta = new RankingListMeta();
                meta.Init(json[i]);
                // Duplicate RankingID values make Add throw.
                _dictData.Add(meta.RankingID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        long idx = key;
        RankingListMeta meta;
        _dictData.TryGetValue(idx, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Builds a fresh dictionary on each call from rows whose RankingKind is 1; rows of any other
    /// kind are left out. Rows sharing a RankingKindName go into one list, in dictionary
    /// enumeration order.
    /// </summary>
    public Dictionary<string, List<RankingListMeta>> QuaryAllByType()
    {
        Dictionary<string, List<RankingListMeta>> groupsByKind = new Dictionary<string, List<RankingListMeta>>();
        foreach (KeyValuePair<long, RankingListMeta> entry in _dictData)
        {
            RankingListMeta listMeta = entry.Value;
            string kindName = listMeta.RankingKindName;
            if (listMeta.RankingKind == 1)
            {
                // A name's list is created when its first matching row is seen.
                if (!groupsByKind.ContainsKey(kindName))
                {
                    groupsByKind.Add(kindName, new List<RankingListMeta>());
                }

                groupsByKind[kindName].Add(listMeta);
            }
        }

        return groupsByKind;
    }
}
