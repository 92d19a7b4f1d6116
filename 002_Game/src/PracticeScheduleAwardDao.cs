/*
 * Loads schedule award rows keyed by season stage and type packed into one number. Query reads
 * "stageId" and "type" from a GameData key.
 */
using System.Collections.Generic;
using LitJson;
public class PracticeScheduleAwardDao : DaoBase
{
    public Dictionary<long, PracticeScheduleAwardMeta> _dictData = new Dictionary<long, PracticeScheduleAwardMeta>();

    public PracticeScheduleAwardDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PracticeScheduleAwardDB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PracticeScheduleAwardMeta();
                meta.Init(json[i]);
                // Each stage and type pair must be unique, or Add throws.
                long key = ConvertKey(meta.SeasonStageId, meta.TypeID);
                _dictData.Add(key, meta);
            }
        }
    }

    /// <summary>
    /// Stage 12 and type 3 give 120003. Types must stay below 10000 to keep keys distinct.
    /// </summary>
    private long ConvertKey(int stagePtId, int type)
    {
        return stagePtId * 10000 + type;
    }

    public override IMeta Query(GameData key)
    {
        var keyDict = key;
        var stageId = (int)keyDict["stageId"];
        var type = (int)keyDict["type"];
        // Uses the same packing as loading, so a lookup hits only when both fields equal those of
        // a loaded row.
        var compoundKey = ConvertKey(stageId, type);
        PracticeScheduleAwardMeta meta;
        _dictData.TryGetValue(compoundKey, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
