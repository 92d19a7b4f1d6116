/*
 * Loads per-level pet base rows keyed by a number combined from level and stage. While loading, it
 * also records the highest level seen for each stage. Query reads "level" and "stage" from a
 * GameData key and rebuilds the same number through ConvertId.
 */
using System.Collections.Generic;
using LitJson;
public class PetBaselevelDao : DaoBase
{
    public Dictionary<long, PetBaselevelMeta> _dictData = new Dictionary<long, PetBaselevelMeta>();
    public Dictionary<int, int> _dictMaxLevel = new Dictionary<int, int>();
    public PetBaselevelDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetBaselevelDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PetBaselevelMeta();
                meta.Init(json[i]);
                // Two rows with the same level and stage make Dictionary.Add throw out of the
                // constructor.
                _dictData.Add(ConvertId(meta.level, meta.Stage), meta);
                int lv;
                // Keeps a running maximum: the first row for a stage seeds it, and later rows
                // raise it only when their level is higher.
                if (_dictMaxLevel.TryGetValue(meta.Stage, out lv))
                {
                    if (lv < meta.level)
                    {
                        _dictMaxLevel[meta.Stage] = meta.level;
                    }
                }
                else
                {
                    _dictMaxLevel.Add(meta.Stage, meta.level);
                }
            }
        }
    }

    public override IMeta Query(GameData key)
    {
        var keyDict = key;
        var level = (int)keyDict["level"];
        var stage = (int)keyDict["stage"];
        PetBaselevelMeta meta;
        _dictData.TryGetValue(ConvertId(level, stage), out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Level 5 and stage 2 give 5000002. Keys stay distinct only while the stage is below 1000000.
    /// </summary>
    private long ConvertId(int level, int step)
    {
        return level * 1000000L + step;
    }

    /// <summary>
    /// Looks the value up among stages and returns 0 when that stage has no rows.
    /// </summary>
    public int GetGradeMaxLevel(int grade)
    {
        int lv;
        _dictMaxLevel.TryGetValue(grade, out lv);
        return lv;
    }
}
