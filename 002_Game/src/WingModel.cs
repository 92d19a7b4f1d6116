/*
 * Keeps the client-side wing state: owned wings with level and star, luster wings, frequently used
 * flags, the wing book level, a per-job skill tree, and wing equipment both in the bag and worn.
 * Server handlers rebuild or patch these collections, then ask RedManager to recompute red-dot
 * types and broadcast UI events. Red-dot checks combine that state with static table rows fetched
 * through DaoManager, parsing cost strings into ItemInfo lists and "attrId:value" attribute
 * strings. Init registers the red-dot checks and item-id triggers, and the skill tree is built
 * lazily on first read. Skill points are kept in two counters, one for wing and luster stars and
 * one for worn equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

public class WingModel : Singleton<WingModel>
{
    /// <summary>
    /// Outer key is MainSkillGroup. Inner key is row * 10 + column, and the value is a skill id, or
    /// 0 for a filler slot. The tree is built on first read while empty, and Clear empties it so it
    /// is rebuilt for the hero's current job. If no skill matches the job, it stays empty and every
    /// read runs SetWingSkillTree again.
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> dicWingSkillTree
    {
        get
        {
            if (_dicWingSkillTree.Count == 0)
            {
                SetWingSkillTree();
            }
            return _dicWingSkillTree;
        }
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Resets the skill tree, luster wings and all equipment state. Wing data, frequent flags, book
    /// level and _totalSkillPoint are left as they are. OnWingAllData replaces those.
    /// </summary>
    public void Clear()
    {
        _dicWingSkillTree.Clear();
        _dicWingLusterData.Clear();
        ClearWingEquip();
    }

    public override void Init()
    {
        // Book experience lives in a hero property, so a change to it must refresh the book red
        // dot here. No server message arrives for it.
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_WingBookExp, OnWingBookExpChanged);

        // Each red type is bound to the predicate that decides it. The training button and tab
        // share UpdateTrainingRedDot.
        Singleton<RedManager>.Instance.AddRedPointFun(RedDefine.WingTrainingBtnRed, UpdateTrainingRedDot, EnumFunctionId.Wing);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDefine.WingTrainingTabRed, UpdateTrainingRedDot, EnumFunctionId.None);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDefine.WingTrainingBookRed, CheckBookLevelCanUp, EnumFunctionId.WingBook);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDefine.Wing_LusterStarUpRed, CheckWingLusterCanUpStar, EnumFunctionId.WingLuster);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDefine.Wing_PosResonanceRed, CheckWingPosResonanceRed, EnumFunctionId.WingPosResonance);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDefine.Wing_PosUpStarRed, CheckWingPosUpStarRed, EnumFunctionId.WingPosUpStar);
        // Gathers every item id consumed by any wing upgrade or wing up-star row. The set is
        // registered below for both training red types.
        var itemIdsWingTraining = new HashSet<int>();
        var allWingUpgradeMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.WingUpgradeDB);
        for (int i = 0; i < allWingUpgradeMeta.Count; i++)
        {
            var meta = allWingUpgradeMeta[i] as WingUpgradeMeta;
            var itemInfoStr = meta.CostItem;
            // Constants.Comma separates entries and Constants.Colon splits each entry into item id
            // and count.
            var consumeList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(itemInfoStr, Constants.Comma, Constants.Colon);
            for (int j = 0; j < consumeList.Count; j++)
            {
                itemIdsWingTraining.Add(consumeList[j].itemId);
            }
        }
        // The same variable is reused for the up-star table, whose rows are cast to
        // WingUpStarMeta.
        allWingUpgradeMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.WingUpStarDB);
        for (int i = 0; i < allWingUpgradeMeta.Count; i++)
        {
            var meta = allWingUpgradeMeta[i] as WingUpStarMeta;
            var itemInfoStr = meta.CostItem;
            var consumeList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(itemInfoStr, Constants.Comma, Constants.Colon);
            for (int j = 0; j < consumeList.Count; j++)
            {
                itemIdsWingTraining.Add(consumeList[j].itemId);
            }
        }
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedDefine.WingTrainingTabRed, itemIdsWingTraining);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedDefine.WingTrainingBtnRed, itemIdsWingTraining);
        // Registers the equipment up-star item ids separately, for the position up-star red type.
        InitData();
    }

    #region 静态数据查询
    public List<IMeta> GetAllWingMetas()
    {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.WingDB) as WingDao).QueryAll();
    }

    /// <summary>
    /// Keeps only WingDB rows whose NeedJob equals the integer value of the given job.
    /// </summary>
    public List<IMeta> GetAllWingMetasFotJob(EnumJob job)
    {
        List<IMeta> result = new List<IMeta>();
        List<IMeta> metaList = (Singleton<DaoManager>.Instance.GetDao(DBName.WingDB) as WingDao).QueryAll();
        for (int i = 0; i < metaList.Count; i++)
        {
            var meta = metaList[i] as WingMeta;
            if (meta.NeedJob == (int)job)
            {
                result.Add(meta);
            }
        }
        return result;
    }

    /// <summary>
    /// The returned list comes from GetAllWingMetasFotJob with the hero's current job.
    /// </summary>
    public List<IMeta> GetAllWingMetasFotHeroJob()
    {
        List<IMeta> result = new List<IMeta>();
        List<IMeta> metaList = (Singleton<DaoManager>.Instance.GetDao(DBName.WingDB) as WingDao).QueryAll();
        for (int i = 0; i < metaList.Count; i++)
        {
            var meta = metaList[i] as WingMeta;
            if (meta.NeedJob == (int)Singleton<HeroModel>.Instance.GetJob())
            {
                result.Add(meta);
            }
        }
        return GetAllWingMetasFotJob(Singleton<HeroModel>.Instance.GetJob());
    }

    public WingMeta GetWingMetaForId(int id)
    {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.WingDB) as WingDao).Query(id) as WingMeta;
    }

    public WingModelMeta GetWingModelMetaForId(int id)
    {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.WingModelDB) as WingModelDao).Query(id) as WingModelMeta;
    }

    /// <summary>
    /// The row key combines wing id and level through WingUpgradeDao.ConvertId. A null result means
    /// no row for that level, and IsMaxLevel relies on this.
    /// </summary>
    public WingUpgradeMeta GetUpgradeMeta(int id, int level)
    {
        return Singleton<DaoManager>.Instance.GetDao<WingUpgradeDao>(DBName.WingUpgradeDB).Query(WingUpgradeDao.ConvertId(id, level)) as WingUpgradeMeta;
    }

    public WingUpStarMeta GetUpStarMeta(int id, int starLevel)
    {
        return Singleton<DaoManager>.Instance.GetDao<WingUpStarDao>(DBName.WingUpStarDB).Query(WingUpStarDao.ConvertId(id, starLevel)) as WingUpStarMeta;
    }

    /// <summary>
    /// Returns raw "attrId:value" strings split on commas. An empty list comes back when the row is
    /// missing or AttrList is empty. GetAllWingAttrs parses the entries.
    /// </summary>
    public List<string> GetUpgradeMetaAttrList(int id, int level)
    {
        List<string> result = new List<string>();
        var meta = GetUpgradeMeta(id, level);
        if (meta == null)
        {
            return result;
        }
        string startAttrListString = meta.AttrList;
        if (!string.IsNullOrEmpty(startAttrListString))
        {
            string[] startAttrList = startAttrListString.Split(',');
            for (int i = 0; i < startAttrList.Length; i++)
            {
                result.Add(startAttrList[i]);
            }
        }
        return result;
    }

    public List<string> GetStarUpgradeMetaAttrList(int id, int starLevel)
    {
        List<string> result = new List<string>();
        var meta = GetUpStarMeta(id, starLevel);
        if (meta == null)
        {
            return result;
        }
        string startAttrListString = meta.AttrList;
        if (!string.IsNullOrEmpty(startAttrListString))
        {
            string[] startAttrList = startAttrListString.Split(',');
            for (int i = 0; i < startAttrList.Length; i++)
            {
                result.Add(startAttrList[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// An empty list comes back when the row is missing. Otherwise CostItem is parsed the same way
    /// as in Init.
    /// </summary>
    public List<ItemInfo> GetUpgradeMetaCostItem(int id, int level)
    {
        List<ItemInfo> result = new List<ItemInfo>();
        var meta = GetUpgradeMeta(id, level);
        if (meta == null)
        {
            return result;
        }
        string costItemListString = meta.CostItem;
        result = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(costItemListString, Constants.Comma, Constants.Colon);
        return result;
    }

    public List<ItemInfo> GetStarUpgradeMetaCostItem(int id, int starLevel)
    {
        List<ItemInfo> result = new List<ItemInfo>();
        var meta = GetUpStarMeta(id, starLevel);
        if (meta == null)
        {
            return result;
        }
        string costItemListString = meta.CostItem;
        result = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(costItemListString, Constants.Comma, Constants.Colon);
        return result;
    }

    public WingBookMeta GetWingBookMeta(int Level)
    {
        return Singleton<DaoManager>.Instance.GetDao<WingBookDao>(DBName.WingBookDB).Query(Level) as WingBookMeta;
    }
    #endregion

    #region 网络数据查询
    /// <summary>
    /// Lists only ids whose flag is true. Ids marked false by OnModelOptFrequently with opt 2 stay
    /// in the dictionary but are skipped.
    /// </summary>
    public List<int> GetFrequentlyList()
    {
        if (_dicFrequentlyWing == null)
        {
            return new List<int>();
        }
        List<int> result = new List<int>();
        foreach (var kvp in _dicFrequentlyWing)
        {
            if (kvp.Value)
            {
                result.Add(kvp.Key);
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the first true entry in dictionary order. After OnModelOptFrequently with opt 1 there
    /// is exactly one entry. Returns null when there are no frequent wings.
    /// </summary>
    public WingMeta GetDefWingMeta()
    {
        var defFrequentIdList = GetFrequentlyList();
        if (defFrequentIdList.Count > 0)
        {
            int defFrequent = defFrequentIdList[0];
            return GetWingMetaForId(defFrequent);
        }
        return null;
    }

    /// <summary>
    /// The equipped wing id is read from the hero property Attr_WingID, not from _dicWingData.
    /// </summary>
    public WingMeta GetWingMeta()
    {
        int equipId = GetCurEquipedWingId();
        var meta = GetWingMetaForId(equipId);
        return meta;
    }

    public bool CheckIsFrequentlyWing(int id)
    {
        bool result = false;
        // Ids that are not present leave result false.
        _dicFrequentlyWing.TryGetValue(id, out result);
        return result;
    }

    /// <summary>
    /// A wing is at max level when the table has no row for level + 1. For example, level 10 with
    /// no (id, 11) row gives true. The increment only changes the local copy.
    /// </summary>
    public bool IsMaxLevel(int id, int level)
    {
        int lev = ++level;
        var upgradeMeta = GetUpgradeMeta(id, lev);
        return upgradeMeta == null;
    }

    public bool IsMaxStarLevel(int id, int starLevel)
    {
        int lev = ++starLevel;
        var upgradeMeta = GetUpStarMeta(id, lev);
        return upgradeMeta == null;
    }

    /// <summary>
    /// Returns a new list, but the COneWing objects in it are the model's own instances.
    /// </summary>
    public List<COneWing> GetNetWingList()
    {
        if (_dicWingData == null)
        {
            return new List<COneWing>();
        }
        List<COneWing> result = new List<COneWing>();
        foreach (var kvp in _dicWingData)
        {
            result.Add(kvp.Value);
        }
        return result;
    }

    public int GetCurEquipedWingId()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WingID);
    }

    public COneWing GetCOneWing(int id)
    {
        if (_dicWingData == null)
        {
            return null;
        }
        COneWing result = null;
        _dicWingData.TryGetValue(id, out result);
        return result;
    }

    public COneWingLuster GetOneWingLuster(int id)
    {
        if (_dicWingLusterData == null)
        {
            return null;
        }
        COneWingLuster result = null;
        _dicWingLusterData.TryGetValue(id, out result);
        return result;
    }

    /// <summary>
    /// Sums attributes over all owned wings. Each wing adds its upgrade row at its current level
    /// and its up-star row at its current star. For example, a level row "1:100,2:50" and a star
    /// row "1:20" give attr 1 = 120 and attr 2 = 50. The result is sorted by ascending AttrID.
    /// </summary>
    public List<WingAttr> GetAllWingAttrs()
    {
        List<COneWing> allWing = GetNetWingList();
        Dictionary<int, WingAttr> dic = new Dictionary<int, WingAttr>();
        for (int i = 0; i < allWing.Count; i++)
        {
            COneWing oneWing = allWing[i];

            List<string> attrList = GetUpgradeMetaAttrList(oneWing.Id, oneWing.Level);
            for (int j = 0; j < attrList.Count; j++)
            {
                string attrStr = attrList[j];
                // Convert.ToInt32 throws on non-numeric text, and an entry without ':' throws on
                // index [1].
                int attrId = Convert.ToInt32(attrStr.Split(':')[0]);
                int attrValue = Convert.ToInt32(attrStr.Split(':')[1]);
                WingAttr wingAttr;

                if (dic.TryGetValue(attrId, out wingAttr))
                {
                    wingAttr.CurValue += attrValue;
                    // Writing back keeps the new sum in the dictionary whether WingAttr is a
                    // struct or a class.
                    dic[attrId] = wingAttr;
                }
                else
                {
                    wingAttr = new WingAttr();
                    wingAttr.AttrID = attrId;
                    wingAttr.CurValue = attrValue;
                    dic.Add(attrId, wingAttr);
                }
            }

            // Star attributes are merged into the same dictionary, so shared ids add across both
            // tables.
            attrList = GetStarUpgradeMetaAttrList(oneWing.Id, oneWing.StarLevel);
            for (int j = 0; j < attrList.Count; j++)
            {
                string attrStr = attrList[j];
                int attrId = Convert.ToInt32(attrStr.Split(':')[0]);
                int attrValue = Convert.ToInt32(attrStr.Split(':')[1]);
                WingAttr wingAttr;

                if (dic.TryGetValue(attrId, out wingAttr))
                {
                    wingAttr.CurValue += attrValue;
                    dic[attrId] = wingAttr;
                }
                else
                {
                    wingAttr = new WingAttr();
                    wingAttr.AttrID = attrId;
                    wingAttr.CurValue = attrValue;
                    dic.Add(attrId, wingAttr);
                }
            }
        }

        List<WingAttr> wingAttrList = dic.Values.ToList();
        wingAttrList.Sort((WingAttr a, WingAttr b) =>
        {
            return a.AttrID - b.AttrID;
        });
        return wingAttrList;
    }

    /// <summary>
    /// Combines points from wing and luster stars with points from worn equipment, which
    /// SetWingEquipMapData computes.
    /// </summary>
    public int GetTotalSkillPoint()
    {
        return _totalSkillPoint + _totalEquipSkillPoint;
    }

    public int GetBookLevel()
    {
        return _bookLevel;
    }

    public int GetBookCurExp()
    {
        // Experience is read from the hero property, the same one Init listens to.
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WingBookExp);
    }

    /// <summary>
    /// The experience needed is ExpMax of the row for level + 1. For example, book level 3 reads
    /// row 4. It is 0 when that row does not exist.
    /// </summary>
    public int GetBookCurLevelMaxExp()
    {
        int curLevel = GetBookLevel();
        int maxExp = 0;
        int curShow = curLevel + 1;
        WingBookMeta wingBookMeta = GetWingBookMeta(curShow);
        if (wingBookMeta != null)
        {
            maxExp = wingBookMeta.ExpMax;
        }
        return maxExp;
    }

    public bool IsBookMaxLevel()
    {
        // The book is maxed once its level reaches the highest Level found in WingBookDB.
        if (GetBookLevel() >= GetWingMaxLevel())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scans every book row on each call. It returns 0 for an empty table, and then IsBookMaxLevel
    /// is true for any level of 0 or more.
    /// </summary>
    public int GetWingMaxLevel()
    {
        int maxLevel = 0;
        List<IMeta> metaList = Singleton<DaoManager>.Instance.GetDao<WingBookDao>(DBName.WingBookDB).QueryAll();
        for (int i = 0; i < metaList.Count; i++)
        {
            var meta = metaList[i] as WingBookMeta;
            if (maxLevel < meta.Level)
            {
                maxLevel = meta.Level;
            }
        }
        return maxLevel;
    }

    public List<string> GetBookAttrList(int level)
    {
        List<string> result = new List<string>();
        var headFrameMeta = GetWingBookMeta(level);
        if (headFrameMeta == null)
        {
            return result;
        }
        string attrListString = headFrameMeta.AttrList;
        if (!string.IsNullOrEmpty(attrListString))
        {
            string[] attrList = attrListString.Split(',');
            for (int i = 0; i < attrList.Length; i++)
            {
                result.Add(attrList[i]);
            }
        }
        return result;
    }
    #endregion

    #region 接收服务器数据
    /// <summary>
    /// 接收全部消息
    /// </summary>
    /// <param name="proto"></param>
    public void OnWingAllData(NetCmd.WingData proto)
    {
        // Everything is rebuilt from the full message. _totalEquipSkillPoint is left alone because
        // it belongs to the equipment messages.
        _dicWingData.Clear();
        _dicFrequentlyWing.Clear();
        _dicWingLusterData.Clear();
        _totalSkillPoint = 0;
        foreach (var kvp in proto.WingMap)
        {
            COneWing wingData = new COneWing();
            wingData.Id = kvp.Key;
            wingData.Level = kvp.Value.Level;
            wingData.StarLevel = kvp.Value.StarLevel;
            _dicWingData.Add(kvp.Key, wingData);
            // Skill points for a wing are the sum of GetSkillPoint over star rows 1 to its current
            // star. For example, star 3 sums rows 1, 2 and 3. A missing row adds 0.
            for (int i = 1; i <= wingData.StarLevel; i++)
            {
                var wingStarMeta = GetUpStarMeta(wingData.Id, i);
                _totalSkillPoint += wingStarMeta == null ? 0 : wingStarMeta.GetSkillPoint;
            }
        }
        // Every listed id is marked true. A repeated id in FrequentlyUsed would make Add throw.
        for (int i = 0; i < proto.FrequentlyUsed.Count; i++)
        {
            int ss = proto.FrequentlyUsed[i];
            _dicFrequentlyWing.Add(ss, true);
        }
        //新增光耀翅膀
        foreach (var kvp in proto.WingLusterMap)
        {
            COneWingLuster wingLusterData = new COneWingLuster();
            wingLusterData.Id = kvp.Key;
            wingLusterData.StarLevel = kvp.Value.StarLevel;
            _dicWingLusterData.Add(kvp.Key, wingLusterData);
            // Luster stars add to the same _totalSkillPoint counter, using the same
            // 1-to-current-star sum over luster star rows.
            for (int i = 1; i <= wingLusterData.StarLevel; i++)
            {
                var wingStarMeta = GetWingLusterUpStarMeta(wingLusterData.Id, i);
                _totalSkillPoint += wingStarMeta == null ? 0 : wingStarMeta.GetSkillPoint;
            }
        }
        // Red types are refreshed only after all state is rebuilt, so the checks see the new data.
        _bookLevel = proto.BookLevel;
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingTabRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBookRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnGetWingAllData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RidingStateChanged);
    }

    /// <summary>
    /// Adds one newly gained wing. Add throws if the id is already present.
    /// </summary>
    public void OnWingGetMounts(NetCmd.WingGetNew proto)
    {
        COneWing wingData = new COneWing();
        wingData.Id = proto.Id;
        wingData.Level = proto.Data.Level;
        wingData.StarLevel = proto.Data.StarLevel;
        _dicWingData.Add(wingData.Id, wingData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnModelWingGetMounts);
    }

    /// <summary>
    /// After riding, if a frequent wing exists and differs from the ridden one, the server is asked
    /// to make the ridden wing frequent with opt 1. Nothing is sent when there is no frequent wing.
    /// </summary>
    public void OnWingRideAck(NetCmd.WingOpt proto)
    {
        WingMeta wingmeta = GetDefWingMeta();
        if (wingmeta != null && wingmeta.WingIdx != proto.Id)
        {
            Singleton<WingModule>.Instance.SendWingSetFrequently(proto.Id, 1);
        }
    }
    public void OnWingUnRideAck(NetCmd.WingOpt proto)
    {

    }

    /// <summary>
    /// 返回翅膀升级结果
    /// </summary>
    /// <param name="proto"></param>
    public void OnModelWingUpGrade(NetCmd.WingUpgrade proto)
    {
        // Only known ids are updated, but the red dots are refreshed either way. The luster red is
        // included because luster checks use the total wing level.
        COneWing wingData = null;
        if (_dicWingData.TryGetValue(proto.Id, out wingData))
        {
            wingData.Level = proto.Level;
        }

        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingTabRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_LusterStarUpRed);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingUpgradeAckSuccess);
    }

    /// <summary>
    /// 返回翅膀升星结果
    /// </summary>
    /// <param name="proto"></param>
    public void OnModelWingUpStar(NetCmd.WingUpgrade proto)
    {
        // proto.Level carries the new star level here.
        COneWing wingData = null;
        if (_dicWingData.TryGetValue(proto.Id, out wingData))
        {
            wingData.StarLevel = proto.Level;
        }
        // Adds only the new star's points. For a one-step rise, for example star 2 to 3 adding row
        // 3, this matches the sum OnWingAllData would compute.
        _totalSkillPoint += GetUpStarMeta(proto.Id, proto.Level).GetSkillPoint;
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingTabRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingUpStarAckSuccess);
    }

    internal void OnModelWingBookUpGrade(NetCmd.WingUpgrade proto)
    {
        // The book level comes only from this acknowledgement or from OnWingAllData.
        _bookLevel = proto.Level;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingBookUpgradeAckSuccess);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBookRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
    }

    /// <summary>
    /// 选择常用翅膀
    /// </summary>
    /// <param name="proto"></param>
    public void OnModelOptFrequently(NetCmd.WingOpt proto)
    {
        // Opt 1 replaces all entries with a single true one. Opt 2 marks the id false and adds it
        // if absent. Any other opt changes nothing but still broadcasts.
        if (proto.Opt == 1)
        {
            _dicFrequentlyWing.Clear();
            _dicFrequentlyWing.Add(proto.Id, true);
        }
        else if (proto.Opt == 2)
        {
            bool iTest = true;
            if (_dicFrequentlyWing.TryGetValue(proto.Id, out iTest))
            {
                _dicFrequentlyWing[proto.Id] = false;
            }
            else
            {
                _dicFrequentlyWing.Add(proto.Id, false);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingSetFreqentlyAckSuccess);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RidingStateChanged);
    }
    #endregion

    #region 红点逻辑
    /// <summary>
    /// The book check runs only when no training red was found.
    /// </summary>
    public bool UpdateRedDot()
    {
        bool haveRed = false;
        haveRed = UpdateTrainingRedDot();

        if (!haveRed)
        {
            haveRed = CheckBookLevelCanUp();
        }
        return haveRed;
    }

    /// <summary>
    /// Checks stop at the first red found, in this order: luster stars, position resonance,
    /// position up-star, then each wing's level and star. Each feature check runs only while
    /// FunOpenManager reports it open.
    /// </summary>
    public bool UpdateTrainingRedDot()
    {
        bool haveRed = false;
        //光耀升星
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WingLuster, false))
        {
            haveRed = CheckWingLusterCanUpStar();
            if (haveRed)
            {
                return haveRed;
            }
        }
        //部位共鸣
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WingPosResonance, false))
        {
            haveRed = CheckWingPosResonanceRed();
            if (haveRed)
            {
                return haveRed;
            }
        }
        //装备升星
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WingPosUpStar, false))
        {
            haveRed = CheckWingPosUpStarRed();
            if (haveRed)
            {
                return haveRed;
            }
        }
        //翅膀升级
        var list = GetNetWingList();
        for (int i = 0; i < list.Count; i++)
        {
            var wing = list[i];
            haveRed = CheckWingCanUpLevel(wing);
            if (!haveRed)
            {
                haveRed = CheckWingCanUpStar(wing);
            }

            if (haveRed)
            {
                break;
            }
        }
        return haveRed;
    }

    /// <summary>
    /// Returns false for null, at max level, when the hero is below NeedRoleLv of the next row (0
    /// means no requirement), or when any cost item for level + 1 is short.
    /// </summary>
    public bool CheckWingCanUpLevel(COneWing cOneWing)
    {
        if (cOneWing == null)
        {
            return false;
        }
        if (IsMaxLevel(cOneWing.Id, cOneWing.Level))
        {
            return false;
        }
        // The row is non-null here because IsMaxLevel just found the same (id, level + 1) row.
        int needRoleLv = Singleton<WingModel>.Instance.GetUpgradeMeta(cOneWing.Id, cOneWing.Level + 1).NeedRoleLv;
        if (needRoleLv > 0)
        {
            int lv = Singleton<HeroModel>.Instance.GetLevel();
            if (lv < needRoleLv)
            {
                return false;
            }
        }

        bool haveRed = true;
        List<ItemInfo> listItemInfo = GetUpgradeMetaCostItem(cOneWing.Id, cOneWing.Level + 1);
        for (int j = 0; j < listItemInfo.Count; j++)
        {
            ItemInfo itemInfo = listItemInfo[j];
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemInfo.itemId, itemInfo.itemCount, false))
            {
                haveRed = false;
            }
            if (!haveRed)
            {
                break;
            }
        }
        return haveRed;
    }

    public bool CheckWingCanUpStar(COneWing cOneWing)
    {
        if (cOneWing == null)
        {
            return false;
        }
        if (IsMaxStarLevel(cOneWing.Id, cOneWing.StarLevel))
        {
            return false;
        }
        // Despite the variable name, the star requirement is on the wing's own Level, compared
        // with NeedWingLv of the next star row.
        int needRoleLv = Singleton<WingModel>.Instance.GetUpStarMeta(cOneWing.Id, cOneWing.StarLevel + 1).NeedWingLv;
        if (cOneWing.Level < needRoleLv)
        {
            return false;
        }

        bool haveRed = true;
        List<ItemInfo> listItemInfo = GetStarUpgradeMetaCostItem(cOneWing.Id, cOneWing.StarLevel + 1);
        for (int j = 0; j < listItemInfo.Count; j++)
        {
            ItemInfo itemInfo = listItemInfo[j];
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemInfo.itemId, itemInfo.itemCount, false))
            {
                haveRed = false;
            }
            if (!haveRed)
            {
                break;
            }
        }
        return haveRed;
    }

    /// <summary>
    /// True when the book is not maxed and current experience is at least the next level's ExpMax.
    /// </summary>
    public bool CheckBookLevelCanUp()
    {
        bool canUp = false;
        if (IsBookMaxLevel())
        {
            return canUp;
        }
        int curEx = GetBookCurExp();
        int maxEx = GetBookCurLevelMaxExp();
        if (curEx >= maxEx)
        {
            canUp = true;
        }
        return canUp;
    }

    private void OnWingBookExpChanged(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBookRed);
    }
    #endregion

    #region 翅膀技能树
    /// <summary>
    /// For example, row 2 and column 3 give 23. Keys stay unique only while columns are 0 to 9.
    /// </summary>
    public int ConvertWingSkillTreeId(int row, int col)
    {
        return col + row * 10;
    }
    /// <summary>
    /// 初始化翅膀技能树
    /// </summary> 
    private void SetWingSkillTree()
    {
        //获取所有技能数据
        List<IMeta> metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.WingSkillDB);

        // For each skill group, maps a column to the deepest row used in it. The fill pass below
        // uses this.
        Dictionary<int, Dictionary<int, int>> skillGroup = new Dictionary<int, Dictionary<int, int>>();
        GameData gameData = new GameData();
        // The skill query key fixes level at 1 and changes skillId per row.
        gameData["level"] = 1;
        // The foreach cast throws if a row is not a WingSkillMeta.
        foreach (WingSkillMeta meta in metaList)
        {
            //只读取1级技能，升级技能不重复显示
            if (meta.Level == 1 && !meta.IsMainSkill)
            {
                //判断技能是否属于当前职业
                gameData["skillId"] = meta.SkillID;
                var skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData) as SkillPlayerMeta;
                // A skill is kept when its Job text contains the hero's job number.
                if (skillMeta.Job.Contains(((int)Singleton<HeroModel>.Instance.GetJob()).ToString()))
                {
                    Dictionary<int, int> skillTree;

                    if (!_dicWingSkillTree.TryGetValue(meta.MainSkillGroup, out skillTree))
                    {
                        skillTree = new Dictionary<int, int>();
                        _dicWingSkillTree.Add(meta.MainSkillGroup, skillTree);
                    }
                    var id = ConvertWingSkillTreeId(meta.Slot[0], meta.Slot[1]);
                    // The first skill found at a slot keeps it. Later rows with the same slot are
                    // ignored.
                    if (!skillTree.ContainsKey(id))
                    {
                        skillTree.Add(id, meta.SkillID);

                        Dictionary<int, int> skillColumn;

                        if (!skillGroup.TryGetValue(meta.MainSkillGroup, out skillColumn))
                        {
                            skillColumn = new Dictionary<int, int>();
                            skillGroup.Add(meta.MainSkillGroup, skillColumn);
                        }
                        int skillRow;
                        // Keeps the largest row seen for this column.
                        if (skillColumn.TryGetValue(meta.Slot[1], out skillRow))
                        {
                            if (skillRow < meta.Slot[0])
                            {
                                skillColumn[meta.Slot[1]] = meta.Slot[0];
                            }
                        }
                        else
                        {
                            skillColumn.Add(meta.Slot[1], meta.Slot[0]);
                        }
                    }
                }
            }
        }
        //补充空白技能
        foreach (var kvp in skillGroup)
        {
            var eachSkillGroup = kvp.Value;
            var wingSkillTree = _dicWingSkillTree[kvp.Key];
            foreach (var kvp2 in eachSkillGroup)
            {
                for (int i = 1; i <= kvp2.Value; i++)
                {
                    var id = ConvertWingSkillTreeId(i, kvp2.Key);
                    if (!wingSkillTree.ContainsKey(id))
                    {
                        wingSkillTree.Add(id, 0);
                    }
                }
            }
        }
    }
    #endregion

    #region 光耀翅膀
    /// <summary>
    /// Sums the levels of all owned wings. Luster up-star rows compare this total against
    /// NeedWingLv.
    /// </summary>
    public int GetWingTotalLv()
    {
        if (_dicWingData == null || _dicWingData.Count <= 0)
        {
            return 0;
        }

        int result = 0;
        foreach (var kvp in _dicWingData)
        {
            result += kvp.Value.Level;
        }
        return result;
    }


    /// <summary>
    /// NeedJob is compared directly with the hero's job value.
    /// </summary>
    public List<WingLusterMeta> GetAllWingLusterMetas()
    {
        List<IMeta> metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.WingLusterDB);
        List<WingLusterMeta> needJobList = new List<WingLusterMeta>();
        for (int i = 0; i < metaList.Count; i++)
        {
            var meta = metaList[i] as WingLusterMeta;
            if (meta.NeedJob == Singleton<HeroModel>.Instance.GetJob())
            {
                needJobList.Add(meta);
            }
        }
        return needJobList;
    }

    /// <summary>
    /// Returns true if the feature is open and any owned luster wing can raise its star.
    /// </summary>
    public bool CheckWingLusterCanUpStar()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WingLuster, false))
        {
            return false;
        }
        if (_dicWingLusterData == null || _dicWingLusterData.Count <= 0)
        {
            return false;
        }
        foreach (var kvp in _dicWingLusterData)
        {
            COneWingLuster wingLuster = kvp.Value;
            if (CheckWingLusterCanUpStar(wingLuster))
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckWingLusterCanUpStar(COneWingLuster wingLuster)
    {
        if (wingLuster == null)
        {
            return false;
        }
        // There is no next star row when the luster wing is at max star.
        var lusterMeta = GetWingLusterUpStarMeta(wingLuster.Id, wingLuster.StarLevel + 1);
        if (lusterMeta == null)
        {
            return false;
        }
        if (GetWingTotalLv() < lusterMeta.NeedWingLv)
        {
            return false;
        }

        // CostItem is already an ItemInfo list, so no string parsing is needed.
        List<ItemInfo> listItemInfo = lusterMeta.CostItem;
        for (int j = 0; j < listItemInfo.Count; j++)
        {
            ItemInfo itemInfo = listItemInfo[j];
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemInfo.itemId, itemInfo.itemCount, false))
            {
                return false;
            }
        }
        return true;
    }

    public WingLusterStarMeta GetWingLusterUpStarMeta(int wingLusterIdx, int starLevel)
    {
        // The row key combines luster id and star level through WingLusterStarDao.ConvertId.
        long id = WingLusterStarDao.ConvertId(wingLusterIdx, starLevel);
        return Singleton<DaoManager>.Instance.Query(DBName.WingLusterStarDB, id, false) as WingLusterStarMeta;
    }

    public long GetCurEquipedWingLusterId()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WingLusterID);
    }

    public List<COneWingLuster> GetNetWingLusterList()
    {
        if (_dicWingLusterData == null)
        {
            return new List<COneWingLuster>();
        }
        List<COneWingLuster> result = new List<COneWingLuster>();
        foreach (var kvp in _dicWingLusterData)
        {
            result.Add(kvp.Value);
        }
        return result;
    }

    /// <summary>
    /// Same merge as GetAllWingAttrs, but it reads only luster star rows at each current star.
    /// </summary>
    public List<WingAttr> GetAllWingLusterAttrs()
    {
        List<COneWingLuster> allWing = GetNetWingLusterList();
        Dictionary<int, WingAttr> dic = new Dictionary<int, WingAttr>();
        for (int i = 0; i < allWing.Count; i++)
        {
            COneWingLuster oneWing = allWing[i];
            List<string> attrList = GetWingLusterMetaAttrList(oneWing.Id, oneWing.StarLevel);
            for (int j = 0; j < attrList.Count; j++)
            {
                string attrStr = attrList[j];
                int attrId = Convert.ToInt32(attrStr.Split(':')[0]);
                int attrValue = Convert.ToInt32(attrStr.Split(':')[1]);
                WingAttr wingAttr;

                if (dic.TryGetValue(attrId, out wingAttr))
                {
                    wingAttr.CurValue += attrValue;
                    dic[attrId] = wingAttr;
                }
                else
                {
                    wingAttr = new WingAttr();
                    wingAttr.AttrID = attrId;
                    wingAttr.CurValue = attrValue;
                    dic.Add(attrId, wingAttr);
                }
            }
        }

        List<WingAttr> wingAttrList = dic.Values.ToList();
        wingAttrList.Sort((WingAttr a, WingAttr b) =>
        {
            return a.AttrID - b.AttrID;
        });
        return wingAttrList;
    }

    public List<string> GetWingLusterMetaAttrList(int id, int star)
    {
        List<string> result = new List<string>();
        var meta = GetWingLusterUpStarMeta(id, star);
        if (meta == null)
        {
            return result;
        }
        string startAttrListString = meta.AttrList;
        if (!string.IsNullOrEmpty(startAttrListString))
        {
            string[] startAttrList = startAttrListString.Split(',');
            for (int i = 0; i < startAttrList.Length; i++)
            {
                result.Add(startAttrList[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Add throws if the luster id is already present. The broadcast reuses the new-wing event.
    /// </summary>
    public void OnWingGetLusterNew(NetCmd.WingGetLusterNew proto)
    {
        COneWingLuster wingData = new COneWingLuster();
        wingData.Id = proto.Id;
        wingData.StarLevel = proto.Data.StarLevel;
        _dicWingLusterData.Add(wingData.Id, wingData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnModelWingGetMounts);
    }

    public void OnWingLusterUpStar(NetCmd.WingLusterUpStar proto)
    {
        COneWingLuster wingData = null;
        if (_dicWingLusterData.TryGetValue(proto.Id, out wingData))
        {
            wingData.StarLevel = proto.StarLevel;
        }
        // Adds the new star row's skill points, the same way OnModelWingUpStar does for wings.
        _totalSkillPoint += GetWingLusterUpStarMeta(proto.Id, proto.StarLevel).GetSkillPoint;
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_LusterStarUpRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingLusterUpStarSuccess);
    }

    public bool IsLusterMaxStarLevel(int id, int starLevel)
    {
        // Maxed when there is no luster star row for starLevel + 1.
        int lev = ++starLevel;
        var upgradeMeta = GetWingLusterUpStarMeta(id, lev);
        return upgradeMeta == null;
    }

    /// <summary>
    /// Returns the effect id list for a luster and wing pair, or an empty list when there is no
    /// row.
    /// </summary>
    public List<int> GetWingLusterEffect(int lusterId, int wingId)
    {
        var lusterEffectId = WingLusterEffectDao.ConvertId(lusterId, wingId);
        var meta = Singleton<DaoManager>.Instance.Query(DBName.WingLusterEffectDB, lusterEffectId, false) as WingLusterEffectMeta;
        if (meta == null)
        {
            return new List<int>();
        }
        return meta.SpecialEffect;
    }
    #endregion

    #region 翅膀装备
    public uint AddSkillPoint
    {
        get { return _addSkillPoint; }
    }

    public uint ResonanceLv
    {
        get { return _resonanceLv; }
    }

    /// <summary>
    /// Object id that GetItemCount counts one less for. CheckIsWingEquipCanUpStar sets it to the
    /// item it last checked, and ClearWingEquip resets it to 0.
    /// </summary>
    public uint LockObjId { get; set; }

    #region 数据处理
    private void ClearWingEquip()
    {
        _listBagItemPropertyData.Clear();
        _equipMapData.Clear();
        _totalEquipSkillPoint = 0;
        _curUpStarMeta = null;
        LockObjId = 0;
    }

    /// <summary>
    /// The bag arrives in pages. Page 1 clears the list and later pages append, so pages must
    /// arrive starting from 1.
    /// </summary>
    public void SetBagData(NetCmd.PakageItem rsp)
    {
        if (rsp.CurPage == 1)
        {
            _listBagItemPropertyData.Clear();
        }
        ItemPropertyData prokData;
        for (int i = 0, len = rsp.PakageItem_.Count; i < len; i++)
        {
            prokData = new ItemPropertyData(rsp.PakageItem_[i].Objprops, rsp.PakageItem_[i].ObjID);
            _listBagItemPropertyData.Add(prokData);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingEquipPackageInfo);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosResonanceRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosUpStarRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
    }

    /// <summary>
    /// Returns a copy of the bag. The second sort sets the final order: grade descending, then star
    /// descending, then item id ascending.
    /// </summary>
    public List<ItemPropertyData> GetAllWingEquipItems()
    {
        List<ItemPropertyData> result = new List<ItemPropertyData>();
        if (_listBagItemPropertyData.Count > 0)
        {
            result.AddRange(_listBagItemPropertyData);
        }
        result.Sort((ItemPropertyData a, ItemPropertyData b) =>
        {
            return (int)a.GetItemKind() - (int)b.GetItemKind();
        });
        result.Sort((ItemPropertyData a, ItemPropertyData b) =>
        {
            int ml = b.GetEquipMeta().Grade.CompareTo(a.GetEquipMeta().Grade);
            if (ml != 0)
            {
                return ml;
            }
            ml = b.GetEquipMeta().StarLevel.CompareTo(a.GetEquipMeta().StarLevel);
            if (ml != 0)
            {
                return ml;
            }
            return a.GetItemId().CompareTo(b.GetItemId());
        });
        return result;
    }

    /// <summary>
    /// Rebuilds the worn map. Equipment skill points are summed from each piece's
    /// WingEquipUpgradeDB row, keyed by item id.
    /// </summary>
    public void SetWingEquipMapData(NetCmd.WingEquipAllData proto)
    {
        _equipMapData.Clear();
        _totalEquipSkillPoint = 0;
        foreach (var kvp in proto.EquipMap)
        {
            ItemPropertyData itemPropData = new ItemPropertyData(kvp.Value.Objprops, kvp.Value.ObjID);
            _equipMapData.Add(kvp.Key, itemPropData);
            WingEquipUpgradeMeta wingEquip = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, itemPropData.GetItemId()) as WingEquipUpgradeMeta;
            _totalEquipSkillPoint += wingEquip.GetSkillPoint;
        }
        _addSkillPoint = proto.AddSkillPoint;
        _resonanceLv = proto.ResonanceLvl;
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosResonanceRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosUpStarRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
    }

    /// <summary>
    /// 统计达到指定品阶和星级的已穿戴装备数量
    /// </summary>
    public int GetNextResonanceAchievedCount(int needGrade, int needStar)
    {
        // Equipment that has no meta is skipped.
        List<ItemPropertyData> itemPropertyDatas = GetEquipedWingEquipItems();
        int count = 0;
        foreach (var item in itemPropertyDatas)
        {
            var meta = item.GetEquipMeta();
            if (meta != null && meta.Grade >= needGrade && meta.StarLevel >= needStar)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 将UI上显示的孔洞索引1234，转换为4个部位的装备索引101,102,103,104
    /// </summary>
    public int ConvertEquipUiPosToEquipPos(int uiPos)
    {
        switch (uiPos)
        {
            case 1:
                return 101;
            case 2:
                return 102;
            case 3:
                return 103;
            case 4:
                return 104;
            // Other values pass through unchanged, so an equipment index such as 101 stays 101.
            default: return uiPos;
        }
    }

    /// <summary>
    /// Returns null for an empty slot.
    /// </summary>
    public ItemPropertyData GetWingEquipData(int equipPos)
    {
        ItemPropertyData itemPropertyData;
        if (_equipMapData.TryGetValue(equipPos, out itemPropertyData))
        {
            return itemPropertyData;
        }
        return null;
    }

    public List<ItemPropertyData> GetEquipedWingEquipItems()
    {
        List<ItemPropertyData> result = new List<ItemPropertyData>();
        if (_equipMapData.Count > 0)
        {
            foreach (var kvp in _equipMapData)
            {
                result.Add(kvp.Value);
            }
        }
        // Worn pieces are ordered by their EquipPos.
        result.Sort((ItemPropertyData a, ItemPropertyData b) =>
        {
            return a.GetEquipMeta().EquipPos.CompareTo(b.GetEquipMeta().EquipPos);
        });
        return result;
    }

    /// <summary>
    /// Sets LockObjId to this item before any early return. The next star row is found through
    /// NewItemIdx, and costs are checked across all bag types.
    /// </summary>
    public bool CheckIsWingEquipCanUpStar(ItemPropertyData itemData)
    {
        LockObjId = itemData.ObjId;
        WingEquipUpgradeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, itemData.GetItemId()) as WingEquipUpgradeMeta;
        if (meta == null)
        {
            return false;
        }

        //下一级
        WingEquipUpgradeMeta newMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, meta.NewItemIdx, false) as WingEquipUpgradeMeta;
        if (newMeta == null)
        {
            return false;
        }
        for (int i = 0, len = newMeta.Consume.Count; i < len; i++)
        {
            ItemInfo itemInfo = newMeta.Consume[i];
            if (!Singleton<ItemModel>.Instance.CheckItemCountAllTypeBag(itemInfo.itemId, itemInfo.itemCount, false))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the next star row for an item id, or null when either row is missing.
    /// </summary>
    public WingEquipUpgradeMeta GetWingEquipStarMeta(int itemId)
    {
        WingEquipUpgradeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, itemId) as WingEquipUpgradeMeta;
        if (meta == null)
        {
            return null;
        }

        //下一级
        WingEquipUpgradeMeta newMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, meta.NewItemIdx, false) as WingEquipUpgradeMeta;
        if (newMeta == null)
        {
            return null;
        }
        return newMeta;
    }

    /// <summary>
    /// 添加新升星的装备
    /// </summary>
    /// <param name="objProp"></param>
    public void AddWingEquipItem(NetCmd.ObjProperty objProp)
    {
        // The piece is appended to the bag list and shown as a gain tip before the red dots
        // refresh.
        ItemPropertyData prokData = new ItemPropertyData(objProp.Objprops, objProp.ObjID);
        _listBagItemPropertyData.Add(prokData);
        Singleton<ToolManager>.Instance.ShowLineTipGetItem(prokData.GetItemId(), prokData.GetItemCount(), "TipLine_3");
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingEquipPackageInfo);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosResonanceRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosUpStarRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
    }

    /// <summary>
    /// 查询装备数量没有被点击
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public int GetItemCount(int itemId)
    {
        int curCount = 0;
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            ItemPropertyData item = _listBagItemPropertyData[i];
            if (item.GetItemId() == itemId)
            {
                if (item.ObjId == LockObjId)
                {
                    curCount += item.GetItemCount() - 1;
                }
                else
                {
                    curCount += item.GetItemCount();
                }
            }
        }
        return curCount;
    }

    /// <summary>
    /// 从背包删除数据
    /// </summary>
    /// <param name="objId"></param>
    public void RemoveBagItem(uint objId)
    {
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            if (_listBagItemPropertyData[i].ObjId == objId)
            {
                _listBagItemPropertyData.RemoveAt(i);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingEquipPackageInfo);
                Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosResonanceRed);
                Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Wing_PosUpStarRed);
                Singleton<RedManager>.Instance.UpdateRedType(RedDefine.WingTrainingBtnRed);
                break;
            }
        }
    }

    /// <summary>
    /// 根据uniqueId, 在包裹中和身上穿的所有装备查询装备数据
    /// </summary>
    /// <param name="uniqueId"></param>
    public ItemPropertyData GetItemDataByUniqueId(int uniqueId)
    {
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            ItemPropertyData item = _listBagItemPropertyData[i];
            if (item.GetUniqueId() == uniqueId)
            {
                return item;
            }
        }
        foreach (var kvp in _equipMapData)
        {
            if (kvp.Value.GetUniqueId() == uniqueId)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 检查装备当前是否被穿戴
    /// </summary>
    /// <param name="equipObjId"></param>
    /// <returns></returns>
    public bool CheckEquipIsOnHero(uint equipObjId)
    {
        foreach (var kvp in _equipMapData)
        {
            if (kvp.Value.ObjId == equipObjId)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 红点
    /// <summary>
    /// Red when any bag piece targets an empty slot, or has a higher score than the piece worn in
    /// its slot.
    /// </summary>
    public bool CheckWingPosResonanceRed()
    {
        var bagItemDatas = GetAllWingEquipItems();
        if (bagItemDatas.Count > 0)
        {
            foreach (var item in bagItemDatas)
            {
                var itemData = GetWingEquipData((int)item.GetEquipMeta().EquipPos);
                if (itemData == null)
                {
                    return true;
                }
                if (item.GetEquipScore() > itemData.GetEquipScore())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Both checks run with no short-circuit. Each calls CheckIsWingEquipCanUpStar, so LockObjId
    /// ends on the last item checked.
    /// </summary>
    public bool CheckWingPosUpStarRed()
    {
        bool chkBagCanUpStar = CheckBagWingEquipCanUpStar();
        bool chkEquipedCanUpStar = CheckEquipedWingEquipCanUpStar();
        return chkBagCanUpStar || chkEquipedCanUpStar;
    }

    /// <summary>
    /// 检查包裹里面翅膀装备是否有可以升星的
    /// </summary>
    /// <returns></returns>
    public bool CheckBagWingEquipCanUpStar()
    {
        if (_listBagItemPropertyData.Count > 0)
        {
            foreach (var item in _listBagItemPropertyData)
            {
                if (CheckIsWingEquipCanUpStar(item))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检查身上已穿翅膀装备是否有可以升星的
    /// </summary>
    /// <returns></returns>
    public bool CheckEquipedWingEquipCanUpStar()
    {
        if (_equipMapData.Count > 0)
        {
            foreach (var kvp in _equipMapData)
            {
                if (CheckIsWingEquipCanUpStar(kvp.Value))
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region 升星
    /// <summary>
    /// The stored meta is read by OnUpStarAck to build the result tip. It stays set until replaced
    /// or cleared.
    /// </summary>
    public void SetCurUpStarMeta(ItemEquipMeta meta)
    {
        _curUpStarMeta = meta;
    }

    /// <summary>
    /// Shows nothing if no meta was set. Otherwise the tip is formatted with grade, star and the
    /// localized slot name.
    /// </summary>
    public void OnUpStarAck()
    {
        if (_curUpStarMeta == null)
        {
            return;
        }
        string partName = LanguageManager.Get(string.Format("EquipPos_{0}", (int)_curUpStarMeta.EquipPos));
        string tip = LanguageManager.GetFormat("WingText_50", _curUpStarMeta.Grade, _curUpStarMeta.StarLevel, partName);
        Singleton<ToolManager>.Instance.ShowLineTip(tip);
    }
    #endregion
    public void InitData()
    {
        // Collects every item consumed by any equipment up-star row, so the position up-star red
        // is tied to those items.
        var itemIdsWingPosUpStar = new HashSet<int>();
        var allWingEquip = Singleton<DaoManager>.Instance.QueryAll(DBName.WingEquipUpgradeDB);
        for (int i = 0; i < allWingEquip.Count; i++)
        {
            var meta = allWingEquip[i] as WingEquipUpgradeMeta;
            foreach (var item in meta.Consume)
            {
                itemIdsWingPosUpStar.Add(item.itemId);
            }
        }
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedDefine.Wing_PosUpStarRed, itemIdsWingPosUpStar);
    }
    /// <summary>
    /// Updates properties only for bag items that match the object id. Worn pieces are not touched
    /// here.
    /// </summary>
    public void SetEquipProp(NetCmd.ObjProperty objProp)
    {
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            ItemPropertyData item = _listBagItemPropertyData[i];

            if (item.ObjId == objProp.ObjID)
            {
                item.UpdateProperties(objProp.Objprops);
            }
        }
    }
    #endregion

    #region 翅膀表演
    /// <summary>
    /// Starts or stops the trajectory on the hero agent's ComTrajectory. It does nothing while no
    /// hero agent exists.
    /// </summary>
    public void SetWingFixedFly(bool isPlay)
    {
        var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (heroAgent == null)
        {
            return;
        }
        if (isPlay)
        {
            heroAgent.GetComponent<ComTrajectory>(true).PlayTrajectory();
        }
        else
        {
            heroAgent.GetComponent<ComTrajectory>(true).StopTrajectory();
        }
    }
    #endregion

    #region 属性
    /// <summary>
    /// Owned wings keyed by wing id. Replaced in full by OnWingAllData and patched by the gain,
    /// upgrade and up-star handlers.
    /// </summary>
    private Dictionary<int, COneWing> _dicWingData = new Dictionary<int, COneWing>();//网络的翅膀数据
    private Dictionary<int, COneWingLuster> _dicWingLusterData = new Dictionary<int, COneWingLuster>();
    /// <summary>
    /// Frequent flags keyed by wing id. False entries are kept but ignored by GetFrequentlyList.
    /// </summary>
    private Dictionary<int, bool> _dicFrequentlyWing = new Dictionary<int, bool>();//玩家常用的翅膀

    private Dictionary<int, Dictionary<int, int>> _dicWingSkillTree = new Dictionary<int, Dictionary<int, int>>();//翅膀技能图

    /// <summary>
    /// Skill points from worn equipment, recomputed in SetWingEquipMapData.
    /// </summary>
    private int _totalEquipSkillPoint = 0;
    /// <summary>
    /// Skill points from wing and luster stars, rebuilt by OnWingAllData and increased on each star
    /// acknowledgement.
    /// </summary>
    private int _totalSkillPoint = 0;
    private int _bookLevel = 0;
    /// <summary>
    /// Bag equipment, filled page by page in SetBagData.
    /// </summary>
    private List<ItemPropertyData> _listBagItemPropertyData = new List<ItemPropertyData>();
    /// <summary>
    /// Worn equipment keyed by the EquipMap key from the server.
    /// </summary>
    private Dictionary<int, ItemPropertyData> _equipMapData = new Dictionary<int, ItemPropertyData>();
    private uint _addSkillPoint;
    private uint _resonanceLv;
    private ItemEquipMeta _curUpStarMeta;
    #endregion
}
