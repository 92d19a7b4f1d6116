/*
 * Loads job and faction level rows keyed by a composite of Job and Faction. A lookup takes a
 * GameData with "Job" and an optional "Faction" that defaults to 1.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 职业阵营等级表
/// </summary>
public class SkillFactionDao : DaoBase
{
	public Dictionary<long, SkillFactionMeta> _dictData = new Dictionary<long, SkillFactionMeta>();

	public SkillFactionDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SkillFactionDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new SkillFactionMeta();
				meta.Init(db[i]);
				var id = ConvertId(meta.Job, (int)meta.Faction);
				_dictData.Add(id, meta);
			}
		}
	}

	private long ConvertId(int jobId, int factionId)
	{
		// Job 3 with faction 2 gives 3000002, so faction values below 1000000 keep the keys of
		// different jobs apart.
		return jobId * 1000000 + factionId;
	}

	public override IMeta Query(GameData key)
	{
		int id = (int)key["Job"];
		int faction = key["Faction"] == null ? 1 : (int)key["Faction"];
		SkillFactionMeta meta;
		_dictData.TryGetValue(ConvertId(id, faction), out meta);
		return meta;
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
