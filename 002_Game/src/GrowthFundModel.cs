/*
 * Reads growth fund rows from the GrowthFundDB table through DaoManager, then groups them by
 * TypeID or filters them to one TypeID, with each resulting list ordered by Idx. Init and Dispose
 * do nothing, so both queries hit the table again on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GrowthFundModel : Singleton<GrowthFundModel>
{
    public override void Dispose()
    {
    }
    public override void Init()
    {
    }

    //----------------------------------------------------------------------

    // 拿到所有类型的 List
    public List<List<GrowthFundMeta>> GetGrowthFundMetaListAllType()
    {
        List<IMeta> all = Singleton<DaoManager>.Instance.QueryAll(DBName.GrowthFundDB);

        Dictionary<int, List<GrowthFundMeta>> metasByType = new Dictionary<int, List<GrowthFundMeta>>();
        foreach (IMeta meta in all)
        {

            GrowthFundMeta fundMeta = meta as GrowthFundMeta;
            // Rows whose Title is above the current season are dropped here, while
            // GetGrowthFundMetaListForType applies no such season filter.
            if (fundMeta != null && ((meta as GrowthFundMeta).Title <= Singleton<SeasonModel>.Instance.GetCurSeason()))
            {
                if (!metasByType.ContainsKey(fundMeta.TypeID))
                {
                    metasByType[fundMeta.TypeID] = new List<GrowthFundMeta>();
                }
                metasByType[fundMeta.TypeID].Add(fundMeta);
            }
        }

        List<List<GrowthFundMeta>> retList = new List<List<GrowthFundMeta>>();

        // The outer list follows the dictionary's value order, not TypeID order, so callers should
        // not assume position 0 is the lowest type.
        foreach (var list in metasByType.Values)
        {
            // 对每个列表进行排序
            list.Sort((GrowthFundMeta a, GrowthFundMeta b) => { return a.Idx.CompareTo(b.Idx); });
            // 将排序后的列表添加到 List<List<GrowthFundMeta>> 中
            retList.Add(list);
        }

        return retList;
    }

    // 获取特定类型的 List
    public List<GrowthFundMeta> GetGrowthFundMetaListForType(int typeID)
    {
        List<IMeta> allMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.GrowthFundDB);

        // OfType skips rows of other types or null, and an unknown typeID yields an empty list.
        var retMetas = allMetas.OfType<GrowthFundMeta>()
            .Where(meta => typeID == meta.TypeID)
            .OrderBy(meta => meta.Idx)
            .ToList();

        return retMetas;
    }

    private Dictionary<int, NetCmd.GrowthFundBatch> GrowthFundList = new Dictionary<int, NetCmd.GrowthFundBatch>();
}
