/*
 * Loads skill base rows keyed by SkillID for id lookups and full listing. Any exception while
 * reading rows is caught and logged with the SkillID of the last meta read, and loading stops
 * there, so only rows added before the failure are kept.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 技能ID表
/// </summary>
public class SkillBaseDao: DaoBase
{
	public Dictionary<int, SkillBaseMeta> _dictData = new Dictionary<int, SkillBaseMeta>();

	public SkillBaseDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SkillBaseDB);
		if (db != null)
		{
			SkillBaseMeta meta = null;
			try
			{
				for (int i = 0; i < db.Count; i++)
				{
					meta = new SkillBaseMeta();
					meta.Init(db[i]);
					_dictData.Add(meta.SkillID, meta);
				}
			}
			catch (System.Exception e)
			{
				Logger.LogError(string.Format("初始化配置(SkillBaseDB)失败 ID:{0}\n{1}", meta.SkillID, e.Message));
			}
		}
	}

	public override IMeta Query(int key)
	{
		SkillBaseMeta ret;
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
