/*
 * Keeps the client-side state of gold equipment and works out its red-dot hints. Worn items are
 * stored in _equipMapData, keyed by equip position. Per-grade slot data is stored in
 * goldEquipData, keyed by grade; it holds strengthen levels, slot unlock flags, and the illusion
 * value and level. Server snapshots arrive through SetGoldEquipData and SetGoldEquipMapData, and
 * later single edits go through the Update, Add, Remove and Set methods. Init registers six
 * red-dot predicates with RedManager and wires UpdateAllRed to UI events, so each predicate
 * re-reads this state, the config tables and item counts on demand. A developer-only chain of
 * delayed callbacks unlocks slots by sending requests and re-checking state after short waits.
 */
using System;
using System.Collections.Generic;
using NetCmd;

public class GoldEquipModel : Singleton<GoldEquipModel>
{
	/// <summary>
	/// The nine positions in display order. GetGoldEquipData turns a display index into a position
	/// through this list, and the evolve red dot and the developer unlock routine walk it in this
	/// order.
	/// </summary>
	public static readonly List<int> ShowEquipPos = new List<int>()
	{
		(int)EnumEquipPos.LEFT_WEAPON, (int)EnumEquipPos.NECKLACE, (int)EnumEquipPos.HELMET, (int)EnumEquipPos.ARMOR,
		(int)EnumEquipPos.RIGHT_WEAPON, (int)EnumEquipPos.GLOVES, (int)EnumEquipPos.RING, (int)EnumEquipPos.BOOT, (int)EnumEquipPos.CLOSH,
	};
	/// <summary>
	/// Key is the equip position (cast from EnumEquipPos), and the value is the item worn there; a
	/// position with nothing worn has no key.
	/// </summary>
	private Dictionary<int, ItemPropertyData> _equipMapData = new Dictionary<int, ItemPropertyData>();//用于仓库和主角身上的装备共用一份数据
	public Dictionary<int, ItemPropertyData> EquipMapData { get { return _equipMapData; } }
	/// <summary>
	/// Key is the grade, starting at 1. SetGoldEquipData rebuilds it with one entry for each
	/// GoldEquipGradeDB row, and several readers index it directly, so they rely on that having
	/// run.
	/// </summary>
	public Dictionary<int, GoldEquipData> goldEquipData = new Dictionary<int, GoldEquipData>();
	/// <summary>
	/// Only SetRefineRedDotState writes this; UpdateGoldEquipRefine ANDs it into its result, so the
	/// refine dot is off while this is false whatever the materials.
	/// </summary>
	private bool _hasRefineRedDot = false;//末日进阶红点
	public override void Dispose()
	{

	}

