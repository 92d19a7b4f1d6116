/*
 * Loads the Valkyr table into a dictionary keyed by minimum level and stage. Lookups scan the
 * values instead of using that key: Query matches a stage against the hero's current level, and
 * QueryAll keeps rows whose stage equals the current season.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//节气数据Meta
public class ValkyrDao : DaoBase
{
    public Dictionary<long, ValkyrMeta> _dictData = new();
    public ValkyrDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.ValkyrDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new ValkyrMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.LevelMin, meta.SeasonStageId), meta);
            }
    }

    /// <summary>
    /// The key is a stage id. Returns the first row whose inclusive LevelMin..LevelMax range holds
    /// the hero level, or null if none does.
    /// </summary>
    public override IMeta Query(int key)
    {
        var activeLevel = HeroModel.Instance.GetLevel();
        var activeStage = key;
        foreach (var values in _dictData.Values)
        {
            var stageId = values.SeasonStageId;
            var minLv = values.LevelMin;
            var maxLv = values.LevelMax;
            if (stageId == activeStage && activeLevel >= minLv && activeLevel <= maxLv) return values;
        }

        return null;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        var curSeason = SeasonModel.Instance.GetCurSeason();
        foreach (var values in _dictData.Values)
        {
            var stageId = values.SeasonStageId;
            if (stageId == curSeason) metas.Add(values);
        }

        return metas;
    }

    /// <summary>
    /// Example: levelMin 30 and stage 2 give 30000002.
    /// </summary>
    private long ConvertId(int levelMin, int groupId)
    {
        return levelMin * 1000000L + groupId;
    }
}
