/*
 * Indexes season task rows by a key built from season and task id. A lookup uses that exact key
 * first; if it finds nothing, it returns a task of the same season whose PostTask list contains
 * the requested task id, or null when none does.
 */
using System.Collections.Generic;

public class SeasonTaskDao: DaoBase
{
	public Dictionary<long, SeasonTaskMeta> _dictData = new Dictionary<long, SeasonTaskMeta>();

	public SeasonTaskDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SeasonTaskDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new SeasonTaskMeta();
				meta.Init(db[i]);
				var key = ConvertKey(meta.SeasonId, meta.TaskId);
				_dictData.Add(key, meta);
			}
		}
	}

	private long ConvertKey(int seasonId, int taskId)
	{
		// Season 3 with task 12 gives 300012, so task ids below 100000 keep the keys of different
		// seasons apart.
		return seasonId * 100000 + taskId;
	}

	public override IMeta Query(GameData key)
	{
		int seasonId = (int)key["season"];
		int taskId = (int)key["taskId"];
		var keyId = ConvertKey(seasonId, taskId);
		SeasonTaskMeta ret;
		if (_dictData.TryGetValue(keyId, out ret))
		{
			return ret;
		}
		//如果找不到，那么找一下后置任务，如果有的话，返回该后置任务的赛季任务
		foreach (var data in _dictData.Values)
		{
			if (data.SeasonId == seasonId && data.PostTask.Contains(taskId))
			{
				return data;
			}
		}
		return null;
	}

	public override List<IMeta> QueryAll()
	{
		List<IMeta> list = new List<IMeta>();
		foreach (var ret in _dictData.Values)
		{
			list.Add(ret);
		}
		return list;
	}
}
