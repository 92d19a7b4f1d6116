/*
 * Loads treasure award rows grouped under activity id and level combined, one list per pair in
 * file order. Lookups go through QueryByActIdAndLevel, because the single-key Query returns null.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TreasureAwardDao : DaoBase
{
    public Dictionary<int, List<TreasureAwardMeta>> _dictData = new Dictionary<int, List<TreasureAwardMeta>>();
    public TreasureAwardDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TreasureAwardDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TreasureAwardMeta meta = new TreasureAwardMeta();
                meta.Init(jsonData[i]);
                // Example: activity 5, level 3 gives 50003. Keys stay unique only while levels are
                // below 10000.
                int dictKey = ConvertId(meta.ActivityID, meta.Level);
                if (_dictData.ContainsKey(dictKey))
                {
                    _dictData[dictKey].Add(meta);
                }
                else
                {
                    _dictData.Add(dictKey, new List<TreasureAwardMeta>() { meta });
                }
            }
        }
    }

    private int ConvertId(int actId, int level)
    {
        return actId * 10000 + level;
    }

    public override IMeta Query(int key)
    {
        return null;
    }

    /// <summary>
    /// Copies the group into a new list and sums every row's Rate. It then stores the total on the
    /// last cached row through SetTotalRate, so each call rewrites that row. Example: rates 10, 30
    /// and 60 store 100 on the third row. An unknown pair gives an empty list.
    /// </summary>
    public List<TreasureAwardMeta> QueryByActIdAndLevel(int actId, int level)
    {
        var id = ConvertId(actId, level);
        var resultList = new List<TreasureAwardMeta>();
        if (_dictData.TryGetValue(id, out List<TreasureAwardMeta> result))
        {
            var totalRate = 0;
            for (int i = 0; i < result.Count; i++)
            {
                resultList.Add(result[i]);
                totalRate += result[i].Rate;
                if (i == result.Count - 1)
                {
                    result[i].SetTotalRate(totalRate);
                }
            }
        }
        return resultList;
    }

    /// <summary>
    /// Flattens every group into one list of IMeta.
    /// </summary>
    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                list.Add(item[i]);
            }
        }
        return list;
    }
}
