/*
 * Loads shop goods rows into a long-keyed table by ShopID and serves lookups by an int key, plus a
 * fresh list of all rows.
 */
using System.Collections.Generic;

public class ShopGoodsDao: DaoBase
{
	public Dictionary<long, ShopGoodsMeta> _dictData = new Dictionary<long, ShopGoodsMeta>();

	public ShopGoodsDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.ShopGoodsDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new ShopGoodsMeta();
				meta.Init(db[i]);
				_dictData.Add(meta.ShopID, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		// The int key is widened to long so it matches the dictionary's key type.
		long k = key;
		ShopGoodsMeta ret;
		_dictData.TryGetValue(k, out ret);
		return ret;
	}

	public override List<IMeta> QueryAll()
	{
		List<IMeta> list = new List<IMeta>();
		foreach (var meta in _dictData.Values)
		{
			list.Add(meta);
		}
		return list;
	}
}
