/*
 * Loads award rows keyed by AwardType. In developer mode it also checks each row's award pool
 * against the item table and logs any entry whose item is missing, whose pet count exceeds 1, or
 * whose count is not positive. These checks only log, and every row is still stored.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class TaoTaoDao: DaoBase
{
	public Dictionary<int, TaoTaoMeta> _dictData = new Dictionary<int, TaoTaoMeta>();

	public TaoTaoDao()
	{
		var db = DaoManager.Instance.GetDB(DBName.TaoTaoDB);
		if (db != null)
		{
			for (int i = 0, length = db.Count; i < length; i++)
			{
				var meta = new TaoTaoMeta();
				meta.Init(db[i]);
				if(DeveloperMode.isEnable){
					// AwardPool holds entries split by "|", each with four ":" fields read as
					// type, item id, weight and count. So "1:1001:50:2" gives item 1001 with
					// weight 50 and count 2, and a malformed field makes int.Parse throw.
					var awardPoolStrs = meta.AwardPool.Split("|", StringSplitOptions.None);
					foreach(var awardPoolStr in awardPoolStrs){
						var awardInfo = awardPoolStr.Split(":", StringSplitOptions.None);
						var awardType = int.Parse(awardInfo[0]);
						var awardItemId = int.Parse(awardInfo[1]);
						var awardWeight = int.Parse(awardInfo[2]);
						var awardCount = int.Parse(awardInfo[3]);
						var itemMeta = DaoManager.Instance.Query(DBName.ItemDB, awardItemId, true) as ItemMeta;
						if(itemMeta == null){
							Logger.LogError($"扭蛋机 TaoTao 道具配置中无道具 itemId == {awardItemId}");
						}
						if(itemMeta != null && itemMeta.Kind == EnumItemKind.PET && awardCount > 1)
						{
							Logger.LogError($"扭蛋机 TaoTao 宠物配置数量大于1 itemId == {awardItemId}");
						}
						if(awardCount <= 0){
							Logger.LogError($"扭蛋机 TaoTao 数量小于等于0 itemId == {awardItemId}");
						}

					}
				}
				_dictData.Add(meta.AwardType, meta);
			}
		}
	}

	public override IMeta Query(int key)
	{
		int k = key;
		TaoTaoMeta d;
		_dictData.TryGetValue(k, out d);
		return d;
	}

	public override List<IMeta> QueryAll()
	{
		List<IMeta> list = new List<IMeta>();
		foreach (var d in _dictData.Values)
		{
			list.Add(d);
		}
		return list;
	}
}
