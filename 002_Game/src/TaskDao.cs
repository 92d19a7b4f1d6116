/*
 * Loads the task table and keys each row by task id and step combined as taskId*100+taskStep.
 * Query rebuilds the same key from a GameData carrying "taskId" and "taskStep".
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TaskDao : DaoBase
{
    public Dictionary<long, TaskMeta> _dictData = new Dictionary<long, TaskMeta>();
    public TaskDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TaskDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TaskMeta meta = new TaskMeta();
                meta.Init(jsonData[i]);
                // The same formula as ConvertId, written inline, so Query finds rows built here.
                // Example: task 7, step 2 gives 702.
                _dictData.Add(meta.Taskid * 100 + meta.TaskStep, meta);
            }
        }
    }

    private long ConvertId(int taskId,int taskStep)
    {
        // The product is computed in int and then widened to long, so the long return type adds no
        // range.
        return taskId * 100 + taskStep;
    }

    public override IMeta Query(GameData key)
    {
        TaskMeta meta;
        GameData data = key;
        long id = ConvertId((int)data["taskId"], (int)data["taskStep"]);
        _dictData.TryGetValue(id, out meta);
        return meta;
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
}
