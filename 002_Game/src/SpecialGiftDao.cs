/*
 * Loads special gift rows keyed by KeyID. Query looks one up by id, while QueryAll filters the
 * rows against the current season and TimeManager's activity windows.
 */
using System.Collections.Generic;

public class SpecialGiftDao: DaoBase
{
	public Dictionary<int, SpecialGiftMeta> _dictData = new Dictionary<int, SpecialGiftMeta>();

	public SpecialGiftDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SpecialGiftDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new SpecialGiftMeta();
				meta.Init(db[i]);
				_dictData.Add(meta.KeyID, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		int k = key;
		SpecialGiftMeta ret;
		_dictData.TryGetValue(k, out ret);
		return ret;
	}

	public override List<IMeta> QueryAll()
	{
		var curSeason = SeasonModel.Instance.GetCurSeason();
		List<IMeta> list = new List<IMeta>();
		foreach (var ret in _dictData.Values)
		{
			bool isOpen = false;
			// Rows with TimeType 1 or 5 skip the window check and are left out while the current
			// season is above 1. Every other row is kept only if TimeManager reports its converted
			// start and end as open.
			if (ret.TimeType == 1 || ret.TimeType == 5)
			{
				isOpen = curSeason > 1;
			}
			if (!isOpen)
			{
				int startTime = 0;
				int endTime = 0;
				TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)ret.TimeType, ret.TimeValue, ref startTime, ref endTime);
				if (TimeManager.Instance.CheckActivityIsOpen(startTime, endTime))
				{
					list.Add(ret);
				}
			}
		}
		return list;
	}
}
