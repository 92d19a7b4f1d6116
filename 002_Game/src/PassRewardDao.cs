/*
 * Loads battle pass reward rows from a season table and an activity table into one dictionary
 * keyed by pass type, activity and reward id. While loading, it counts the rewards of each pass
 * and collects the levels flagged for phased display. Both are keyed by PassControlDao.ConvertId
 * so they line up with pass control entries. After loading, each level of a pass is mapped to the
 * next phased-display level at or above it. Queries by pass type or activity scan the whole
 * dictionary.
 */
using System.Collections.Generic;
using LitJson;

public class PassRewardDao : DaoBase
{
    public Dictionary<long, PassRewardMeta> _dictData = new Dictionary<long, PassRewardMeta>();
    /// <summary>
    /// 阶段性奖励列表
    /// </summary>
    public Dictionary<long, Dictionary<int, int>> phasedDisplayMap = new Dictionary<long, Dictionary<int, int>>();
    /// <summary>
    /// ActivityId 全部奖励档位计数
    /// </summary>
    public Dictionary<long, int> activityIdCount = new Dictionary<long, int>();
    public PassRewardDao()
    {
        var seasonData = DaoManager.Instance.GetDB(DBName.PassRewardDB);
        var activityData = DaoManager.Instance.GetDB(DBName.ActivityPassRewardDB);

        // Pass key to its phased-display levels, in the order their rows were read.
        var phasedDisplayList = new Dictionary<long, List<int>>();

        if (null != seasonData)
        {
            for (int i = 0, n = seasonData.Count; i < n; ++i)
            {
                var meta = new PassRewardMeta();
                meta.Init(seasonData[i]);
                long mid = ConvertId(Constant.EnumBattlePass.Season, meta.ID, meta.ActivityId);
                _dictData.Add(mid, meta);
                SetPhasedDisplayMap(Constant.EnumBattlePass.Season, meta, ref phasedDisplayList);
                SetaAtivityIdCount(Constant.EnumBattlePass.Season, meta);
            }

            // The activity table is read only inside the season branch, so it is skipped when the
            // season table is missing.
            if (null != activityData)
            {
                for (int i = 0, n = activityData.Count; i < n; ++i)
                {
                    var meta = new PassRewardMeta();
                    meta.Init(activityData[i]);
                    long mid = ConvertId(Constant.EnumBattlePass.Activity, meta.ID, meta.ActivityId);
                    _dictData.Add(mid, meta);
                    SetPhasedDisplayMap(Constant.EnumBattlePass.Activity, meta, ref phasedDisplayList);
                    SetaAtivityIdCount(Constant.EnumBattlePass.Activity, meta);
                }
            }
        }

        //填充PhasedDisplayMap
        foreach (var displayList in phasedDisplayList)
        {
            // 遍历全部档位
            int curLevel = 1;
            // Position in the pass's phased levels; each level moves it forward at most one step.
            int index = 0;
            long activityId = displayList.Key;
            // Example: phased levels [5, 10] with 12 rewards map levels 1–5 to 5 and 6–10 to 10;
            // at level 11 the index runs past the list, the loop breaks, and levels 11 and 12 get
            // no entry.
            while (curLevel <= activityIdCount[activityId])
            {
                int phase = displayList.Value[index];
                if (curLevel > phase)
                {
                    index++;
                    if (index >= phasedDisplayList[displayList.Key].Count)
                    {
                        break;
                    }
                    phase = phasedDisplayList[displayList.Key][index];
                }

                //填充
                if (!phasedDisplayMap.ContainsKey(activityId))
                {
                    phasedDisplayMap.Add(activityId, new Dictionary<int, int>());
                }
                // Stores phase as the phased-display level for curLevel in this pass's map; each
                // level is visited once per pass, so Add does not meet a duplicate.
                phasedDisplayMap[activityId].Add(curLevel, phase);

                curLevel++;
            }
        }
    }

    /// <summary>
    /// Only rows with PhasedDisplay set add their Level to the list of their pass.
    /// </summary>
    private void SetPhasedDisplayMap(Constant.EnumBattlePass passType, PassRewardMeta meta, ref Dictionary<long, List<int>> phasedDisplayList)
    {
        if (meta.PhasedDisplay)
        {
            long passConvertId = PassControlDao.ConvertId(passType, meta.ActivityId);
            if (!phasedDisplayList.ContainsKey(passConvertId))
            {
                phasedDisplayList.Add(passConvertId, new List<int>());
            }
            phasedDisplayList[passConvertId].Add(meta.Level);
        }
    }

    /// <summary>
    /// Called once for every loaded row, so every pass key in phasedDisplayList also has a count.
    /// </summary>
    private void SetaAtivityIdCount(Constant.EnumBattlePass passType, PassRewardMeta meta)
    {
        long passConvertId = PassControlDao.ConvertId(passType, meta.ActivityId);
        if (!activityIdCount.ContainsKey(passConvertId))
        {
            activityIdCount.Add(passConvertId, 0);
        }
        // The fill loop treats this row count as the pass's highest level.
        activityIdCount[passConvertId]++;
    }

    public override IMeta Query(long key)
    {
        long convertId = key;
        PassRewardMeta _out = null;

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
    /// 按Level排序获得批量 PassRemard Meta
    /// </summary>
    /// <param name="battlePass"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<PassRewardMeta> QueryPassRewardByActId(Constant.EnumBattlePass battlePass, int id)
    {
        List<PassRewardMeta> _out = new List<PassRewardMeta>();
        foreach (var item in _dictData)
        {
            // Dividing the key by PassTypepre recovers the pass type, which holds only while the
            // activity and reward part stays below PassTypepre.
            if ((int)(item.Key / BattlePassModel.PassTypepre) == (int)battlePass)
            {
                var meta = item.Value;
                if (meta.ActivityId == id)
                {
                    _out.Add(meta);
                }
            }
        }
        return _out;
    }

    /// <summary>
    /// Returns every reward row of the given pass type across all of its activities.
    /// </summary>
    public List<PassRewardMeta> QueryAllBattlePassMeta(Constant.EnumBattlePass battlePass)
    {
        List<PassRewardMeta> _out = new List<PassRewardMeta>();
        foreach (var item in _dictData)
        {
            if ((int)(item.Key / BattlePassModel.PassTypepre) == (int)battlePass)
            {
                _out.Add(item.Value);
            }
        }
        return _out;
    }

    /// <param name="id">奖励id</param>
    /// <param name="activityId">所属Pass通行证Id</param>
    public static long ConvertId(Constant.EnumBattlePass passType, int id, int activityId)
    {
        // Example: activity 3 and reward 42 give 300042 above the pass-type part; the reward id
        // must stay below 100000 for ParseId to separate it.
        return (int)passType * BattlePassModel.PassTypepre + activityId * 100000 + id;
    }

    /// <summary>
    /// Undoes ConvertId by successive integer division and subtraction.
    /// </summary>
    public static string ParseId(long id)
    {
        int passType = (int)(id / BattlePassModel.PassTypepre);
        id -= passType * BattlePassModel.PassTypepre;
        int activityId = (int)(id / 100000);
        id -= activityId * 100000;
        int passId = (int)id;
        return string.Format("{{passType:{0},activityId:{1},passId:{2}}}", passType, activityId, passId);
    }
}
