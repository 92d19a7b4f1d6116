/*
 * Groups player sound rows by a key built from job and sound type. A query returns the group's
 * only row, or, for a larger group, a row drawn at random and weighted by Probability.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundPlayerDao : DaoBase
{
	public Dictionary<int, List<SoundPlayerMeta>> _dictData = new Dictionary<int, List<SoundPlayerMeta>>();

	public SoundPlayerDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SoundPlayerDB);
		if (db != null)
		{
			int key;
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new SoundPlayerMeta();
				meta.Init(db[i]);
				key = ConvertKey(meta.Job, meta.Type);
				if (_dictData.TryGetValue(key, out var list))
				{
					list.Add(meta);
				}
				else
				{
					_dictData.Add(key, new List<SoundPlayerMeta> { meta });
				}
			}
		}
	}

	public int ConvertKey(int job, int type)
	{
		// Job 2 with type 15 gives 20015.
		return job * 10000 + type;
	}

	public override IMeta Query(GameData key)
	{
		int keyId = ConvertKey(System.Convert.ToInt32(key["job"]), System.Convert.ToInt32(key["type"]));
		
		List<SoundPlayerMeta> list;
		_dictData.TryGetValue(keyId, out list);

		if (list != null && list.Count > 1)
		{
			//概率组
			var sum = list.Sum(m => m.Probability);
			// The target runs from 0 to sum minus one, and the first row whose running total
			// reaches it wins. So with weights 50 and 50, targets 0 to 50 return the first row.
			var target = Random.Range(0, sum);
			var start = 0;
			foreach (var meta in list)
			{
				start += meta.Probability;

				if (start >= target)
				{
					return meta;
				}
			}
			//不可能到这里
			return null;
		}
		else if (list == null)
		{
			return null;
		}
		else
		{
			//不需要概率
			return list[0];
		}
	}

	public override List<IMeta> QueryAll()
	{
		List<IMeta> list = new List<IMeta>();
		foreach (var info in _dictData.Values)
		{
			list.AddRange(info);
		}
		return list;
	}
}
