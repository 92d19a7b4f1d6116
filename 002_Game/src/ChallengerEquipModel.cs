/*
 * Keeps the client-side state of challenger equipment and works out from it the values that
 * screens and red dots need. Server messages fill two stores. One holds the worn items, keyed by
 * equipment position (SetChallengerEquipMapData, AddEquipData, RemoveEquipItem). The other holds
 * per-grade slot data: strengthen levels, unlock flags and illusion values
 * (SetChallengerEquipData, UpDataUnLockSolt). Stat, condition and red-dot checks combine these
 * stores with DaoManager table rows, the hero's job and level, and ItemModel item counts. Init
 * must run first, because it registers the red-dot checks and the events that refresh them. Saved
 * refine attribute tips are kept as ClientDataManager strings keyed by job, position and grade.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton model that other code reaches through Singleton&lt;ChallengerEquipModel&gt;.Instance.
/// All state lives in _equipMapData, ChallengerEquipData and _hasRefineRedDot, so every method here
/// reads or changes the same shared data.
/// </summary>
public class ChallengerEquipModel : Singleton<ChallengerEquipModel>
{
    /// <summary>
    /// Where the equipment being refined is: worn or in the bag. The numbers are the ones the gold
    /// equipment requests send for the same choice (HeroPos.JadePos, HeroPos.GoldPos).
    /// </summary>
    public static class EquipOp
    {
        public const int Equiped = (int)HeroPos.JadePos;
        public const int NotEquiped = (int)HeroPos.GoldPos;
    }

    /// <summary>
    /// Exposes the live worn-item dictionary, not a copy, so changes made by a caller go straight
    /// into this model's state.
    /// </summary>
    public Dictionary<int, ItemPropertyData> EquipMapData
    {
        get { return _equipMapData; }
    }

    /// <summary>
    /// Releases nothing: the red-dot functions and UI listeners registered in Init stay registered.
    /// </summary>
    public override void Dispose()
    {
    }

    /// <summary>
    /// Each challenger red-dot type is paired with its check function and the function id that
    /// gates it. Every event that can change materials, gold, worn items or function availability
    /// then triggers UpdateAllRed, which asks RedManager to re-run all six checks. Hero level
    /// changes refresh CHALLENGER_EQUIP_LEVEL separately.
    /// </summary>
    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun(RedDotType.CHALLENGER_ENTRY, UpdateChallengerFeedRed, EnumFunctionId.ChallengerEquip);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDotType.CHALLENGER_ENTRY_STRENGTH, UpdateChallengerEquipStrengthRed, EnumFunctionId.ChallengerEquip);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDotType.CHALLENGER_ENTRY_AWAKEN, UpdateChallengerEquipAwakenUpRed, EnumFunctionId.ChallengerEquipAwaken);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDotType.CHALLENGER_ENTRY_ILLUSION, UpdateChallengerEquipAwakenIllusion, EnumFunctionId.ChallengerEquipAwaken);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDotType.CHALLENGER_ENTRY_REFINE, UpdateChallengerEquipRefine, EnumFunctionId.ChallengerEquipRefine);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDotType.CHALLENGER_ENTRY_EVOLVE, UpdataChallengerEquipEvolve, EnumFunctionId.ChallengerEquipEvolve);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagInit, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ChallengerEquipAllData, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ChallengerEquipWear, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFunOpenChange, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnMoneysChange, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ClickGoldEquipAwakenItem, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ChallengerEquipIllusionUpgrade, UpdateAllRed);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(EnumPropertyId.LEVEL, (PropertyData.Property property) =>
        {
            Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_EQUIP_LEVEL);
        });
    }

    /// <summary>
    /// Returns the item row of the first challenger equipment of the given grade whose equip row
    /// fits the hero's job and the requested position. It returns null when the grade has no list
    /// or nothing matches.
    /// </summary>
    public ItemMeta GetChallengerEquipItemMeta(int pos, int grade)
    {
        ItemMeta meta = null;
        var itemDao = Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao;
        var itemEquipDao = Singleton<DaoManager>.Instance.GetDao(DBName.ItemEquipDB) as ItemEquipDao;
        List<int> itemEquips;
        // challengerEquipGrade maps a grade to candidate item ids. Candidates are tried in list
        // order, and the first one that fits wins.
        if (itemDao.challengerEquipGrade.TryGetValue(grade, out itemEquips))
        {
            var job = (int) Singleton<HeroModel>.Instance.GetJob();
            for (int i = 0; i < itemEquips.Count; i++)
            {
                var itemEquipMeta = itemEquipDao.Query(itemEquips[i]) as ItemEquipMeta;
                if (itemEquipMeta.NeedJob.Contains(job) && (int) itemEquipMeta.EquipPos == pos)
                {
                    //武器类型单独判断
                    if (pos == (int) EnumEquipPos.WEAPON)
                    {
                        var data = GetEquipDataByPos(pos);
                        if (data != null && itemEquipMeta.WeaponType != 0 &&
                            itemEquipMeta.WeaponType != data.GetEquipMeta().WeaponType)
                        {
                            continue;
                        }
                    }
                    meta = itemDao.Query(itemEquips[i]) as ItemMeta;
                    break;
                }
            }
        }

        return meta;
    }

    /// <summary>
    /// 访问源表 挑战装备等阶数据至列表 后续可进行缓存
    /// </summary>
    public ChallengerEquipGradeMeta GetChallengerEquipGradeMeta(int grade)
    {
        return Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, grade) as ChallengerEquipGradeMeta;
    }
    /// <summary>
    /// Returns the grade rows the hero can currently reach, in table order. Season 1 grades are
    /// always included. A later-season grade is included only once the hero's level is above the
    /// LevelLimit of the last stage of the previous season.
    /// </summary>
    public List<ChallengerEquipGradeMeta> GetChallengerEquipGradeMetas()
    {
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.ChallengerEquipGradeDB);
        List<ChallengerEquipGradeMeta> result = new List<ChallengerEquipGradeMeta>();
        SeasonStageDao itemDao = (SeasonStageDao)Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB);
        for (int i = 0; i < metas.Count; i++)
        {
            ChallengerEquipGradeMeta gradeMeta = metas[i] as ChallengerEquipGradeMeta;
            //第一赛季
            if (gradeMeta.Season == 1)
            {
                result.Add(metas[i] as ChallengerEquipGradeMeta);
                continue;
            }
            else
            {
                //上一赛季
                List<SeasonStageMeta> pdMeLast = itemDao.QueryAllBySeason(gradeMeta.Season - 1);
                //赛季列表存在 && 赛季开启
                if (pdMeLast.Count != 0 && (pdMeLast[pdMeLast.Count - 1].LevelLimit + 1) <= Singleton<HeroModel>.Instance.GetLevel())
                {
                    result.Add(metas[i] as ChallengerEquipGradeMeta);
                    continue;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 获取背包里的挑战装备列表
    /// </summary>
    public List<ItemPropertyData> GetChallengerEquipDatasInBag()
    {
        return Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.CHALLENGER_EQUIP);
    }

    /// <summary>
    /// 穿在身上的所有挑战装备 Pos为key
    /// </summary>
    public Dictionary<int, ItemPropertyData> GetChallengerEquipDatas()
    {
        return _equipMapData;
    }
    
    /// <summary>
    /// index selects a position from ShowEquipPos (0 is SUIT, 4 is WEAPON). An index outside that
    /// list makes the list indexer throw. An empty slot returns null.
    /// </summary>
    public ItemPropertyData GetChallengerEquipData(int index)
    {
        int pos = ShowEquipPos[index];
        ItemPropertyData equipItemData = null;
        if (_equipMapData.ContainsKey(pos))
        {
            equipItemData = _equipMapData[pos];
        }

        return equipItemData;
    }

    /// <summary>
    /// 穿在身上的装备数据
    /// </summary>
    /// <param name="equipPos">格子位置</param>
    /// <param name="grade">格子等级</param>
    public ItemPropertyData GetEquipDataByPos(int equipPos, int grade = 0)
    {
        //穿在身上的装备数据
        ItemPropertyData itemPropertyData = null;
        //所有已穿戴装备
        Dictionary<int, ItemPropertyData> allEquipData = GetChallengerEquipDatas();
        if (allEquipData.ContainsKey(equipPos))
        {
            itemPropertyData = allEquipData[equipPos];
        }

        return itemPropertyData;
    }

    /// <summary>
    /// Insert-or-replace for one position. It changes the map only and raises no event;
    /// AddEquipData wraps it with the broadcast.
    /// </summary>
    public void UpdateChallengerEquipData(int pos, ItemPropertyData itemPropertyData)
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

    /// <summary>
    /// Removing an empty position is a no-op.
    /// </summary>
    public void RemoveChallengerEquipData(int pos)
    {
        if (_equipMapData.ContainsKey(pos))
        {
            _equipMapData.Remove(pos);
        }
    }

    /// <summary>
    /// Starts true, so the refine red dot may show until SetRefineRedDotState(false) is called.
    /// UpdateChallengerEquipRefine returns false while this is false.
    /// </summary>
    private bool _hasRefineRedDot = true;

    /// <summary>
    /// 设置挑战装备数据
    /// 一次性设置情况
    /// </summary>
    public void SetChallengerEquipData(Google.Protobuf.Collections.MapField<int, NetCmd.ChallengerEquipOneGradeBag> gradeMap)
    {
        ChallengerEquipData.Clear();
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.ChallengerEquipGradeDB);
        //没数据的等阶也要录入
        for (int i = 1; i < metas.Count + 1; i++)
        {
            if (gradeMap.TryGetValue(i, out var value))
            {
                ChallengerEquipData.Add(i, new ChallengerEquipData(value));
            }
            else
            {
                ChallengerEquipData.Add(i, new ChallengerEquipData());
            }
        }
    }

    /// <summary>
    /// Worn items keyed by equipment position (EnumEquipPos as int). It holds at most one item per
    /// position.
    /// </summary>
    private Dictionary<int, ItemPropertyData> _equipMapData = new Dictionary<int, ItemPropertyData>();

    /// <summary>
    /// Per-grade slot state keyed by grade number. Several methods index it directly and so expect
    /// an entry for every grade they are given; SetChallengerEquipData creates one for each grade
    /// row.
    /// </summary>
    public Dictionary<int, ChallengerEquipData> ChallengerEquipData = new Dictionary<int, ChallengerEquipData>();
    
    /// 背包主界面展示的装备
    public static readonly List<int> ShowEquipPos = new List<int>()
    {
        (int) EnumEquipPos.SUIT, (int) EnumEquipPos.MEDAL, (int) EnumEquipPos.NECKLACE, (int) EnumEquipPos.RING, (int) EnumEquipPos.WEAPON, (int) EnumEquipPos.WRIST, (int) EnumEquipPos.GLOVE, (int) EnumEquipPos.BOOT, (int) EnumEquipPos.SHOE_TRANS
    };

    /// 设置挑战装备地图数据，穿在身上的
    /// 请求的情况
    public void SetChallengerEquipMapData(Google.Protobuf.Collections.MapField<int, NetCmd.ObjProperty> equipMap)
    {
        _equipMapData.Clear();
        foreach (var VARIABLE in equipMap)
        {
            _equipMapData.Add(VARIABLE.Key, new ItemPropertyData(VARIABLE.Value.Objprops, VARIABLE.Value.ObjID));
        }
        
    }

    /// <summary>
    /// 更新单格挑战装备解锁状态 和 强化等级
    /// </summary>
    public void UpDataUnLockSolt(int pos, int grade, int strengthenLevel)
    {
        //更新挑战装备强化数值（解锁格子的灌装，非强化时）
        if (!ChallengerEquipData.TryGetValue(grade, out ChallengerEquipData value))
        {
            value = new ChallengerEquipData();
            ChallengerEquipData.Add(grade, value);
        }

        value.StrengthenMap[pos] = strengthenLevel;
        value.SlotUnlockMap[pos] = true;
    }

    /// <summary>
    /// 设置道具属性（包括强化等级）
    /// </summary>
    public void SetEquipProp(NetCmd.ObjProperty objProp)
    {
        ItemPropertyData itemData = GetEquipDataByObjId(objProp.ObjID);
        if (itemData != null)
        {
            itemData.UpdateProperties(objProp.Objprops);
        }
    }

    /// <summary>
    /// 得到穿在身上的装备
    /// </summary>
    public ItemPropertyData GetUseEquipDataByObjId(uint objId)
    {
        //所有已穿戴装备
        Dictionary<int, ItemPropertyData> allEquipData = GetChallengerEquipDatas();
        foreach (var itemProperty in allEquipData)
        {
            if (itemProperty.Value.ObjId == objId)
            {
                return itemProperty.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// 挑战装备通过objId来获取
    /// </summary>
    public ItemPropertyData GetEquipDataByObjId(uint objId)
    {
        ItemPropertyData itemPropertyData = null;

        foreach (var equipData in _equipMapData)
        {
            if (equipData.Value.ObjId == objId)
            {
                itemPropertyData = equipData.Value;
                break;
            }
        }

        //还要判断背包里的数据，被穿戴的就会不存在于背包中
        if (itemPropertyData == null)
        {
            var items1 = GetChallengerEquipDatasInBag();
            for (int i = 0; i < items1.Count; i++)
            {
                if (items1[i].ObjId == objId)
                {
                    itemPropertyData = items1[i];
                    break;
                }
            }
        }

        return itemPropertyData;
    }

    /// <summary>
    /// Same scan as GetUseEquipDataByObjId, reduced to a yes or no.
    /// </summary>
    public bool CheckEquipIsOnHero(uint objId)
    {
        //所有已穿戴装备
        Dictionary<int, ItemPropertyData> allEquipData = GetChallengerEquipDatas();
        foreach (var itemProperty in allEquipData)
        {
            if (itemProperty.Value.ObjId == objId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 穿装备
    /// </summary>
    public void AddEquipData(int pos, ItemPropertyData equipData)
    {
        equipData.SetEquipPos(pos);
        UpdateChallengerEquipData(pos, equipData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);
    }

    /// <summary>
    /// 脱装备
    /// </summary>
    /// <param name="pos"></param>
    public void RemoveEquipItem(int pos)
    {
        RemoveChallengerEquipData(pos);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);
    }

    /// <summary>
    /// 更新单格挑战装备数据
    /// </summary>
    public void UpdateSingeChallengerEquip(int grade, int pos, int strengthLv)
    {
        if (!this.ChallengerEquipData[grade].StrengthenMap.ContainsKey(pos))
        {
            this.ChallengerEquipData[grade].StrengthenMap.Add(pos, strengthLv);
        }

        ChallengerEquipData[grade].StrengthenMap[pos] = strengthLv;
    }
    
    /// 根据pos 和位置得到格子的强化等级  默认为0级
    public int GetGridStrengthLv(int equipPos, int grade)
    {
        # region
    if (ChallengerEquipData.ContainsKey(grade) && ChallengerEquipData[grade].StrengthenMap.ContainsKey(equipPos))
    {
        return ChallengerEquipData[grade].StrengthenMap[equipPos];
    }
    else
    {
        return 0;
    }
    #endregion

    }

    /// <summary>
    /// 检测当前格子解锁到第几阶
    /// </summary>
    public int GetGridUnLockGrade(int equipPos)
    {
        //GM装备往上穿用该方法默认没解锁只会解锁1阶
        int unLockGrade = 1;
        var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.ChallengerEquipGradeDB);
        for (int i = 1; i < metas.Count; i++)
        {
            var challlengerEquipGradeMeta = metas[i] as ChallengerEquipGradeMeta;
            // A grade counts as unlocked only when its entry exists, the slot has a flag, and that
            // flag is true. Any missing piece ends the walk.
            if (!(ChallengerEquipData.TryGetValue(challlengerEquipGradeMeta.Grade, out var ceData) &&
                  ceData.SlotUnlockMap.TryGetValue(equipPos, out bool value) && value))
            {
                break;
            }

            unLockGrade = challlengerEquipGradeMeta.Grade;
        }

        return unLockGrade;
    }

    /// <summary>
    /// 计算装备的属性
    /// </summary>
    public Dictionary<int, int> GetStrengthenPropDict(ItemEquipMeta itemEquipMeta, int strengthenLv)

    {
        // A level above the configured maximum is logged and clamped to StrengthenLevelMax, so the
        // lookup below uses the highest configured row.
        if (strengthenLv > itemEquipMeta.StrengthenLevelMax)
        {
            Logger.LogError("强化等级超过了配置最高等级");
            strengthenLv = itemEquipMeta.StrengthenLevelMax;
        }
        
        var propDict = itemEquipMeta.GetEquipPropDict();
        //如果装备强化等级强化为0级 那么直接显示可以显示装备的基础属性
        if (strengthenLv <= 0)
        {
            return propDict;
        }

        //动态计算装备对应的属性 
        int id = ChallengerEquipStrengthenDao.ConvertId(itemEquipMeta.NeedJob[0], itemEquipMeta.Grade,
            strengthenLv, (int) itemEquipMeta.EquipPos);

        var challengerEquipStrengthenMeta =
            Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipStrengthenDB, id, true) as
                ChallengerEquipStrengthenMeta;
        var propIncDic = new Dictionary<int, int>();
        //处理一下几个强化表开始属性和结束属性
        foreach (var e in propDict)
        {
            var key = e.Key;
            var incValue = 0;
            if (challengerEquipStrengthenMeta.PropValue.ContainsKey(key))
            {
                incValue = challengerEquipStrengthenMeta.PropValue[key];
            }

            propIncDic.Add(e.Key, incValue + e.Value);
        }

        return propIncDic;
    }

    /// <summary>
    /// 获取对应觉醒属性列表
    /// 根据觉醒阶数
    /// </summary>
    public Dictionary<int, int> GetAwakenPropList(int awakenKey, int awakenLv)
    {
        var metaChallengerDataAwaken = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, awakenKey, true) as
            ChallengerEquipAwakenMeta;
        Dictionary<int, int> awakenPropList = new Dictionary<int, int>();
        var propValueArray = metaChallengerDataAwaken.PropValue.Split(",");
        foreach (var prop in propValueArray)
        {
            var nextArray = prop.Split(":");
            if (string.IsNullOrEmpty(nextArray[0]))
                continue;
            var key = int.Parse(nextArray[0]);
            if (key > 0)
            {
                awakenPropList.Add(key, int.Parse(nextArray[1]));
            }
        }

        // At awaken level 0 the keys are kept but every value becomes 0, so the view can list the
        // attributes before they are earned. Any other level returns the row values unchanged.
        var propList = new Dictionary<int, int>();
        foreach (var p in awakenPropList)
        {
            propList.Add(p.Key, awakenLv == 0 ? 0 : p.Value);
        }

        return propList;
    }

    /// <summary>
    /// 获取对应幻化属性列表
    /// 根据幻化等级
    /// </summary>
    public Dictionary<int, int> GetIllusionPropList(int illusionKey, int illusionLv)
    {
        var metaChallengerDataIllusction = Singleton<DaoManager>.Instance.Query(
                DBName.ChallengerEquipIllusionDB, illusionKey, true) as
            ChallengerEquipIllusionMeta;
        Dictionary<int, int> illusionPropList = new Dictionary<int, int>();
        var propValueArray = metaChallengerDataIllusction.IllusionValue.Split(",");
        foreach (var prop in propValueArray)
        {
            var nextArray = prop.Split(":");
            if (string.IsNullOrEmpty(nextArray[0]))
                continue;
            int key = int.Parse(nextArray[0]);
            if (key > 0)
            {
                illusionPropList.Add(key, int.Parse(nextArray[1]));
            }
        }

        Dictionary<int, int> propList = new Dictionary<int, int>();
        foreach (var p in illusionPropList)
        {
            propList.Add(p.Key, illusionLv == 0 ? 0 : p.Value);
        }

        return propList;
    }

    /// <summary>
    /// 查询已点亮对应觉醒属性星级
    /// 根据觉醒阶数
    /// </summary>
    public int GetUnlockAttributeStar(int awakenKey)
    {
        var metaChallengerDataAwaken = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, awakenKey, true) as
            ChallengerEquipAwakenMeta;
        //从小到大默认顺序派发点亮正确
        if (metaChallengerDataAwaken.UnlockAttribute > 0)
        {
            return metaChallengerDataAwaken.StarLevel;
        }

        return 0;
    }

    /// <summary>
    /// 获取当前等阶装备的幻化值
    /// </summary>
    public int GetIllusionValue(int grade)
    {
        if (ChallengerEquipData.ContainsKey(grade))
        {
            return ChallengerEquipData[grade].Illusion;
        }

        return 0;
    }

    /// <summary>
    /// 设置当前等阶装备的幻化值
    /// </summary>
    public void SetIllusionValue(int illusion, int grade)
    {
        if (ChallengerEquipData.ContainsKey(grade))
        {
            ChallengerEquipData[grade].Illusion = illusion;
        }
    }

    /// <summary>
    /// 获取当前等阶装备的幻化等级
    /// </summary>
    public int GetIllusionLevel(int grade)
    {
        if (ChallengerEquipData.ContainsKey(grade))
        {
            return ChallengerEquipData[grade].IllusionLv;
        }

        return 0;
    }

    /// <summary>
    /// 设置当前等阶装备的幻化等级
    /// </summary>
    public void SetIllusionLevel(int illusionLv, int grade)
    {
        if (ChallengerEquipData.ContainsKey(grade))
        {
            ChallengerEquipData[grade].IllusionLv = illusionLv;
        }
    }

    /// <summary>
    /// 获取已解锁属性条数
    /// </summary>
    public int GetAwakenAffixCount(int star, int equipPos, int grade, int unlockAttribute)
    {
        int count = 0;
        if (star > 0)
        {
            var job = (int) Singleton<HeroModel>.Instance.GetJob();
            for (int i = 1; i <= star; i++)
            {
                if ((Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB,
                    ChallengerEquipAwakenDao.ConvertId(job, i, equipPos), true) as ChallengerEquipAwakenMeta).UnlockAttribute == unlockAttribute)
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Opens the evolve result panel for the new equipment.
    /// </summary>
    public void ChallengerEquipUnlockSlotSucceed(ItemPropertyData newEquip)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipEvolveResultView, 0, false, newEquip, true, false, null);
    }

    /// <summary>
    /// Checks whether the slot at pos can advance to grade. The checks run in order, and the first
    /// failure stops them. The target grade needs an evolution row. The slot must hold a worn item
    /// of exactly grade - 1. That grid's strengthen level at grade - 1 must reach
    /// StrengthenThreshold. The worn item's awaken star must reach AwakenThreshold. The hero's
    /// level must reach the grade's LvNeed. With checkCost set, every evolution material must also
    /// be affordable.
    /// </summary>
    public bool IsGradeMeet(int pos, int grade, bool checkCost = false)
    {
        var meetGrade = true;

        var lastGrade = grade - 1; //进阶解锁条件为上一阶满足条件
        var lastGradeMeta =
            Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, grade - 1, true) as
                ChallengerEquipGradeMeta;

        var curGradeMeta =
            Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipEvolutionDB, grade, false) as
                ChallengerEquipEvolutionMeta;
        ItemPropertyData lastGradeEquipItem = null;
        if (curGradeMeta == null)
        {
            meetGrade = false;
        }

        if (meetGrade)
        {
            var equipProMap = GetChallengerEquipDatas();
            // Only the worn item counts; an item of the right grade lying in the bag does not
            // satisfy this.
            if (!equipProMap.ContainsKey(pos) || equipProMap[pos].GetEquipMeta().Grade != lastGrade)
            {
                meetGrade = false;
            }
            else
            {
                lastGradeEquipItem = equipProMap[pos];
            }
        }

        //逐个条件判断是否满足格子升阶条件   服务器有锁也要前端检查
        if (meetGrade && GetGridStrengthLv(pos, lastGrade) < curGradeMeta.StrengthenThreshold)
        {
            meetGrade = false;
        }

        if (meetGrade && lastGradeEquipItem.GetChallengerAwakenStar() < curGradeMeta.AwakenThreshold)
        {
            meetGrade = false;
        }

        if (meetGrade)
        {
            // A grade with no grade row needs level 0, so only the evolution row and the earlier
            // checks limit it.
            int needLevel = 0;
            var gradeMeta =
                Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, grade, false) as
                    ChallengerEquipGradeMeta;
            if (gradeMeta != null)
            {
                needLevel = gradeMeta.LvNeed;
            }

            if (needLevel > Singleton<HeroModel>.Instance.GetLevel())
            {
                meetGrade = false;
            }
        }

        if (meetGrade && checkCost)
        {
            List<ItemInfo> costInfos = curGradeMeta.EvolutionConsume;
            // Every material must be present in full. One short item fails the whole check.
            for (int i = 0; i < costInfos.Count; i++)
            {
                var itemCostInfo = costInfos[i];
                //格子转阶道具要绕过优先消耗，所以转阶消耗要用类似强化装备方式判断
                if (!Singleton<ItemModel>.Instance.CheckItemCount(itemCostInfo.itemId, itemCostInfo.itemCount, false))
                {
                    meetGrade = false;
                    break;
                }
            }
        }

        return meetGrade;
    }

    /// <summary>
    /// 计算共鸣等级属性 目前客户端只做展示
    /// 获取当前所展示装备的强化所有等级总和
    /// </summary>
    public int GetChallengerEquipResonceLevel()
    {
        int iTotalLevel = 0;
        if (ChallengerEquipData.Count > 0)
        {
            var equipMapData = _equipMapData;
            foreach (var equipData in equipMapData.Values)
            {
                ChallengerEquipData ceData =
                    ChallengerEquipData[equipData.GetEquipMeta().Grade];
                if (ceData.StrengthenMap.ContainsKey(equipData.GetEquipPos()))
                {
                    iTotalLevel += ceData.StrengthenMap[equipData.GetEquipPos()];
                }
            }
        }

        return iTotalLevel;
    }

    /// <summary>
    /// 获取共鸣阶数
    /// </summary>
    public int GetChallengerEquipResonceGrade()
    {
        int grade = 0;
        foreach (var equipData in EquipMapData.Values)
        {
            if (grade == 0 || grade > equipData.GetEquipMeta().Grade)
            {
                grade = equipData.GetEquipMeta().Grade;
            }
        }
        return grade;
    }
    
    /// <summary>
    /// 解锁该等阶算作已解锁上一等阶
    /// </summary>
    public void GMUnlockAllGrid()
    {
        if (!DeveloperMode.isEnable)
        {
            return;
        }
        
        //重新获得强化道具
        Singleton<ChatModule>.Instance.DoGMCode("@getAllStrengthenItem");
        Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, () =>
        {
            List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.ChallengerEquipGradeDB);
            List<ChallengerEquipGradeMeta> gradeMetas = new List<ChallengerEquipGradeMeta>();
            SeasonStageDao itemDao = (SeasonStageDao)Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB);
            for (int i = 0; i < metas.Count; i++)
            {
                ChallengerEquipGradeMeta gradeMeta = metas[i] as ChallengerEquipGradeMeta;
                //第一赛季
                if (gradeMeta.Season == 1)
                {
                    gradeMetas.Add(metas[i] as ChallengerEquipGradeMeta);
                    continue;
                }
                else
                {
                    //上一赛季
                    List<SeasonStageMeta> pdMeLast = itemDao.QueryAllBySeason(gradeMeta.Season - 1);
                    //赛季列表存在 && 赛季开启
                    if (pdMeLast.Count != 0 && (pdMeLast[pdMeLast.Count - 1].LevelLimit + 1) <= Singleton<HeroModel>.Instance.GetLevel())
                    {
                        gradeMetas.Add(metas[i] as ChallengerEquipGradeMeta);
                        continue;
                    }
                }
            }

            for (int i = 0; i < ShowEquipPos.Count; i++)
            {
                int equipPos = ShowEquipPos[i];
                GMTryUnlockGrid((EnumEquipPos) equipPos, GetGridUnLockGrade(equipPos) + 1, gradeMetas.Count);
            }
        });
    }

    /// <summary>
    /// 像服务器申请穿戴装备
    /// </summary>
    /// <param name="pos">格子pos  和装备本身的pos是同一个</param>
    /// <param name="toGrade">目标等阶</param>
    /// <param name="endGrade">最终等阶</param>
    private void GMTryUnlockGrid(EnumEquipPos pos, int toGrade, int endGrade)
    {
        int nowGrade = toGrade - 1;

        HeroModel heroModel = Singleton<HeroModel>.Instance;
        //获取相关职业的nowGrade 一样的装备
        var equipMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.ItemEquipDB);
        int jobType = (int) heroModel.GetJob();
        int equipId = 0;
        foreach (var row in equipMetas)
        {
            var meta = row as ItemEquipMeta;
            // An equip row is used only if its item row is of kind CHALLENGER_EQUIP, so equipment
            // of another kind sharing the position and grade is passed over.
            if (meta.EquipPos == pos && meta.Grade == nowGrade && meta.NeedJob.Contains(jobType))
            {
                {
                    var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, meta.ItemIdx, true) as ItemMeta;
                    if (itemMeta != null && itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
                    {
                        equipId = meta.ItemIdx;
                        break;
                    }
                }
            }
        }

        // An id of 0 means no equip row matched, so nothing is requested and the step stops with a
        // log entry.
        if (equipId == 0)
        {
            Logger.Log($"找不到 pos{pos} grade{nowGrade} 的装备配置，中断");
            return;
        }

        //获取背包中是否有对应装备
        if (GetEquipDataByPos((int) pos, nowGrade) == null)
        {
            //根据Id获取对应的道具
            var data = Singleton<ItemModel>.Instance.GetItemDataByItemId(equipId);
            if (data == null)
            {
                //没有对应的装备道具生成一个
                Singleton<ChatModule>.Instance.DoGMCode($"@make {equipId} 1");
                Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
                {
                    var itemData = Singleton<ItemModel>.Instance.GetItemDataByItemId(equipId);
                    if (itemData == null)
                    {
                        Logger.Log($"GM生成道具{equipId}失败");
                        return;
                    }

                    Singleton<ChallengerEquipModule>.Instance.ReqEquip(itemData.ObjId, (uint) pos);
                    Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
                    {
                        if (GetEquipDataByPos((int) pos, nowGrade) == null)
                        {
                            return;
                        }
                        GMTryUnlockGridIng(pos, toGrade, endGrade, 0); 
                    });
                });
            }
            else
            {
                //装备成功后会收到服务器通知
                Singleton<ChallengerEquipModule>.Instance.ReqEquip(data.ObjId, (uint) pos);
                Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
                {
                    if (GetEquipDataByPos((int)pos, nowGrade)==null)
                    {
                        return;
                    }
                    GMTryUnlockGridIng(pos, toGrade, endGrade, 0);
                });
            }
        }
        else
        {
            //身上已经有对应挑战装备 直接开始验证
            GMTryUnlockGridIng(pos, toGrade, endGrade, 0);
        }
    }
    
    private void GMTryUnlockGridIng(EnumEquipPos pos, int toGrade, int endGrade, int index)
    {
        Logger.LogError("GM 暂时未完成");
    }
    
    /// <summary>
    /// 更新所有挑战装备红点
    /// </summary>
    public void UpdateAllRed(object obj = null)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY_STRENGTH);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY_AWAKEN);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY_ILLUSION);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY_REFINE);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY_EVOLVE);
    }
    
    public bool GetRefineRedDotState()
    {
        return _hasRefineRedDot;
    }

    /// <summary>
    /// Stores the flag, tells open views through ChallengerEquipRefineRedDot, and refreshes both
    /// the refine dot and the entry dot that includes it.
    /// </summary>
    public void SetRefineRedDotState(bool hasRemind)
    {
        _hasRefineRedDot = hasRemind;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipRefineRedDot);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.CHALLENGER_ENTRY_REFINE);
    }

    /// <summary>
    /// True when either the awaken check or the illusion check finds something to do. The illusion
    /// check runs only when awakening finds nothing.
    /// </summary>
    private bool UpdateChallengerEquipAwakenUpRed()
    {
        return UpdateChallengerEquipAwakenRed() || UpdateChallengerEquipAwakenIllusion();
    }
    
    /// <summary>
    /// Looks for the refine row at the given star and, if that row is missing, steps down one star
    /// at a time until a row is found. Example: star 5 with rows only up to 3 checks 5, 4, 3 and
    /// returns the star-3 row. Returns null when star is 0 or below or no row exists.
    /// </summary>
    public ChallengerEquipRefineMeta GetChallengerEquipRefineMeta(int job, int equipPos, int star)
    {
        ChallengerEquipRefineMeta refineMeta = null;
        for (int i = star; i > 0; i--)
        {
            var id = ChallengerEquipRefineDao.ConvertId(job, equipPos, i);
            var meta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipRefineDB, id) as ChallengerEquipRefineMeta;
            if (meta != null)
            {
                refineMeta = meta;
                break;
            }
        }

        return refineMeta;
    }
    
    /// <summary>
    /// Reads the refine row for the item's awaken star. The result is true as soon as one material
    /// entry in ExpendMat ("id:count" pieces separated by commas) is fully affordable. Empty pieces
    /// are skipped, and a null item or a missing row gives false.
    /// </summary>
    public bool GetChallengerEquipRefineRedDot(ItemPropertyData itemData)
    {
        if (itemData == null)
        {
            return false;
        }

        bool hasRedDot = false;
        var job = (int) Singleton<HeroModel>.Instance.GetJob();
        int equipPos = (int) itemData.GetEquipMeta().EquipPos;
        int star = itemData.GetChallengerAwakenStar();
        var refineMeta = GetChallengerEquipRefineMeta(job, equipPos, star);
        if (refineMeta != null)
        {
            string[] cost = refineMeta.ExpendMat.Split(",");
            for (int i = 0; i < cost.Length; i++)
            {
                if (!string.IsNullOrEmpty(cost[i]))
                {
                    int itemId = int.Parse(cost[i].Split(":")[0]);
                    int count = int.Parse(cost[i].Split(":")[1]);
                    if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, count, false))
                    {
                        hasRedDot = true;
                        break;
                    }
                }
            }
        }

        return hasRedDot;
    }
    
    /// <summary>
    /// Requires the refine function to be open and the stored refine flag to be on, then returns
    /// true if any worn item passes GetChallengerEquipRefineRedDot.
    /// </summary>
    private bool UpdateChallengerEquipRefine()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ChallengerEquipRefine))
        {
            return false;
        }

        if (!_hasRefineRedDot)
        {
            return false;
        }

        bool hasRedDot = false;
        foreach (var item in Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipDatas())
        {
            var itemData = item.Value;
            hasRedDot = GetChallengerEquipRefineRedDot(itemData);

            if (hasRedDot)
            {
                break;
            }
        }
        

        return hasRedDot;
    }
    
    /// <summary>
    /// Looks at grades 2 up to the number of reachable grade rows, which assumes grade numbers run
    /// from 1 in that list. For each shown position still locked at that grade, it shows the dot
    /// when IsGradeMeet, including cost, passes. Grades without an entry in ChallengerEquipData are
    /// skipped.
    /// </summary>
    private bool UpdataChallengerEquipEvolve()
    {
        bool hasRedDot = false;
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ChallengerEquipEvolve))
        {
            return false;
        }

        List<ChallengerEquipGradeMeta> metas = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMetas();
        for (int i = 2; i <= metas.Count; i++)
        {
            if (ChallengerEquipData.TryGetValue(i, out var data))
            {
                for (int j = 0; j < ShowEquipPos.Count; j++)
                {
                    var equipPos = ShowEquipPos[j];
                    if (!data.SlotUnlockMap.ContainsKey(equipPos) || !data.SlotUnlockMap[equipPos])
                    {
                        if (IsGradeMeet(equipPos, i, true))
                        {
                            hasRedDot = true;
                            break;
                        }
                    }
                }
            }

            if (hasRedDot)
            {
                break;
            }
        }

        return hasRedDot;
    }
    /// <summary>
    /// For each reachable grade, the current illusion level's row (the level-1 row when the level
    /// is 0) supplies LvMax. The next level is the current level + 1, clamped to 1..LvMax. The dot
    /// shows when the grade is below LvMax and the stored illusion value reaches the next row's
    /// GetIllusion. Example: level 2, LvMax 5, illusion 300 and a level-3 GetIllusion of 250 give
    /// true.
    /// </summary>
    private bool UpdateChallengerEquipAwakenIllusion()
    {
        bool hasRedDot = false;
        //觉醒
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ChallengerEquipAwaken))
        {
            return false;
        }

        var job = (int) Singleton<HeroModel>.Instance.GetJob();
        var metas = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMetas();
        for (int i = 0; i < metas.Count; i++)
        {
            int grade = metas[i].Grade;
            //幻化
            var curIllusion = GetIllusionValue(grade);
            var curIllusionLv = GetIllusionLevel(grade);
            var iId = ChallengerEquipIllusionDao.ConvertId(job, grade, curIllusionLv == 0 ? 1 : curIllusionLv);
            var illusionMeta =
                Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, iId, true) as
                    ChallengerEquipIllusionMeta;
            var illusionLvNow = Math.Clamp(curIllusionLv + 1, 1, illusionMeta.LvMax);
            
            var illusionId = ChallengerEquipIllusionDao.ConvertId(job, grade, illusionLvNow);
            var localMeta =
                Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB,
                    illusionId, true) as
                    ChallengerEquipIllusionMeta;
            if (curIllusionLv < illusionMeta.LvMax && curIllusion >= localMeta.GetIllusion)
            {
                hasRedDot = true;
                break;
            }
        }

        return hasRedDot;
    }

    /// <summary>
    /// For each worn item below its grade's MaxStar, reads the awaken row of the next star for the
    /// hero's job and the item's position. It returns true as soon as one item can afford every
    /// material in ExpendMat and the gold in ExpendMoney. An item already at MaxStar is skipped.
    /// </summary>
    private bool UpdateChallengerEquipAwakenRed()
    {
        bool hasRedDot = false;
        //觉醒
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ChallengerEquipAwaken))
        {
            return false;
        }

        foreach (var item in Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipDatas())
        {
            var itemData = item.Value;

            var job = (int) Singleton<HeroModel>.Instance.GetJob();
            ItemEquipMeta itemMeta = itemData.GetEquipMeta();
            int pos = (int) itemMeta.EquipPos;
            int grade = itemMeta.Grade;
            var starCur = itemData.GetChallengerAwakenStar();
            var id = ChallengerEquipAwakenDao.ConvertId(job, starCur == 0 ? 1 : starCur, pos);
            var meta =
                Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, id, true) as
                    ChallengerEquipAwakenMeta;
            var gradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
            var awaken = starCur >= gradeMeta.MaxStar;
            if (!awaken)
            {
                bool canAwaken = true;
                // The next star is clamped to 1..MaxStar. A star of 0 therefore reads the star-1
                // row, and the row is never above the maximum.
                var starNew = Math.Clamp(itemData.GetChallengerAwakenStar() + 1, 1, gradeMeta.MaxStar);
                var idNew = ChallengerEquipAwakenDao.ConvertId(job, starNew, pos);
                ChallengerEquipAwakenMeta metaNew =
                    Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB,
                        idNew, true) as
                        ChallengerEquipAwakenMeta;
                string[] cost = metaNew.ExpendMat.Split(",");
                for (int i = 0; i < cost.Length; i++)
                {
                    if (!string.IsNullOrEmpty(cost[i]))
                    {
                        int itemId = int.Parse(cost[i].Split(":")[0]);
                        int count = int.Parse(cost[i].Split(":")[1]);
                        if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, count, false))
                        {
                            canAwaken = false;
                            break;
                        }
                    }
                }

                if (!awaken & canAwaken &&
                    Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin,
                        metaNew.ExpendMoney, false))
                {
                    hasRedDot = true;
                    break;
                }
            }
        }

        return hasRedDot;
    }

    /// <summary>
    /// For each worn item, reads the strengthen row for the level after the grid's current one. It
    /// returns true when that row's single "id:count" material and its gold are affordable and the
    /// current level is below the row's Max.
    /// </summary>
    private bool UpdateChallengerEquipStrengthRed()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ChallengerEquip))
        {
            return false;
        }

        //遍历身上挑战装备列表
        foreach (var item in GetChallengerEquipDatas())
        {
            ItemPropertyData itemData = item.Value;
            var job = (int) Singleton<HeroModel>.Instance.GetJob();
            ItemEquipMeta itemMeta = itemData.GetEquipMeta();
            int grade = itemMeta.Grade;
            int pos = (int) itemMeta.EquipPos;

            // The next level is clamped to 1..15, so a grid at 15 reads the level-15 row again and
            // the Max comparison decides. Example: current level 4 reads the level-5 row.
            var levelCur = Math.Clamp(GetGridStrengthLv(pos, grade) + 1, 1, 15);
            var id = ChallengerEquipStrengthenDao.ConvertId(job, grade, levelCur, pos);
            var meta =
                Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipStrengthenDB, id, true) as
                    ChallengerEquipStrengthenMeta;
            var itemId = int.Parse((meta.ExpendMat.Split(":")[0]));
            var count = int.Parse(meta.ExpendMat.Split(":")[1]);
            if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, count, false) &&
                Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin,
                    meta.ExpendMoney, false) && GetGridStrengthLv(pos, grade) < meta.Max)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// The entry dot combines strengthen, awaken or illusion, refine and evolve, and stops at the
    /// first check that is true.
    /// </summary>
    private bool UpdateChallengerFeedRed()
    {
        return UpdateChallengerEquipStrengthRed() || UpdateChallengerEquipAwakenUpRed() || UpdateChallengerEquipRefine() || UpdataChallengerEquipEvolve();
    }

    /// <summary>
    /// Packs job, position and grade into one decimal key, job + position*100 + grade*10000.
    /// Example: job 2, position 5, grade 3 give "30502". Keys stay distinct while job and position
    /// are below 100.
    /// </summary>
    public string GetSaveRefineKey(int job, int equipPos, int grade)
    {
        return (job + (equipPos * 100) + (grade * 10000)).ToString();
    }

    /// <summary>
    /// The stored value lists attribute ids separated by ";". Pieces that are not numbers are
    /// ignored, so an empty string means nothing is saved.
    /// </summary>
    public bool GetSaveRefineAttrTip(int job, int equipPos, int grade, int attrId)
    {
        bool isSaved = false;

        var key = GetSaveRefineKey(job, equipPos, grade);
        var value = Singleton<ClientDataManager>.Instance.GetString(key, "");
        string[] attrStrs = value.Split(";");
        for (int i = 0; i < attrStrs.Length; i++)
        {
            if (int.TryParse(attrStrs[i], out int attrInt))
            {
                if (attrInt == attrId)
                {
                    isSaved = true;
                    break;
                }
            }
        }

        return isSaved;
    }

    /// <summary>
    /// Appends attrId to the stored list unless the list already splits into three or more pieces.
    /// Entries are appended without checking for an existing match. An empty value splits into one
    /// empty piece, so the first save is allowed and stores just the id. Example: "7;9" becomes
    /// "7;9;12", and the next call returns false.
    /// </summary>
    public bool SaveRefineAttrTip(int job, int equipPos, int grade, int attrId)
    {
        bool isSaved = false;

        var key = GetSaveRefineKey(job, equipPos, grade);
        var value = Singleton<ClientDataManager>.Instance.GetString(key, "");
        string[] attrStrs = value.Split(";");
        if (attrStrs.Length >= 3)
        {
            return isSaved;
        }

        string newStr = "";
        if (string.IsNullOrEmpty(value))
        {
            newStr = string.Format("{0}", attrId);
        }
        else
        {
            newStr = string.Format("{0};{1}", value, attrId);
        }

        Singleton<ClientDataManager>.Instance.SetString(key, newStr);
        isSaved = true;
        return isSaved;
    }

    /// <summary>
    /// Rebuilds the list without any entry equal to attrId and writes it back, which may leave an
    /// empty string. The return value stays false in every case.
    /// </summary>
    public bool CancelSaveRefineAttrTip(int job, int equipPos, int grade, int attrId)
    {
        bool isSaved = false;

        var key = GetSaveRefineKey(job, equipPos, grade);
        var value = Singleton<ClientDataManager>.Instance.GetString(key, "");
        string[] attrStrs = value.Split(";");
        var newStr = "";
        for (int i = 0; i < attrStrs.Length; i++)
        {
            if (int.TryParse(attrStrs[i], out int attrInt))
            {
                if (attrId != attrInt)
                {
                    if (string.IsNullOrEmpty(newStr))
                    {
                        newStr = string.Format("{0}", attrInt);
                    }
                    else
                    {
                        newStr = string.Format("{0};{1}", newStr, attrInt);
                    }
                }
            }
        }

        Singleton<ClientDataManager>.Instance.SetString(key, newStr);
        return isSaved;
    }
}
