/*
 * Loads game box gift rows keyed by GiftID when constructed, and serves single lookups by that id
 * and a list of every loaded row.
 */
using System.Collections.Generic;

public class SpecialEventsGameBoxDao: DaoBase
{
	public Dictionary<int, SpecialEventsGameBoxMeta> _dictData = new Dictionary<int, SpecialEventsGameBoxMeta>();

	public SpecialEventsGameBoxDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SpecialEventsGameBoxDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new SpecialEventsGameBoxMeta();
				meta.Init(db[i]);
				// Dictionary.Add throws when two rows share a GiftID.
				_dictData.Add(meta.GiftID, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		SpecialEventsGameBoxMeta ret;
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
