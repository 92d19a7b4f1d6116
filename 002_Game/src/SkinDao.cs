/*
 * Loads skin rows into a long-keyed table by SkinID and serves lookups by an int key widened to
 * long, plus a list of all skins.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinDao : DaoBase
{
	public Dictionary<long, SkinMeta> _dictData = new Dictionary<long, SkinMeta>();

	public SkinDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SkinDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var data = new SkinMeta();
				data.Init(db[i]);
				// Add throws if two rows share a SkinID.
				_dictData.Add(data.SkinID, data);
			}
		}
	}

	#region 接口实现
	public override IMeta Query(int key)
	{
		long k = key;
		SkinMeta d;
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
	#endregion
}