	/// <summary>
	/// Each AddRedPointFun call pairs a red type with the predicate that computes it and the
	/// function id it belongs to. After registration, UpdateRedType for that type runs the
	/// predicate.
	/// </summary>
	public override void Init()
	{
		//红点绑定
		Singleton<RedManager>.Instance.AddRedPointFun(RedType.GoldEquipUpGrade, UpdateGoldFeedRed, EnumFunctionId.GoldEquip);
		Singleton<RedManager>.Instance.AddRedPointFun(RedType.GoldEquipGetAttribute, UpdateGoldEquipStrengthRed, EnumFunctionId.GoldEquip);
		Singleton<RedManager>.Instance.AddRedPointFun(RedType.GoldEquipAwakenUp, UpdateGoldEquipAwakenUpRed,EnumFunctionId.GoldEquipAwaken);
		Singleton<RedManager>.Instance.AddRedPointFun(RedType.GoldEquipIllusionUp, UpdateGoldEquipAwakenIllusion, EnumFunctionId.GoldEquipAwaken);
		Singleton<RedManager>.Instance.AddRedPointFun(RedType.GoldEquipRefine, UpdateGoldEquipRefine, EnumFunctionId.GoldEquipRefine);
		Singleton<RedManager>.Instance.AddRedPointFun(RedType.GoldEquipEvolution, UpdataGoldEquipEvolve, EnumFunctionId.GoldEquipEvolve);
		//守望末日窗口当初始化，数据改变时，更新红点
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, UpdateAllRed);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagInit, UpdateAllRed);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GoldEquipAllData, UpdateAllRed);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GoldEquipWear, UpdateAllRed);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFunOpenChange, UpdateAllRed);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnMoneysChange, UpdateAllRed);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ClickGoldEquipAwakenItem, UpdateAllRed);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GoldEquipIllusionUpgrade, UpdateAllRed);
		
		// Only evolution depends on hero level here (through the season stage limits in
		// IsGradeMeet), so a level change refreshes just that type.
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int)ObserverPropertyType.Level, (property) =>
		{
			Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipEvolution);
		});
	}

	/// <summary>
	/// The object parameter is ignored; it exists so the method fits the UI listener signature.
	/// UpdateGoldFeedRed re-runs the other predicates, so one call does more config lookups than
	/// the six lines suggest.
	/// </summary>
	public void UpdateAllRed(object obj = null)
	{
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipUpGrade);
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipGetAttribute);
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipAwakenUp);
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipIllusionUp);
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipRefine);
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipEvolution);
	}
	/// <summary>
	/// 读取末日精炼红点
	/// </summary>
	/// <returns></returns>
	public bool GetRefineRedDotState()
	{
		return _hasRefineRedDot;
	}
	/// <summary>
	/// 是否末日精炼提醒红点
	/// </summary>
	/// <param name="hasRemind"></param>
	public void SetRefineRedDotState(bool hasRemind)
	{
		// The flag is stored before the broadcast and refreshes so that listeners and the two
		// predicates read the new value.
		_hasRefineRedDot = hasRemind;
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipRefineRedDot);
		//影响一键升阶和末日进阶
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipUpGrade);
		Singleton<RedManager>.Instance.UpdateRedType(RedType.GoldEquipRefine);
	}
	/// <summary>
	/// 根据赛季开放情况获取阶数配置
	/// </summary>
	/// <returns></returns>
	public List<GoldEquipGradeMeta> GetGoldEquipGradeMetas()
	{
		//根据赛季检查阶位有没有开放
		var list = Singleton<DaoManager>.Instance.QueryAll(DBName.GoldEquipGradeDB);
		// Keeps every season-1 grade. A grade of a later season is kept only when the hero level
		// is above the LevelLimit of the last stage of the previous season; for example, a
		// LevelLimit of 80 needs level 81. If the previous season has no stages, the grade is
		// excluded. Order follows QueryAll.
		var res = new List<GoldEquipGradeMeta>();
		var dao = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
		for (int i = 0; i < list.Count; i++)
		{
			var meta = list[i] as GoldEquipGradeMeta;
			//1赛季
			if (meta.Season == 1)
			{
				res.Add(list[i] as GoldEquipGradeMeta);
			}
			else
			{
				var stageList = dao.QueryAllBySeason(meta.Season - 1);
				//如果达到等级限制
				if (stageList.Count != 0 && stageList[stageList.Count - 1].LevelLimit + 1 <= Singleton<HeroModel>.Instance.GetLevel())
				{
					res.Add(list[i] as GoldEquipGradeMeta);
				}
			}
		}
		return res;
	}
	#region redDot更新逻辑
	/// <summary>
	/// 一键升阶: 使用精炼材料、使用幻化材料、解锁新的幻化
	/// </summary>
	/// <returns></returns>
	private bool UpdateGoldEquipAwakenUpRed()
	{
		// Short-circuits, so the illusion check runs only when no worn item can be awakened.
		return UpdateGoldEquipAwakenRed() || UpdateGoldEquipAwakenIllusion();
	}
	/// <summary>
	/// 当材料足够精炼并将增加属性时为true
	/// </summary>
	/// <returns></returns>
	private bool UpdateGoldEquipRefine()
	{
		//功能未开放则不显示(主角穿戴的装备性能为开启)
		if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GoldEquipRefine, false))
		{
			return false;
		}
		// Starts true and is only ever cleared, so one short item clears it for all. With nothing
		// worn the loop does not run and the result is just _hasRefineRedDot.
		var res = true;
		//穿戴的装备属性
		var job = (int)Singleton<HeroModel>.Instance.GetJob();
		foreach (var val in GetGoldEquipDatas())
		{
			var itemPropertyData = val.Value;
			var itemMeta = itemPropertyData.GetEquipMeta();
			var pos = (int)itemMeta.EquipPos;
			// The refine row is keyed by job, item grade and position, so two items of the same
			// grade at different positions can cost different amounts.
			var convertId = GoldEquipRefineDao.ConvertId(job, itemMeta.Grade, pos);
			var refineUpConfig = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipRefineDB, convertId) as GoldEquipRefineMeta;
			//计算消耗是否足够
			var consumes = refineUpConfig.ExpendMat.Split(",");
			for (var j = 0; j < consumes.Length; j++)
			{
				if (!string.IsNullOrEmpty(consumes[j]))
				{
					int mat = int.Parse(consumes[j].Split(":")[0]);
					int count = int.Parse(consumes[j].Split(":")[1]);
					if (!Singleton<ItemModel>.Instance.CheckItemCount(mat, count, false))
					{
						res = false;
						// This break only leaves the material loop; the copper check below still
						// runs for this item, and the outer loop goes on to the next item.
						break;
					}
				}
			}
			//金币消耗
			if (!Singleton<ItemModel>.Instance.CheckItemCount((int)ItemIdDefine.MONEY_COPPER, refineUpConfig.ExpendMoney, false))
			{
				res = false;
			}
		}

		return res && _hasRefineRedDot;
	}

	/// <summary>
	/// 末日进阶
	/// </summary>
	/// <returns></returns>
	private bool UpdataGoldEquipEvolve()
	{
		var res = false;
		//功能未开放则不显示(主角穿戴的装备性能为开启)
		if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GoldEquipEvolve, false))
		{
			// Only grades open for the current season and hero level are considered.
			var metas = GetGoldEquipGradeMetas();
			//遍历，结果记录最高值
			for (int grade = 2; grade <= metas.Count; grade++)
			{
				// Indexes directly, so it needs SetGoldEquipData to have created an entry for this
				// grade.
				var equip = goldEquipData[grade];
				for (var k = 0; k < ShowEquipPos.Count; k++)
				{
					var pos = ShowEquipPos[k];
					// A position missing from SlotUnlockMap counts as locked.
					var isOpen = equip.SlotUnlockMap.ContainsKey(pos) && equip.SlotUnlockMap[pos];
					if (!isOpen)
					{
						//有开启条件，则红点，退出循环
						if (IsGradeMeet(pos, grade, true))
						{
							res = true;
							break;
						}
					}
				}

				// The first locked slot that is ready ends both loops.
				if (res) break;
			}
		}

		return res;
	}
	/// <summary>
	/// 解锁新的幻化提示: 格子等级；幻化值
	/// </summary>
	/// <returns></returns>
	private bool UpdateGoldEquipAwakenIllusion()
	{
		var res = false;
		//功能未开放则不显示(主角穿戴的装备性能为开启)
		if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GoldEquipAwaken, false))
		{
			var job = (int) Singleton<HeroModel>.Instance.GetJob();
			//根据赛季检查阶位有没有开放
			var metas = GetGoldEquipGradeMetas();
			for (var i = 0; i < metas.Count; i++)
			{
				var grade = metas[i].Grade;
				var curIllusionValue = GetIllusionValue(grade);
				var curIllusionLevel = GetIllusionLevel(grade);
				// At illusion level 0 the level-1 row is read; it is only needed here for LvMax.
				var curConvertId = GoldEquipIllusionDao.ConvertId(job, grade, curIllusionLevel == 0 ? 1 : curIllusionLevel);
				var curIllusionConsume = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, curConvertId) as GoldEquipIllusionMeta;
				// Clamped into 1..LvMax. Level 0 gives next level 1; a level already at LvMax
				// stays at LvMax, and the check below then fails on its first condition.
				var nextLevel = System.Math.Clamp(curIllusionLevel + 1, 1, curIllusionConsume.LvMax);
				var nextConvertId = GoldEquipIllusionDao.ConvertId(job, grade, nextLevel);
				var nextIllusionConsume = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, nextConvertId) as GoldEquipIllusionMeta;
				//可升级且满足下阶幻化示需
				if (curIllusionLevel < curIllusionConsume.LvMax && curIllusionValue >= nextIllusionConsume.GetIllusion)
				{
					res = true;
					break;
				}
			}
		}

		return res;
	}
	/// <summary>
	/// 幻化升级: 每个已开放格子的"当前装备"都达对应格子等级，并且升级所需材料都达到
	/// </summary>
	/// <returns></returns>
	private bool UpdateGoldEquipAwakenRed()
	{
		var res = false;
		//功能未开放则不显示(主角穿戴的装备性能为开启)
		if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GoldEquipAwaken, false))
		{
			var job = (int)Singleton<HeroModel>.Instance.GetJob();
			// Goes through Instance, which for this singleton is the same object as this.
			foreach (var val in Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas())
			{
				var itemPropertyData = val.Value;
				var itemMeta = itemPropertyData.GetEquipMeta();
				var pos = (int)itemMeta.EquipPos;
				var grade = itemMeta.Grade;
				var curAwakenStar = itemPropertyData.GetAwakenStar();
				// Star 0 reads the star-1 row, only to get MaxStar.
				var convertIdNow = GoldEquipAwakenDao.ConvertId(job, grade, curAwakenStar == 0 ? 1 : curAwakenStar, pos);
				var curAwakenConfig = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, convertIdNow) as GoldEquipAwakenMeta;
				// For example, star 2 with MaxStar 5 gives next star 3. At MaxStar the next star
				// stays at MaxStar and isMax below becomes true.
				var nextStar = System.Math.Clamp(itemPropertyData.GetAwakenStar() + 1, 1, curAwakenConfig.MaxStar);
				var convertIdNext = GoldEquipAwakenDao.ConvertId(job, grade, nextStar, pos);
				var nextAwakenConfig = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, convertIdNext) as GoldEquipAwakenMeta;
				// Compares the current star with MaxStar from the next-star row.
				var isMax = curAwakenStar >= nextAwakenConfig.MaxStar;
				//计算消耗是否足够
				bool isCounEnough = true;
				// Costs come from the next-star row, so they are the price of the next awaken
				// step.
				var consumes = nextAwakenConfig.ExpendMat.Split(",");
				for (var j = 0; j < consumes.Length; j++)
				{
					if (!string.IsNullOrEmpty(consumes[j]))
					{
						int mat = int.Parse(consumes[j].Split(":")[0]);
						int count = int.Parse(consumes[j].Split(":")[1]);
						if (!Singleton<ItemModel>.Instance.CheckItemCount(mat, count, false))
						{
							isCounEnough = false;
							break;
						}
					}
				}
				
				// The first item that is below max and can pay both materials and copper lights
				// the dot and stops the scan.
				if (!isMax && isCounEnough && Singleton<ItemModel>.Instance.CheckItemCount((int)ItemIdDefine.MONEY_COPPER, nextAwakenConfig.ExpendMoney, false))
				{
					res = true;
					break;
				}
			}
		}

		return res;
	}
	/// <summary>
	///1 穿戴装备格子开放情况(当前开启的)
	///2 升级材料是否足够
	///3 格子等级是否未满级:检查guid是否为0，如果为0表示此格子下级可用未解锁
	/// </summary>
	private bool UpdateGoldEquipStrengthRed()
	{
		//功能未开放则不显示(主角穿戴的装备性能为开启)
		if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GoldEquip, false))
		{
			return false;
		}
			// Each worn item is checked against the strengthen level of its own grid, keyed by the
			// item's grade and position.
			var equipPropDatas = GetGoldEquipDatas();
			foreach (var val in equipPropDatas)
			{
				var itemPropertyData = val.Value;
				var jobKind = (int)Singleton<HeroModel>.Instance.GetJob();

				var itemMeta = itemPropertyData.GetEquipMeta();
				var grade = itemMeta.Grade;
				var equipPos = (int)itemMeta.EquipPos;
				// Reads the row for the next grid level, clamped to 1..15. Grid level 3 reads row
				// 4; level 15 reads row 15, and the Max check below then rejects it.
				var strengthenLv = System.Math.Clamp(GetGridStrengthLv(equipPos, grade) + 1, 1, 15);
				var nextConvertId = GoldEquipStrengthenDao.ConvertId(jobKind, grade, strengthenLv, equipPos);
				var nextGoldEquipStrengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipStrengthenDB, nextConvertId) as GoldEquipStrengthenMeta;
				// Unlike refine and awaken, ExpendMat is read here as a single "itemId:count"
				// pair.
				var mat = int.Parse(nextGoldEquipStrengthenMeta.ExpendMat.Split(":")[0]);
				var count = int.Parse(nextGoldEquipStrengthenMeta.ExpendMat.Split(":")[1]);
				// Returns on the first worn item that can pay material and copper and whose grid
				// is still below the row's Max.
				if (Singleton<ItemModel>.Instance.CheckItemCount(mat, count, false) && Singleton<ItemModel>.Instance.CheckItemCount((int)ItemIdDefine.MONEY_COPPER, nextGoldEquipStrengthenMeta.ExpendMoney, false) && GetGridStrengthLv(equipPos, grade) < nextGoldEquipStrengthenMeta.Max)
				{
					return true;
				}
			}

		return false;
	}
	/// <summary>
	/// 一键升阶
	/// </summary>
	private bool UpdateGoldFeedRed()
	{
		// The dots are checked in this order and stop at the first true. The refine flag feeds in
		// through UpdateGoldEquipRefine, which is why SetRefineRedDotState also refreshes this
		// type.
		return UpdateGoldEquipStrengthRed() 
		       || UpdateGoldEquipAwakenUpRed() 
		       || UpdateGoldEquipRefine() 
		       || UpdataGoldEquipEvolve()
		;
	}
	#endregion
	
	public Dictionary<int, ItemPropertyData> GetGoldEquipDatas()
	{
		return _equipMapData;
	}
	/// <summary>
	/// Bag items of kind GOLD_EQUIP; these are apart from the worn items in _equipMapData.
	/// </summary>
	public List<ItemPropertyData> GetGoldEquipDatasInBag()
	{
		return Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GOLD_EQUIP);
	}

	//强化
	public void UpdateSingeGoldEquip(int grade, int pos, int strengthLv)
	{
		// Indexes goldEquipData[grade] directly, so the grade entry must already exist; the
		// position entry is created when missing.
		if (!goldEquipData[grade].StrengthenMap.ContainsKey(pos))
		{
			goldEquipData[grade].StrengthenMap.Add(pos, strengthLv);
		}

		goldEquipData[grade].StrengthenMap[pos] = strengthLv;
	}
	/// <summary>
	/// Adds or replaces by position, so equipping over an occupied slot replaces the old item.
	/// </summary>
	public void UpdateGoldEquipData(int pos, ItemPropertyData itemPropertyData)
	{
		if (_equipMapData.ContainsKey(pos))
		{
			_equipMapData[pos] = itemPropertyData;
		}
		else
		{
			_equipMapData.Add(pos, itemPropertyData);
		}
	}
	public void RemoveGoldEquipData(int pos)
	{
		if (_equipMapData.ContainsKey(pos))
		{
			_equipMapData.Remove(pos);
		}
	}
	/// <summary>
	/// Rebuilds from scratch with keys 1 to the GoldEquipGradeDB row count; for example, 5 rows
	/// give keys 1 to 5. Grades the server left out get an empty GoldEquipData, and server grades
	/// outside that range are dropped.
	/// </summary>
	public void SetGoldEquipData(Google.Protobuf.Collections.MapField<int, GoldEquipOneGradeBag> gradeMap)
	{
		goldEquipData.Clear();
		var list = Singleton<DaoManager>.Instance.QueryAll(DBName.GoldEquipGradeDB);
		for (int i = 1; i < list.Count + 1; i++)
		{
			GoldEquipOneGradeBag _;
			if (gradeMap.TryGetValue(i, out _))
			{
				goldEquipData.Add(i, new GoldEquipData(_));
			}
			else
			{
				goldEquipData.Add(i, new GoldEquipData());
			}
		}
	}
	/// <summary>
	/// Replaces all worn data; MapField keys are unique, so Add cannot hit a duplicate here.
	/// </summary>
	public void SetGoldEquipMapData(Google.Protobuf.Collections.MapField<int, ObjProperty> equipMap)
	{
		_equipMapData.Clear();
		foreach (var val in equipMap)
		{
			_equipMapData.Add(val.Key, new ItemPropertyData(val.Value.Objprops, val.Value.ObjID));
		}
	}

	/// <summary>
	/// 根据位置和阶数获取装备配置
	/// </summary>
	/// <returns></returns>
	public ItemMeta GetGoldEquipItemMeta(int pos, int grade)
	{
		// Returns the first item of the grade that fits the hero's job and the position, or null
		// when the grade has no list or nothing matches.
		ItemMeta meta = null;
		var itemDao = Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao;
		var itemEquipDao = Singleton<DaoManager>.Instance.GetDao(DBName.ItemEquipDB) as ItemEquipDao;
		if (itemDao.goldEquipGrade.TryGetValue(grade, out var gradeList))
		{
			var job = (int)Singleton<HeroModel>.Instance.GetJob();
			for (int i = 0; i < gradeList.Count; i++)
			{
				var itemEquipMeta = itemEquipDao.Query(gradeList[i]) as ItemEquipMeta;
				if (itemEquipMeta.NeedJob.Contains(job) && (int)itemEquipMeta.EquipPos == pos)
				{
					//是武器，且为双刀系
					if (pos == (int)EnumEquipPos.RIGHT_WEAPON)
					{
						// Looks up the item worn at the same position being searched. When one is
						// worn, a candidate that is not DOUBLE_SWORD and whose weapon type differs
						// from it is skipped.
						var leftThenData = GetEquipDataByPos(pos);
						if (leftThenData != null && (int)itemEquipMeta.WeaponType != (int)EnumWeaponType.DOUBLE_SWORD 
						                         && itemEquipMeta.WeaponType != leftThenData.GetEquipMeta().WeaponType)
						{
							continue;
						}
					}

					meta = itemDao.Query(gradeList[i]) as ItemMeta;
					break;
				}
			}
		}
		return meta;
	}
	
	public ItemPropertyData GetGoldEquipData(int index)
	{
		// The index is into ShowEquipPos (0 to 8); any other index throws
		// ArgumentOutOfRangeException from the list indexer. Returns null when nothing is worn
		// there.
		var pos = ShowEquipPos[index];
		ItemPropertyData itemData = null;
		if (_equipMapData.ContainsKey(pos))
		{
			itemData = _equipMapData[pos];
		}
		
		return itemData;
	}

	/// <summary>
	/// 进阶成功且解锁格子
	/// </summary>
	/// <returns></returns>
	public void UpDataUnLockSolt(int pos, int grade, int strengthenLevel)
	{
		// Writes the new strengthen level and marks the slot unlocked in the given grade's entry.
		if (!goldEquipData.TryGetValue(grade, out var value))
		{
			value = new GoldEquipData();
		}

		value.StrengthenMap[pos] = strengthenLevel;
		value.SlotUnlockMap[pos] = true;
	}
	/// <summary>
	/// 设置装备属性
	/// </summary>
	/// <param name="objProp"></param>
	public void SetEquipProp(ObjProperty objProp)
	{
		// Searches worn items first, then the bag. An unknown id changes nothing and sends no
		// OnEquipChange broadcast.
		ItemPropertyData itemData = GetEquipDataByObjId(objProp.ObjID);
		if (itemData != null)
		{
			itemData.UpdateProperties(objProp.Objprops);
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);
		}
	}

	/// <summary>
	/// Only worn items are searched; returns null when the object is not worn.
	/// </summary>
	public ItemPropertyData GetUseEquipDataByObjId(uint objId)
	{
		foreach (var val in Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas())
		{
			var itemPropertyData = val.Value;
			if (itemPropertyData.ObjId == objId)
			{
				return itemPropertyData;
			}
		}
		return null;
	}
	public ItemPropertyData GetEquipDataByObjId(uint objId)
	{
		ItemPropertyData itemData = null;
		//只查缓存
		foreach(var val in _equipMapData)
		{
			if(val.Value.ObjId == objId)
			{
				itemData = val.Value;
				break;
			}
		}
		if (itemData == null)
		{
			var goldEquipsInBag = GetGoldEquipDatasInBag();
			for (int i = 0; i < goldEquipsInBag.Count; i++)
			{
				if (goldEquipsInBag[i].ObjId == objId)
				{
					itemData =  goldEquipsInBag[i];
					break;
				}
			}
		}
		return itemData;
	}
	/// <summary>
	/// A grade of 0 returns whatever is worn at the position. Any other grade returns null unless
	/// the worn item has exactly that grade.
	/// </summary>
	public ItemPropertyData GetEquipDataByPos(int equipPos, int grade = 0)
	{
		ItemPropertyData result = null;
		var equipDatas = GetGoldEquipDatas();
		if (equipDatas.ContainsKey(equipPos))
		{
			result = equipDatas[equipPos];
			if (grade != 0 && result.GetEquipMeta().Grade != grade)
			{
				//装备阶数与显示的格子的阶数不对应
				result = null;
			}
		}
		return result;
	}
	public bool CheckEquipIsOnHero(uint objId)
	{
		foreach (var val in Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas())
		{
			var itemPropertyData = val.Value;
			if (itemPropertyData.ObjId == objId)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 装备物品，将武器和装备数据缓存
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="grade"></param>
	/// <param name="equipData"></param>
	public void AddEquipData(int pos, int grade, ItemPropertyData equipData)
	{
		// The position is stamped on the item before it is stored, so GetEquipPos agrees with the
		// dictionary key that GetGoldEquipResonceLevel relies on.
		equipData.SetEquipPos(pos);
		UpdateGoldEquipData(pos, equipData);
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);
	}
	/// <summary>
	/// The grade parameter plays no part; only the position is removed.
	/// </summary>
	public void RemoveEquipItem(int pos, int grade)
	{
		RemoveGoldEquipData(pos);
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);
	}

	/// <summary>
	/// Gives 0 when the grade or the position has no record, so an untouched grid reads as level 0.
	/// </summary>
	public int GetGridStrengthLv(int equipPos, int grade)
	{
		if (goldEquipData.ContainsKey(grade) && goldEquipData[grade].StrengthenMap.ContainsKey(equipPos))
		{
			return goldEquipData[grade].StrengthenMap[equipPos];
		}
		return 0;
	}
	public int GetGridUnLockGrade(int equipPos)
	{
		// Walks GoldEquipGradeDB rows from the second row in order and stops at the first grade
		// where this position is not unlocked. It returns the last grade reached, or 1 if none.
		// For example, with rows for grades 1 to 4 and the slot unlocked at 2 and 3, the result is
		// 3.
		var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.GoldEquipGradeDB);
		int grade = 1;
		//q：记录的等级是数据库中grade(第一阶是1)，传入时要+1
		for(int i = 1; i < metas.Count; i++)
		{
			var data = metas[i] as GoldEquipGradeMeta;
			if (!goldEquipData.TryGetValue(data.Grade, out var value) || !value.SlotUnlockMap.TryGetValue(equipPos, out var isUnlock) || !isUnlock)
			{
				break;
			}
			grade = data.Grade;
		}
		return grade;
	}
	public Dictionary<int, int> GetStrengthenPropDict(ItemEquipMeta itemEquipMeta, int strengthenLv)
	{
		// An over-range level is logged and clamped rather than rejected.
		if (strengthenLv > itemEquipMeta.StrengthenLevelMax)
		{
			Logger.LogError("强化等级超过了配置最高等级");
			strengthenLv = itemEquipMeta.StrengthenLevelMax;
		}

		Dictionary<int, int> res = itemEquipMeta.GetEquipPropDict();
		// At level 0 or below, the base dictionary from GetEquipPropDict comes back as is, not a
		// copy.
		if (strengthenLv <= 0)
		{
			return res;
		}
		
		// The strengthen row is keyed by the item's first NeedJob entry, its grade, its level and
		// its position.
		int convertId = GoldEquipStrengthenDao.ConvertId(itemEquipMeta.NeedJob[0], itemEquipMeta.Grade, strengthenLv, (int)itemEquipMeta.EquipPos);
		var goldEquipStrengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipStrengthenDB, convertId) as GoldEquipStrengthenMeta;
		Dictionary<int, int> strengthenRes = new Dictionary<int, int>();
		// Only the base properties' keys appear in the result; a strengthen property the base
		// lacks is dropped. For example, base 100 with a row value of 20 gives 120.
		foreach (var val in res)
		{
			var key = val.Key; 
			int value = 0;
			if (goldEquipStrengthenMeta.PropValue.ContainsKey(key))
			{
				value = goldEquipStrengthenMeta.PropValue[key];
			}
			strengthenRes.Add(val.Key, value + val.Value);
		}
		return strengthenRes;
	}
	public Dictionary<int, int> GetAwakenPropList(int awakenKey, int awakenLv)
	{
		var meta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, awakenKey) as GoldEquipAwakenMeta;
		Dictionary<int, int> originDict = new Dictionary<int, int>();
		// PropValue is a comma list of "key:value" pairs; empty keys and keys of 0 or below are
		// skipped, and a repeated key makes Dictionary.Add throw.
		foreach (var item in meta.PropValue.Split(","))
		{
			var att = item.Split(":");
			if (!string.IsNullOrEmpty(att[0]))
			{
				var key = int.Parse(att[0]);
				if (key > 0)
				{
					originDict.Add(key, int.Parse(att[1]));
				}
			}
		}
		Dictionary<int, int> affixDict = new Dictionary<int, int>();
		foreach (var item in originDict)
		{
			// At awaken level 0 every key is kept with the value 0, so callers can still list the
			// properties that are not yet active.
			affixDict.Add(item.Key, awakenLv == 0 ? 0 : item.Value);
		}
		return affixDict;
	}
	public Dictionary<int, int> GetIllusionPropList(int illusionKey, int illusionLv)
	{
		var meta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, illusionKey) as GoldEquipIllusionMeta;
		Dictionary<int, int> originDict = new Dictionary<int, int>();
		// Parsed the same way as GetAwakenPropList, but from IllusionValue; illusion level 0
		// zeroes every value.
		foreach (var item in meta.IllusionValue.Split(","))
		{
			var att = item.Split(":");
			if (!string.IsNullOrEmpty(att[0]))
			{
				var key = int.Parse(att[0]);
				if (key > 0)
				{
					originDict.Add(key, int.Parse(att[1]));
				}
			}
		}
		Dictionary<int, int> affixDict = new Dictionary<int, int>();
		foreach (var item in originDict)
		{
			affixDict.Add(item.Key, illusionLv == 0 ? 0 : item.Value);
		}
		return affixDict;
	}
	public int GetUnlockAttributeStar(int awakenKey)
	{
		var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, awakenKey) as GoldEquipAwakenMeta;
		// Gives the row's StarLevel only when that row unlocks an attribute; otherwise 0.
		return itemMeta.UnlockAttribute > 0 ? itemMeta.StarLevel : 0;
	}
	
	/// <summary>
	/// 根据阶数获取幻化值
	/// </summary>
	/// <returns></returns>
	public int GetIllusionValue(int grade)
	{
		// Illusion getters give 0 for a grade with no entry. The setters below silently do nothing
		// for such a grade.
		if (goldEquipData.ContainsKey(grade))
		{
			return goldEquipData[grade].Illusion;
		}
		return 0;
	}
	public void SetIllusionValue(int illusion, int grade)
	{
		if (goldEquipData.ContainsKey(grade))
		{
			goldEquipData[grade].Illusion = illusion;
		}
	}
	public int GetIllusionLevel(int grade)
	{
		if (goldEquipData.ContainsKey(grade))
		{
			return goldEquipData[grade].IllusionLv;
		}
		return 0;
	}
	public void SetIllusionLevel(int illusionLv, int grade)
	{
		if (goldEquipData.ContainsKey(grade))
		{
			goldEquipData[grade].IllusionLv = illusionLv;
		}
	}
	
	/// <summary>
	/// 当前解锁属性数量
	/// </summary>
	public int GetAwakenAffixCount(int star, int equipPos, int grade,int unlockAttribute)
	{
		// Queries one awaken row for each star from 1 to star and counts those whose
		// UnlockAttribute equals the argument; a star of 0 or below gives 0.
		int count = 0;
		if (star > 0)
		{
			var job = (int)Singleton<HeroModel>.Instance.GetJob();
			for (int i = 1; i <= star; i++)
			{
				var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, GoldEquipAwakenDao.ConvertId(job, grade, i, equipPos)) as GoldEquipAwakenMeta;
				if (itemMeta.UnlockAttribute == unlockAttribute)
				{
					count += 1;
				}
			}
		}
		return count;
	}

	//进阶解锁弹窗
	public void GoldEquipUnlockSlotSucceed(ItemPropertyData newEquip)
	{
		// The new item is handed to the result panel as its argument.
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipEvolveResultView, 0, false, newEquip);
	}
	public bool IsGradeMeet(int pos, int grade, bool checkCost = false)
	{
		// Checks run in order, and each later check runs only while the earlier ones have passed:
		// evolution row present, matching worn item, strengthen threshold, awaken threshold,
		// season level, then optionally costs.
		bool isMeetGrade = true;
		int preGrade = grade - 1;
		// This row is for the previous grade (grade - 1); only its Season is used, in the level
		// check.
		var gradeConfig = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipGradeDB, grade - 1) as GoldEquipGradeMeta;
		// The evolution row is keyed by the target grade; a missing row (null) fails the check at
		// once.
		var outLeveConsume = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipEvolutionDB, grade, false) as GoldEquipEvolutionMeta;
		ItemPropertyData nowEuipDatas = null;
		if (outLeveConsume == null)
		{
			isMeetGrade = false;
		}
		if(isMeetGrade)
		{
			var metas = GetGoldEquipDatas();
			// The worn item must exist and be exactly one grade below the target.
			if (!metas.ContainsKey(pos) || metas[pos].GetEquipMeta().Grade != preGrade)
			{
				isMeetGrade = false;
			}
			else
			{
				nowEuipDatas = metas[pos];
			}
		}
		// The grid strengthen level is read at the previous grade, where the worn item sits.
		if (isMeetGrade && GetGridStrengthLv(pos, preGrade) < outLeveConsume.StrengthenThreshold)
		{
			isMeetGrade = false;
		}
		if(isMeetGrade && nowEuipDatas.GetAwakenStar() < outLeveConsume.AwakenThreshold)
		{
			isMeetGrade = false;
		}
		if(isMeetGrade)
		{
			var seasonDao = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
			List<SeasonStageMeta> seasonStages = seasonDao.QueryAllBySeason(gradeConfig.Season);
			// Needs a hero level above the last stage's LevelLimit of the previous grade's season;
			// for example, LevelLimit 60 needs level 61.
			if (seasonStages[seasonStages.Count - 1].LevelLimit + 1 > Singleton<HeroModel>.Instance.GetLevel())
			{
				isMeetGrade = false;
			}
		}
		// Costs are checked only on request, so the developer routine can test readiness without
		// them.
		if (isMeetGrade && checkCost)
		{
			var evolutionCounsumList = outLeveConsume.EvolutionConsume;
			for(int i = 0;i < evolutionCounsumList.Count;i++)
			{
				var item = evolutionCounsumList[i];
				if (!Singleton<ItemModel>.Instance.CheckItemCount(item.itemId, item.itemCount, false))
				{
					isMeetGrade = false;
					break;
				}
			}
		}
		return isMeetGrade;
	}

	/// <summary>
	/// 获取共鸣等级(装备强化总和)
	/// </summary>
	public int GetGoldEquipResonceLevel()
	{
		// Sums the grid strengthen level of each worn item at its own grade and position; it stays
		// 0 before any grade data is loaded.
		var res = 0;
		if (goldEquipData.Count > 0)
		{
			foreach (var itemProp in _equipMapData.Values)
			{
				// Indexes directly, so each worn item's grade must have an entry.
				var data = goldEquipData[itemProp.GetEquipMeta().Grade];
				if (data.StrengthenMap.ContainsKey(itemProp.GetEquipPos()))
				{
					res += data.StrengthenMap[itemProp.GetEquipPos()];
				}
			}
		}
		return res;
	}
	/// <summary>
	/// 获取共鸣阶数
	/// </summary>
	/// <returns></returns>
	public int GetGoldEquipResonceGrade()
	{
		// The lowest grade among worn items, or 0 when nothing is worn; for example, worn grades
		// 3, 2 and 4 give 2.
		int grade = 0;
		foreach (var itemProp in EquipMapData.Values)
		{
			if (grade == 0 || grade > itemProp.GetEquipMeta().Grade)
			{
				grade = itemProp.GetEquipMeta().Grade;
			}
		}
		return grade;
	}

	/// <summary>
	/// GM:解锁所有格子(逻辑)
	/// </summary>
	public void GMUnlockAllGrid()
	{
		// Does nothing outside developer mode.
		if (!DeveloperMode.isEnable)
		{
			return;
		}
		//1 带全了进阶材料
		Singleton<ChatModule>.Instance.DoGMCode("@getAllStrengthenItem");
		//2 等材料发过来
		Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, () =>
		{
			//根据赛季检查阶位有没有开放
			var list = Singleton<DaoManager>.Instance.QueryAll(DBName.GoldEquipGradeDB);
			// Builds the same open-grade list as GetGoldEquipGradeMetas.
			var metas = new List<GoldEquipGradeMeta>();
			var dao = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
			for (int i = 0; i < list.Count; i++)
			{
				var meta = list[i] as GoldEquipGradeMeta;
				//1赛季
				if (meta.Season == 1)
				{
					metas.Add(list[i] as GoldEquipGradeMeta);
				}
				else
				{
					var stageList = dao.QueryAllBySeason(meta.Season - 1);
					//如果达到等级限制
					if (stageList.Count != 0 && stageList[stageList.Count - 1].LevelLimit + 1 <= Singleton<HeroModel>.Instance.GetLevel())
					{
						metas.Add(list[i] as GoldEquipGradeMeta);
					}
				}
			}
			
			for (var i = 0; i < ShowEquipPos.Count; i++)
			{
				//继续尝试解锁
				var pos = ShowEquipPos[i];
				// Each position starts one grade above its current unlocked grade, and the target
				// is the number of open grades.
				GMTryUnlockGrid((EnumEquipPos)pos, GetGridUnLockGrade(pos) + 1, metas.Count);
			}
		});
	}
	private void GMTryUnlockGrid(EnumEquipPos pos, int toGrade,int endGrade)
	{
		// The item needed is of the grade just below toGrade.
		int nowGrade = toGrade - 1;
		//尝试拥有这个阶的，这个部位的装备
		var itemList = Singleton<DaoManager>.Instance.QueryAll(DBName.ItemEquipDB);
		var job = (int)Singleton<HeroModel>.Instance.GetJob();
		int equipId = 0;
		// Takes the first equip config of that position, grade and job whose item kind is
		// GOLD_EQUIP.
		foreach(ItemEquipMeta equipMeta in itemList)
		{
			if(equipMeta.EquipPos == pos && equipMeta.Grade == nowGrade && equipMeta.NeedJob.Contains(job))
			{
				var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, equipMeta.ItemIdx) as ItemMeta;
				if(itemMeta != null && itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
				{
					//命中的id(没有用headID判断)
					equipId = equipMeta.ItemIdx;
					break;
				}
			}
		}
		if(equipId == 0)
		{
			Logger.Log(string.Format("找不到 pos{0} grade{1} 的装备配置，中断", pos, nowGrade));
			return;
		}
		// Null means nothing of that grade is worn at this position, so one must be equipped
		// before anything can be unlocked.
		var nowGradeData = GetEquipDataByPos((int)pos, nowGrade);
		//is 没有需要吃的装备(还未装备 or 没有开格子的) 装备一个
		if (nowGradeData == null)
		{
			var itemData = Singleton<ItemModel>.Instance.GetItemDataByItemId(equipId);
			//1 自带的
			if (itemData == null)
			{
				//没有的话，造
				Singleton<ChatModule>.Instance.DoGMCode($"@make {equipId} 1");
				// The make command and the equip request are asynchronous, so every step waits 0.2
				// seconds and re-reads state; a failed step ends the chain without retrying.
				Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
				{
					var newItemData = Singleton<ItemModel>.Instance.GetItemDataByItemId(equipId);
					if (newItemData == null)
					{
						//造失败了
						Logger.Log($"GM生成道具{equipId}失败");
						return;
					}
					//装备上去
					Singleton<GoldEquipModule>.Instance.ReqEquip(newItemData.ObjId, (uint)pos);
					Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
					{
						//装备失败了(不知道什么时候就会出问题，所以不会有while true那么死)
						//直接return
						//2 目标是需要有一个等级的装备
						if (GetEquipDataByPos((int) pos, nowGrade) == null)
						{
							return;
						}
						//装备上去，检查开格子(可以一次多个阶)
						GMTryUnlockGridIng(pos, toGrade, endGrade, 0);
					});
				});
			}
			else
			{
				//强化的前提是，所有部位有一个装备
				Singleton<GoldEquipModule>.Instance.ReqEquip(itemData.ObjId, (uint)pos);
				Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
				{
					//装备失败了
					//2 目标是需要有一个等级的装备
					if (GetEquipDataByPos((int)pos, nowGrade) == null)
					{
						return;
					}
					//装备上去，检查开格子
					GMTryUnlockGridIng(pos, toGrade, endGrade, 0);
				});
			}
		}
		//直接进阶开格子
		else
		{
			GMTryUnlockGridIng(pos, toGrade, endGrade, 0);
		}
	}

	/// <summary>
	/// 注意索要的type和pos，否则会死无限循环
	/// </summary>
	private void GMTryUnlockGridIng(EnumEquipPos pos, int toGrade, int endGrade, int index)
	{
		//尝试次数超过就退出
		if (index > 200)
		{
			Logger.Log("尝试自动进阶处理次数过多，请检查背包和格子");
			return;
		}
		//进阶完了
		if (toGrade > endGrade)
		{
			return;
		}
		//格子开启了
		if (GetEquipDataByPos((int) pos, toGrade) != null)
		{		
			//继续尝试解锁
			if (GetGridUnLockGrade((int) pos) + 1 < endGrade)
			{
				GMTryUnlockGrid(pos, GetGridUnLockGrade((int) pos) + 1, endGrade);
			}
			return;
		}
		int nowGrade = toGrade - 1;
		
		var posId = (int) pos;
		// The strengthen and awaken thresholds come from the evolution row keyed by nowGrade.
		var outLeveConsume = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipEvolutionDB, nowGrade) as GoldEquipEvolutionMeta;
		//1 尝试升格子(已经满足了)
		if (IsGradeMeet(posId, toGrade))
		{
			//开槽给你
			Singleton<GoldEquipModule>.Instance.SendGoldEquipUnlockSlot(posId, 0, false);
			Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
			{
				//截止格子+1继续尝试解锁
				GMTryUnlockGrid(pos, GetGridUnLockGrade((int) pos) + 1, endGrade);
			});
			return;
		}
		//2 尝试强化&&4继续强化
		var golds = GetGoldEquipDatas();
		var gold = golds[posId];
		if (golds.ContainsKey(posId)) {
			gold = golds[posId];
		}
		if(gold == null)
		{
			return;
		}

		// Only the unmet thresholds get a request, one step for each attempt, before the retry
		// below.
		if (GetGridStrengthLv((int) pos, nowGrade) < outLeveConsume.StrengthenThreshold)
		{
			Singleton<GoldEquipModule>.Instance.ReqGoldEquipStrengthen(nowGrade, (int) pos, 0);
		}

		//2 尝试提升幻化等级&&4继续提升
		if (gold.GetAwakenStar() < outLeveConsume.AwakenThreshold)
		{
			Singleton<GoldEquipModule>.Instance.ReqGoldEquipAwaken(nowGrade, 12, gold.ObjId);
		}

		//请求发出去再等等吧, 继续强化，直到强化好了
		Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
		{
			GMTryUnlockGridIng(pos, toGrade, endGrade, index + 1);
		});
	}

	#region 天赋词条Tip显示状态
	/// <summary>
	/// 拼接存储key
	/// </summary>
	/// <param name="job"></param>
	/// <param name="equipPos"></param>
	/// <returns></returns>
	public string GetSaveAwakenKey(int job, int equipPos)
	{
		// For example, job 3 and position 5 give 503, so the key is "GoldEquipAwaken_503".
		var key = job + (equipPos * 100);
		return $"GoldEquipAwaken_{key}";
	}
	/// <summary>
	/// 获取天赋词条Tip显示状态
	/// </summary>
	/// <param name="job"></param>
	/// <param name="equipPos"></param>
	/// <param name="attrId"></param>
	/// <returns></returns>
	public bool GetSaveAwakenAttrTip(int job, int equipPos, int attrId)
	{
		bool showTip = false;
		var _key = GetSaveAwakenKey(job, equipPos);
		// Stored as attribute ids joined by ';'; entries that are not numbers are ignored, and the
		// result is true when attrId is among them.
		var values = Singleton<ClientDataManager>.Instance.GetString(_key).Split(";");
		foreach(var valueStr in values)
		{
			int value;
			if (int.TryParse(valueStr, out value) && value == attrId)
			{
				showTip = true;
				break;
			}
		}
		
		return showTip;
	}
	/// <summary>
	/// 保存 已显示天赋词条Tip的状态
	/// </summary>
	/// <param name="job"></param>
	/// <param name="equipPos"></param>
	/// <param name="attrId"></param>
	/// <returns></returns>
	public bool SaveAwakenAttrTip(int job, int equipPos, int attrId)
	{
		var _key = GetSaveAwakenKey(job, equipPos);
		var dataStr = Singleton<ClientDataManager>.Instance.GetString(_key);
		var arr = dataStr.Split(";");
		var resStr = "";
		// Appends without checking for an existing entry, so saving the same id twice stores it
		// twice; cancelling removes every copy.
		if(string.IsNullOrEmpty(dataStr))
		{
			resStr = string.Format("{0}", attrId);
		} else
		{
			resStr = string.Format("{0};{1}", dataStr, attrId);
		}
		Singleton<ClientDataManager>.Instance.SetString(_key, resStr);
		// Always returns true.
		return true;
	}

	/// <summary>
	/// 已不显示过， 取消保存此天赋词条Tip的状态
	/// </summary>
	public bool CancelSaveAwakenAttrTip(int job, int equipPos, int attrId)
	{
		var showTip = false;
		var _key = GetSaveAwakenKey(job, equipPos);
		var dataStr = Singleton<ClientDataManager>.Instance.GetString(_key);
		var arr = dataStr.Split(";");
		var resStr = "";
		// Rebuilds the list without attrId and drops any entry that is not a number. The method
		// always returns false.
		for(int i = 0; i < arr.Length; i++)
		{
			int value;
			if(int.TryParse(arr[i], out value) && attrId != value)
			{
				if(string.IsNullOrEmpty(resStr))
				{
					resStr = string.Format("{0}", value);
				} else
				{
					resStr = string.Format("{0};{1}", resStr, value);
				}
			}
		}
		Singleton<ClientDataManager>.Instance.SetString(_key, resStr);
		return showTip;
	}
	#endregion
}
