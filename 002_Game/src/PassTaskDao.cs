/*
 * Loads battle pass task rows from a season table and an activity table into one dictionary keyed
 * by pass type, activity and task id, using the same packing as PassRewardDao. Unlike the other
 * pass tables, a repeated key is logged and the later row skipped instead of throwing, so the
 * first row read wins. Tasks of one pass type are gathered by scanning every key.
 */
using System.Collections.Generic;
using LitJson;

public class PassTaskDao : DaoBase
{
    public Dictionary<long, PassTaskMeta> _dictData = new Dictionary<long, PassTaskMeta>();
    public PassTaskDao()
    {
        var seasonData = DaoManager.Instance.GetDB(DBName.PassTaskDB);
        var activityData = DaoManager.Instance.GetDB(DBName.ActivityPassTaskDB);

        if (null != seasonData)
        {
            for (int i = 0, n = seasonData.Count; i < n; ++i)
            {
                var meta = new PassTaskMeta();
                meta.Init(seasonData[i]);
                long mid = ConvertId(Constant.EnumBattlePass.Season, meta.ID, meta.ActivityId);
                // Keeps the first row with this key and reports the duplicate by its ID and
                // ActivityId.
                if (_dictData.ContainsKey(mid))
                {
                    Logger.LogError(string.Format("配置键值重复ID{0},ActivityId{1}", meta.ID, meta.ActivityId));
                    continue;
                }
                _dictData.Add(mid, meta);
            }
        }

        if (null != activityData)
        {
            for (int i = 0, n = activityData.Count; i < n; ++i)
            {
                var meta = new PassTaskMeta();
                meta.Init(activityData[i]);
                // Activity keys carry a different pass-type part, so an activity task cannot
                // collide with a season task that has the same ID and ActivityId.
                long mid = ConvertId(Constant.EnumBattlePass.Activity, meta.ID, meta.ActivityId);
                if (_dictData.ContainsKey(mid))
                {
                    Logger.LogError(string.Format("配置键值重复ID{0},ActivityId{1}", meta.ID, meta.ActivityId));
                    continue;
                }
                _dictData.Add(mid, meta);
            }
        }
    }


    public override IMeta Query(long key)
    {
        long convertId = key;
        PassTaskMeta _out = null;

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
    /// Example: activity 3 and task 42 give 300042 above the pass-type part; the task id must stay
    /// below 100000 and that whole part below PassTypepre for the fields to stay separable.
    /// </summary>
    public static long ConvertId(Constant.EnumBattlePass passType, int id, int activityId)
    {
        return (int)passType * BattlePassModel.PassTypepre + activityId * 100000 + id;
    }

    /// <summary>
    /// Splits the key back by integer division; for example, a low part of 300042 becomes
    /// ActivityId 3 and Id 42.
    /// </summary>
    private string ParseId(long id)
    {
        int passType = (int)(id / BattlePassModel.PassTypepre);
        id -= passType * BattlePassModel.PassTypepre;
        int activityId = (int)(id / 100000);
        id -= activityId * 100000;
        int passId = (int)id;
        return string.Format("{{passType:{0}ActivityId:{1},Id:{2}}}", passType, activityId, passId);
    }

    /// <summary>
    /// 根据通行证类型定位活动数据
    /// </summary>
    /// <param name="battlePass"></param>
    /// <returns></returns>
    public List<PassTaskMeta> QueryPassTask(Constant.EnumBattlePass battlePass)
    {
        List<PassTaskMeta> _out = new List<PassTaskMeta>();
        foreach (var item in _dictData)
        {
            // Keeps rows whose key divided by PassTypepre equals the requested pass type, so the
            // tasks of every activity of that type are returned together.
            if ((int)(item.Key / BattlePassModel.PassTypepre) == (int)battlePass)
            {
                var meta = item.Value;
                _out.Add(meta);
            }
        }
        return _out;
    }
}
