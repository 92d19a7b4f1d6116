/*
 * Reads special event rows into a map from function id to limit type to lists of channel or
 * package names. From that map it decides whether a function is open for the current app package
 * and login channel. Query and QueryAll return null, so IsOpenBySpecialEventsDB is the only way to
 * read the data.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialEventsDao:DaoBase
{
	public Dictionary<int, Dictionary<int, List<string>>> _dictData = new Dictionary<int, Dictionary<int, List<string>>>();

	public SpecialEventsDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SpecialEventsDB);
		if (db != null)
		{
			// One meta object is re-initialized for every row, and only its Channel or Package
			// string is copied out.
			var meta = new SpecialEventsMeta();
			for (int i = 0, length = db.Count; i < length; i++)
			{
				meta.Init(db[i]);
				if (!_dictData.ContainsKey(meta.FunctionId))
				{
					_dictData.Add(meta.FunctionId, new Dictionary<int, List<string>>());
				}
				var listsByLimitType = _dictData[meta.FunctionId];
				if (!listsByLimitType.ContainsKey(meta.LimitType))
				{
					listsByLimitType.Add(meta.LimitType, new List<string>());
				}

				// Channel limits store the Channel column and Apple limits store the Package
				// column; any other limit type leaves an empty list under its key.
				if (meta.LimitType == (int)ConfigLimitType.Channel || meta.LimitType == (int)ConfigLimitType.WhiteChannel)
				{
					listsByLimitType[meta.LimitType].Add(meta.Channel);
				}
				else if (meta.LimitType == (int)ConfigLimitType.Apple || meta.LimitType == (int)ConfigLimitType.WhiteApple)
				{
					listsByLimitType[meta.LimitType].Add(meta.Package);
				}

			}
		}
	}

	public override IMeta Query(GameData key)
	{
		return null;
	}

	public override List<IMeta> QueryAll()
	{
		return null;
	}

	public bool IsOpenBySpecialEventsDB(int funcId)
	{
		//配置特殊事件表可以使得功能持久关闭
		if (!_dictData.ContainsKey(funcId))
		{
			return true;
		}

		var funcInfo = _dictData[funcId];
		if (funcInfo.ContainsKey((int)ConfigLimitType.Apple))
		{
			var channels = funcInfo[(int)ConfigLimitType.Apple];
			var currentPackage = MonoSingleton<SDK.SDKManager>.Instance.GetAppName();
			for (int i = 0; i < channels.Count; i++)
			{
				if (currentPackage == channels[i])
					return false;
			}
		}

		if (funcInfo.ContainsKey((int)ConfigLimitType.WhiteApple))
		{
			var channels = funcInfo[(int)ConfigLimitType.WhiteApple];
			var currentPackage = MonoSingleton<SDK.SDKManager>.Instance.GetAppName();
			for (int i = 0; i < channels.Count; i++)
			{
				if (currentPackage == channels[i])
					return true;
			}
		}

		// Once a Channel list exists, its result is returned and any WhiteChannel list for the
		// function is not checked.
		if (funcInfo.ContainsKey((int)ConfigLimitType.Channel))
		{
			var channels = funcInfo[(int)ConfigLimitType.Channel];
			for (int i = 0; i < channels.Count; i++)
			{
				if (MonoSingleton<LoginModule>.Instance.GetChannelName() == channels[i])
					return false;
			}

			return true;
		}

		if (funcInfo.ContainsKey((int)ConfigLimitType.WhiteChannel))
		{
			var channels = funcInfo[(int)ConfigLimitType.WhiteChannel];
			for (int i = 0; i < channels.Count; i++)
			{
				if (MonoSingleton<LoginModule>.Instance.GetChannelName() == channels[i])
					return true;
			}

			return false;
		}

		return true;
	}
}
