/*
 * Groups monster sound rows by a key built from model index and sound type. A query returns the
 * only row of a group directly, or, when the group holds several rows, makes a weighted random
 * pick by Probability.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundMonsterDao : DaoBase
{
	public Dictionary<int, List<SoundMonsterMeta>> _dictData = new Dictionary<int, List<SoundMonsterMeta>>();

	public SoundMonsterDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SoundMonsterDB);
		if (db != null)
		{
			int key;
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new SoundMonsterMeta();
				meta.Init(db[i]);
				key = ConvertKey(meta.ModelIdx, meta.Type);
				if (_dictData.TryGetValue(key, out var list))
				{
					list.Add(meta);
				}
				else
				{
					_dictData.Add(key, new List<SoundMonsterMeta> { meta });
				}
			}
		}
	}

	public int ConvertKey(int modelIdx, int type)
	{
		// Model 12 with type 3 gives 120003, so types below 10000 keep the keys of different
		// models apart.
		return modelIdx * 10000 + type;
	}

	public override IMeta Query(GameData key)
	{
		int keyId = ConvertKey(System.Convert.ToInt32(key["modelIdx"]), System.Convert.ToInt32(key["type"]));
		List<SoundMonsterMeta> list;
		_dictData.TryGetValue(keyId, out list);
		
		if (list != null && list.Count > 1)
		{
			//概率组
			var sum = list.Sum(m => m.Probability);
			// Unity's integer Random.Range excludes sum, and the first row whose running total
			// reaches the target is picked. With weights 30 and 70, targets 0 to 30 pick the first
			// row and 31 to 99 pick the second.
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
