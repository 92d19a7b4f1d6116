/*
 * Loads the task action table into memory and answers lookups by action index and step. The
 * constructor fills two maps from the same rows: _dictData holds each row under a combined
 * index-and-step key, and _infos keeps each index's action types in the order the rows were read.
 * Query rebuilds the combined key from a GameData carrying "index" and "step". QueryLastAction
 * reads only _infos, so it depends on the constructor having run first.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
public class TaskActionDao : DaoBase
{
    public Dictionary<long, TaskActionMeta> _dictData = new Dictionary<long, TaskActionMeta>();
    public TaskActionDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TaskActionDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TaskActionMeta meta = new TaskActionMeta();
                meta.Init(jsonData[i]);
                // Dictionary.Add throws on a repeated key, so each index and step pair must be
                // unique in the table.
                _dictData.Add(ConvertKey(meta.ActionIdx, meta.ActionStep), meta);
                if (!_infos.ContainsKey(meta.ActionIdx))
                {
                    _infos[meta.ActionIdx] = new List<int>();
                }
                // Types are appended in row order, so a position in this list is a row position
                // within the index, not the row's ActionStep value.
                _infos[meta.ActionIdx].Add(meta.ActionType);
            }
        }
    }

    public override IMeta Query(GameData key)
    {

        GameData data = key;
        int id = ConvertKey((int)data["index"], (int)data["step"]);
        _dictData.TryGetValue(id, out TaskActionMeta result);
        return result;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// The field is static, so every TaskActionDao instance shares and appends to the same map.
    /// </summary>
    private static Dictionary<int, List<int>> _infos = new Dictionary<int, List<int>>();
    /// <summary>
    /// Returns the 1-based position of the first later entry in the index's type list that has a
    /// non-zero type, or the given step if there is none. A step of 0 is treated as 1. Example:
    /// types [0,5,0,3] with step 2 skips position 3, whose type is 0, and returns 4. An index with
    /// no rows throws KeyNotFoundException.
    /// </summary>
    public int QueryLastAction(int actionIndex, int actionStep)
    {
        actionStep = actionStep != 0 ? actionStep : 1;
        var result = actionStep;
        for (int i = 0; i < _infos[actionIndex].Count; i++)
        {
            if (actionStep < i + 1 && _infos[actionIndex][i] != 0)
            {
                result = i + 1;
                break;
            }
        }
        return result;
    }

    private int ConvertKey(int actionINdex, int actionStep)
    {
        // Example: index 12, step 3 gives 1203. Keys stay distinct only while the step is below
        // 100.
        return actionINdex * 100 + actionStep;
    }

    /// <summary>
    /// Scans every row linearly and returns them in dictionary enumeration order.
    /// </summary>
    public List<TaskActionMeta> QueryByActionId(int id)
    {
        var resultList = new List<TaskActionMeta>();
        foreach (var item in _dictData.Values)
        {
            if (item.ActionIdx == id)
            {
                resultList.Add(item);
            }
        }
        return resultList;
    }

}
