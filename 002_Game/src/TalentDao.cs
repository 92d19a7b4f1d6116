/*
 * Loads talent tree rows keyed by PointId and serves lookups by an int point id, which converts to
 * the long key, plus a list of every talent row.
 */
using System.Collections.Generic;
using LitJson;

//天赋树表
public class TalentDao : DaoBase
{
	public Dictionary<long, TalentMeta> _dictData = new Dictionary<long, TalentMeta>();

	public TalentDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.TalentDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var data = new TalentMeta();
				data.Init(db[i]);
				// Two rows with the same PointId make Add throw.
				_dictData.Add(data.PointId, data);
			}
		}
	}

	#region 接口实现
	public override IMeta Query(int key)
	{
		TalentMeta info;
		_dictData.TryGetValue(key, out info);
		return info;
	}

	public override List<IMeta> QueryAll()
	{
		List<IMeta> list = new List<IMeta>();
		foreach (var info in _dictData.Values)
		{
			list.Add(info);
		}
		return list;
	}
	#endregion
}
