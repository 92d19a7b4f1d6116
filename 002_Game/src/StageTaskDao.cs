/*
 * Holds stage task rows in a long-keyed table by ID, answering int-key lookups after widening the
 * key and returning all rows as a fresh list.
 */
using System.Collections.Generic;

public class StageTaskDao : DaoBase
{
	public Dictionary<long, StageTaskMeta> _dictData = new Dictionary<long, StageTaskMeta>();

	public StageTaskDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.StageTaskDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new StageTaskMeta();
				meta.Init(db[i]);
				// Add throws on a duplicate ID, which stops construction.
				_dictData.Add(meta.ID, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		long k = key;
		StageTaskMeta d;
		_dictData.TryGetValue(k, out d);
		return d;
	}

	public override List<IMeta> QueryAll()
	{
		List<IMeta> list = new List<IMeta>();
		foreach (var d in _dictData.Values)
		{
			list.Add(d);
		}
		return list;
	}
}
