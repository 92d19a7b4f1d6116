/*
 * Merges the player, monster and pet skill tables into one dictionary keyed by skill id and level,
 * then writes each skill's highest level onto every entry as MaxLevel. Level-1 player skills are
 * grouped by their Job and sorted by Faction then Order. Within each group, NeedMastery is kept
 * from dropping for each Faction and trigger type pair. Query builds the composite key from
 * skillId and level, and uses the bare skillId as the key when level is not positive and
 * convertZero is not set.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 技能总表
/// </summary>
public class SkillDao: DaoBase
{
	public Dictionary<long, SkillMeta> _dictData = new Dictionary<long, SkillMeta>();

	public SkillDao()
	{
		Dictionary<int, List<SkillMeta>> monsterSkillDic = new Dictionary<int, List<SkillMeta>>();
		// Tracks the highest Lv seen for each SkillID across all three tables; the final loop
		// copies it onto every entry.
		Dictionary<int, int> maxLevelDic = new Dictionary<int, int>();
		var db = DaoManager.Instance.GetDB(DBName.SkillDB);
		if (db != null)
		{
			var meta = new SkillPlayerMeta();
			for (int i = 0, length = db.Count; i < length; i++)
			{
				meta = new SkillPlayerMeta();
				meta.Init(db[i]);
				var id = ConvertId(meta.SkillID, meta.Lv);
				// A repeated id, within one table or across tables, makes Add throw.
				_dictData.Add(id, meta);

				if (maxLevelDic.ContainsKey(meta.SkillID))
				{
					if (maxLevelDic[meta.SkillID] < meta.Lv)
					{
						maxLevelDic[meta.SkillID] = meta.Lv;
					}
				}
				else
				{
					maxLevelDic.Add(meta.SkillID, meta.Lv);
				}

				//添加初始技能
				var skillId = 0;
				// Only level-1 rows whose Job parses as an int and whose Faction is nonzero join a
				// group, and the parsed Job becomes the group key.
				if (meta.Lv == 1 && int.TryParse(meta.Job, out skillId) && meta.Faction != 0)
				{
					if (monsterSkillDic.ContainsKey(skillId))
					{
						monsterSkillDic[skillId].Add(meta);
					}
					else
					{
						monsterSkillDic.Add(skillId, new List<SkillMeta>() { meta });
					}
				}
			}
		}

		//技能解锁条件做排序调整
		foreach (var kv in monsterSkillDic)
		{
			var list = kv.Value;
			list.Sort((SkillMeta a, SkillMeta b) =>
			{
				if ((a as SkillPlayerMeta).Faction != (b as SkillPlayerMeta).Faction)
				{
					return (a as SkillPlayerMeta).Faction.CompareTo((b as SkillPlayerMeta).Faction);
				}
				return (a as SkillPlayerMeta).Order.CompareTo((b as SkillPlayerMeta).Order);
			});
			
			Dictionary<int, int> dic = new Dictionary<int, int>();
			for (int i = 0; i < list.Count; i++)
			{
				var skill = list[i] as SkillPlayerMeta;
				if(skill.Kind == 0){
					continue;
				}
				// Faction 2 with trigger type 3 gives 20003, so the mastery check runs separately
				// for each Faction and trigger pair, and rows with Kind 0 are left out of it.
				var key = skill.Faction * 10000 + (int)skill.TriggerType;
				if (dic.TryGetValue(key, out var min))
				{
					//后面的技能解锁条件必须大于或等于前面的
					if (min > skill.NeedMastery)
					{
						Logger.LogError($"后面的技能解锁条件必须大于或等于前面的 技能id:{skill.SkillID}");
						// A row below the running maximum is raised to it, so NeedMastery values
						// 50 then 30 leave the second at 50. The maximum is updated only when the
						// value does not drop.
						skill.NeedMastery = min;
					}
					else
					{
						dic[key] = skill.NeedMastery;
					}
				}
				else
				{
					dic.Add(key, skill.NeedMastery);
				}
			}
		}

		db = DaoManager.Instance.GetDB(DBName.SkillMonsterDB);
		if (db != null)
		{
			SkillMonsterMeta meta = null;
			for (int i = 0, length = db.Count; i < length; i++)
			{
				meta = new SkillMonsterMeta();
				meta.Init(db[i]);
				var id = ConvertId(meta.SkillID, meta.Lv);
				_dictData.Add(id, meta);

				if (maxLevelDic.ContainsKey(meta.SkillID))
				{
					if (maxLevelDic[meta.SkillID] < meta.Lv)
					{
						maxLevelDic[meta.SkillID] = meta.Lv;
					}
				}
				else
				{
					maxLevelDic.Add(meta.SkillID, meta.Lv);
				}
			}
		}

		db = DaoManager.Instance.GetDB(DBName.PetSkillDB);
		if (db != null)
		{
			SkillPetMeta meta = null;
			for (int i = 0, length = db.Count; i < length; i++)
			{
				meta = new SkillPetMeta();
				meta.Init(db[i]);
				var id = ConvertId(meta.SkillID, meta.Lv);
				_dictData.Add(id, meta);

				if (maxLevelDic.ContainsKey(meta.SkillID))
				{
					if (maxLevelDic[meta.SkillID] < meta.Lv)
					{
						maxLevelDic[meta.SkillID] = meta.Lv;
					}
				}
				else
				{
					maxLevelDic.Add(meta.SkillID, meta.Lv);
				}
			}
		}

		foreach (var skillMeta in _dictData.Values)
		{
			if (maxLevelDic.ContainsKey(skillMeta.SkillID))
			{
				skillMeta.MaxLevel = maxLevelDic[skillMeta.SkillID];
			}
			else
			{
				skillMeta.MaxLevel = 1;
			}
		}
	}

	private long ConvertId(int skillId, int level)
	{
		// Skill 101 at level 3 gives 101000003; the long multiplier keeps the product from
		// overflowing int for large skill ids.
		return skillId * 1000000L + level;
	}

	public override IMeta Query(GameData key)
	{
		int skillId = (int)key["skillId"];
		int level = key["level"] == null ? 0 : (int)key["level"];
		long id;
		if (level > 0 || (key["convertZero"] != null && (bool)key["convertZero"]))
		{
			id = ConvertId(skillId, level);
		}
		else
		{
			id = skillId;
		}
		SkillMeta ret;
		_dictData.TryGetValue(id, out ret);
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
