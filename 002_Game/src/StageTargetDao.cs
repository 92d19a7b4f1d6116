/*
 * Loads stage target rows into a long-keyed table by ID, serving lookups by int keys widened to
 * long and a listing of all rows.
 */
using System.Collections.Generic;

public class StageTargetDao : DaoBase
{
	public Dictionary<long, StageTargetMeta> _dictData = new Dictionary<long, StageTargetMeta>();

	public StageTargetDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.StageTargetDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new StageTargetMeta();
				meta.Init(db[i]);
				// A repeated ID makes Add throw during construction.
				_dictData.Add(meta.ID, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		long k = key;
		StageTargetMeta d;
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
