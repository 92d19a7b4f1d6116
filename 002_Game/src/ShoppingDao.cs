/*
 * Holds shopping rows keyed by ID and offers lookup by id, a full listing, the first row found for
 * an award item id, and a per-kind view grouped by Type. That view drops rows with Hide 1, drops
 * rows with Hide 2 when GlobalVar.isSH is set, and leaves out rows above the player's level.
 */
using System.Collections.Generic;

public class ShoppingDao: DaoBase
{
	public Dictionary<int, ShoppingMeta> _dictData = new Dictionary<int, ShoppingMeta>();

	public ShoppingDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.ShoppingDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new ShoppingMeta();
				meta.Init(db[i]);
				_dictData.Add(meta.ID, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		ShoppingMeta ret;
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

	/// <summary>
	/// Maps Type to row lists for the given kind. A Type group is created before the level check,
	/// so a group whose rows are all above the player's level appears as an empty list.
	/// </summary>
	public Dictionary<int, List<ShoppingMeta>> QueryAllByKind(int kind)
	{
		Dictionary<int, List<ShoppingMeta>> list = new Dictionary<int, List<ShoppingMeta>>();
		int playerLevel = HeroModel.Instance.GetLevel();
		foreach (var info in _dictData.Values)
		{
			if (info.Kind == kind && info.Hide!=1)
			{
				//屏蔽外区次数包
				if (info.Hide == 2 && GlobalVar.isSH)
				{
					continue;
				}
				if (!list.ContainsKey(info.Type))
				{
					List<ShoppingMeta> infoList = new List<ShoppingMeta>();
					list.Add(info.Type, infoList);
				}
				if (playerLevel >= info.Level)
				{
					list[info.Type].Add(info);
				}
			}
		}
		return list;
	}

	public ShoppingMeta QueryByItemId(int itemId)
	{
		foreach (var meta in _dictData.Values)
		{
			if (meta.Award.itemId == itemId)
			{
				return meta;
			}
		}
		return null;
	}
}
