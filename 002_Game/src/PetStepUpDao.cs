/*
 * Loads step-up rows keyed by a number combined from Id and Stage. In the same pass it tracks the
 * highest and lowest Stage seen for each Id. Query rebuilds the key from a GameData holding "Id"
 * and "Stage".
 */
using System.Collections.Generic;
using LitJson;
public class PetStepUpDao : DaoBase
{
    public Dictionary<long, PetStepUpMeta> _dictData = new Dictionary<long, PetStepUpMeta>();
    public Dictionary<long, int> _dictStepMax = new Dictionary<long, int>();
    public Dictionary<long, int> _dictStepMini = new Dictionary<long, int>();
    public PetStepUpDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetStepUpDB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PetStepUpMeta();
                meta.Init(json[i]);
                _dictData.Add(ConvertId(meta.Id, meta.Stage), meta);
                int stage;
                // On the first row for an Id, TryGetValue leaves stage at 0 and the row's Stage is
                // stored; the next comparison then writes that same value. Later rows raise the
                // maximum only when their Stage is higher.
                if (!_dictStepMax.TryGetValue(meta.Id, out stage))
                {
                    _dictStepMax.Add(meta.Id, meta.Stage);
                }
                if (stage < meta.Stage)
                {
                    _dictStepMax[meta.Id] = meta.Stage;
                }
                // The minimum is seeded by the first row and lowered when a later row's Stage is
                // smaller. For example, stages 3, 1, 2 for one Id leave min 1 and max 3.
                if (!_dictStepMini.TryGetValue(meta.Id, out stage))
                {
                    _dictStepMini.Add(meta.Id, meta.Stage);
                }
                if (stage > meta.Stage)
                {
                    _dictStepMini[meta.Id] = meta.Stage;
                }
            }
        }
    }

    /// <summary>
    /// Id 3 and Stage 2 give 3000002.
    /// </summary>
    private long ConvertId(int stepId, int step)
    {
        return stepId * 1000000L + step;
    }

    public override IMeta Query(GameData key)
    {
        var keyDict = key;
        var Id = (int)keyDict["Id"];
        var Stage = (int)keyDict["Stage"];
        PetStepUpMeta meta;
        _dictData.TryGetValue(ConvertId(Id, Stage), out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Returns 1 for an Id with no rows.
    /// </summary>
    public int GetMaxStep(int id)
    {
        if (_dictStepMax.ContainsKey(id))
        {
            return _dictStepMax[id];
        }
        return 1;
    }
    /// <summary>
    /// Like GetMaxStep, it defaults to 1 for an unknown Id.
    /// </summary>
    public int GetMiniStep(int id)
    {
        if (_dictStepMini.ContainsKey(id))
        {
            return _dictStepMini[id];
        }
        return 1;
    }
}
