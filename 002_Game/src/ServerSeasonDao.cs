/*
 * Builds a ServerId-keyed table of server season rows and answers single lookups and full listings
 * from it. Any later row whose ServerId has already appeared is logged and skipped.
 */
using System.Collections.Generic;

public class ServerSeasonDao: DaoBase
{
	public Dictionary<int, ServerSeasonMeta> _dictData = new Dictionary<int, ServerSeasonMeta>();

	public ServerSeasonDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.ServerSeasonDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new ServerSeasonMeta();
				meta.Init(db[i]);
				// The first row for a ServerId is kept; later duplicates are reported and never
				// stored.
				if (_dictData.ContainsKey(meta.ServerId))
				{
					Logger.LogError($"服务器赛季表|ServerSeason中出现重复ServerId：{meta.ServerId} ，请检查是不是旧配置没删");
					continue;
				}
				_dictData.Add(meta.ServerId, meta);
			}
		}
	}
	
	public override IMeta Query(int key)
	{
		ServerSeasonMeta ret;
		_dictData.TryGetValue(key, out ret);
		return ret;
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
