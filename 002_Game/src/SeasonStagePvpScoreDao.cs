/*
 * Loads the SeasonStagePvpScoreDB rows into a dictionary keyed by SeasonstageId when constructed,
 * then serves single lookups by that id and a fresh list of every loaded row.
 */
using System.Collections.Generic;

public class SeasonStagePvpScoreDao: DaoBase
{
	public Dictionary<int, SeasonStagePvpScoreMeta> _dictData = new Dictionary<int, SeasonStagePvpScoreMeta>();

	public SeasonStagePvpScoreDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.SeasonStagePvpScoreDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new SeasonStagePvpScoreMeta();
				meta.Init(db[i]);
				// Dictionary.Add throws on a repeated SeasonstageId, which stops construction.
				_dictData.Add(meta.SeasonstageId, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		SeasonStagePvpScoreMeta ret;
		_dictData.TryGetValue(key, out ret);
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
