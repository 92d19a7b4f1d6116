/*
 * Loads battle pass control rows from a season table and an activity table into one dictionary.
 * Each row's ID is combined with its pass type by ConvertId. The same ID can therefore appear in
 * both tables without clashing. Callers must build keys with ConvertId before calling Query.
 */
using System.Collections.Generic;
using LitJson;

public class PassControlDao : DaoBase
{
    public Dictionary<long, PassControlMeta> _dictData = new Dictionary<long, PassControlMeta>();
    public PassControlDao()
    {
        var seasonData = DaoManager.Instance.GetDB(DBName.PassControlDB);
        // Both tables are fetched up front; either may be null and is then skipped.
        var activityData = DaoManager.Instance.GetDB(DBName.ActivityPassControlDB);

        if (null != seasonData)
        {
            for (int i = 0, n = seasonData.Count; i < n; ++i)
            {
                var meta = new PassControlMeta();
                meta.Init(seasonData[i]);
                long mid = ConvertId(Constant.EnumBattlePass.Season, meta.ID);
                // A repeated ID within one table makes Add throw.
                _dictData.Add(mid, meta);
            }
        }

        if (null != activityData)
        {
            for (int i = 0, n = activityData.Count; i < n; ++i)
            {
                var meta = new PassControlMeta();
                meta.Init(activityData[i]);
                long mid = ConvertId(Constant.EnumBattlePass.Activity, meta.ID);
                _dictData.Add(mid, meta);
            }
        }
    }


    public override IMeta Query(long key)
    {
        long convertId = key;
        PassControlMeta _out = null;

        _dictData.TryGetValue(convertId, out _out);

        return _out;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }

    /// <summary>
    /// The pass type fills the high part of the key and passId the low part; passId must stay below
    /// PassTypepre for ParseId to split them again. PassRewardDao uses this helper to key its
    /// per-pass maps.
    /// </summary>
    public static long ConvertId(Constant.EnumBattlePass passType, int passId)
    {
        return (int)passType * BattlePassModel.PassTypepre + passId;
    }

    /// <summary>
    /// Integer division recovers the type, and the remainder is the pass id.
    /// </summary>
    private string ParseId(long id)
    {
        int passType = (int)(id / BattlePassModel.PassTypepre);
        id -= (passType * BattlePassModel.PassTypepre);
        int passId = (int)id;
        return string.Format("{{passType:{0},passId:{1}}}", passType, passId);
    }
}
