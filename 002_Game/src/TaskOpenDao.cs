/*
 * Loads the task-open table keyed by the integer form of each row's Taskid text. GetLeftTaskCount
 * combines these rows with the player's finish state from TaskModule.
 */
using System.Collections.Generic;
using LitJson;

public class TaskOpenDao : DaoBase
{
    public Dictionary<int, TaskOpenMeta> _dictData = new Dictionary<int, TaskOpenMeta>();
    public TaskOpenDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TaskOpenDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TaskOpenMeta meta = new TaskOpenMeta();
                meta.Init(jsonData[i]);
                // Taskid is stored as a string. int.Parse throws on non-numeric text, and Add
                // throws on a repeated id.
                _dictData.Add(int.Parse(meta.Taskid), meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TaskOpenMeta result);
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
    /// Walks rows in enumeration order and counts the unfinished ones up to the target. The target
    /// row adds 1 if it is unfinished and then stops the walk. Example: A unfinished, B finished,
    /// then the target unfinished gives 2. A target that is absent counts every unfinished row.
    /// </summary>
    public int GetLeftTaskCount(int taskId)
    {
        int result = 0;
        foreach (var item in _dictData)
        {
            int rowTaskId = int.Parse(item.Value.Taskid);
            if (rowTaskId != taskId)
            {
                if (!TaskModule.Instance.CheckTaskIsFinish(rowTaskId))
                {
                    result++;
                }
            }
            else 
            {
                if (TaskModule.Instance.CheckTaskIsFinish(rowTaskId))
                {
                    break;
                }
                else 
                {
                    result++;
                    break;
                }
            }
        }
        return result;
    }

}
