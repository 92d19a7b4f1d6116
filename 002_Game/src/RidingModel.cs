/*
 * Caches the player's mounts, frequently-used mount flags and mount book level from server
 * messages, and answers queries against the riding, model, upgrade and book config tables. Init
 * registers the three red-point checks and the item ids they depend on. Each server handler
 * updates the cache, asks RedManager to recompute the affected red points and broadcasts a UI
 * event. Ride runs a chain of eligibility checks and then shows a progress bar whose finish
 * callback sends a ride request for the mount picked by GetDefRidingMeta; _isCallingRide blocks a
 * second call until the bar finishes or is interrupted.
 */
using System;
using System.Collections.Generic;

public class RidingModel : Singleton<RidingModel>
{
    /// <summary>
    /// Owned mounts keyed by mount id; replaced as a whole by OnModelRidingAllData and extended by
    /// OnModelRidingGetMounts.
    /// </summary>
    private Dictionary<int, COneRiding> _dicRidingData = new Dictionary<int, COneRiding>();
    /// <summary>
    /// Mount id to frequently-used flag; entries set to false by a cancel stay in the map but count
    /// as not frequent.
    /// </summary>
    private Dictionary<int, bool> _dicFrequentlyRiding = new Dictionary<int, bool>();
    private int _bookLevel;
    /// <summary>
    /// Set while the ride progress bar runs; cleared by either of its callbacks.
    /// </summary>
    private bool _isCallingRide;

    public override void Dispose()
    {

    }

    public override void Init()
    {
        // Book exp changes can make the book upgradable, so they refresh the book and overall red
        // points.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_RidingBookExp, OnRidingBookExpChanged);


        // The Riding red point combines the training and book checks; see UpdateRedDot.
        Singleton<RedManager>.Instance.AddRedPointFun(RedPointFunType.Riding, UpdateRedDot, EnumFunctionId.Riding);
        Singleton<RedManager>.Instance.AddRedPointFun(RedPointFunType.RidingTraining, UpdateTrainingRedDot);
        Singleton<RedManager>.Instance.AddRedPointFun(RedPointFunType.RidingBook, CheckBookLevelCanUp, EnumFunctionId.RidingBook);

        //红点及itemId变化
        var redIds = new HashSet<int>();
        // Gathers each distinct item id used in any upgrade cost across all upgrade rows and
        // registers them for the RidingTraining and Riding red points, because holding more or
        // fewer of these items changes whether a mount can level up.
        var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.RidingUpgradeDB);
        var costItemIds = new Dictionary<int, bool>();
        for (int i = 0; i < metas.Count; ++i)
        {
            var costItemText = (metas[i] as RidingUpgradeMeta).CostItem;
            var list = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(costItemText);
            for (int j = 0; j < list.Count; ++j)
            {
                if (!costItemIds.TryGetValue(list[j].itemId, out _))
                {
                    costItemIds.Add(list[j].itemId, true);
                }
            }
        }
        // Every stored value is true, so all collected ids end up in redIds.
        foreach (var item in costItemIds)
        {
            if(item.Value)
                redIds.Add(item.Key);
        }
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedPointFunType.RidingTraining, redIds);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedPointFunType.Riding, redIds);
    }

    public List<IMeta> GetAllRidingMetas()
    {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.RidingDB) as RidingDao).QueryAll();
    }

    public RidingMeta GetRidingMetaForId(int _id)
    {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.RidingDB) as RidingDao).Query(_id) as RidingMeta;
    }

    public RidingModelMeta GetRidingModelMetaForId(int _id)
    {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.RidingModelDB) as RidingModelDao).Query(_id) as RidingModelMeta;
    }

    public string GetPrefabFullPath(int _id)
    {
        // Follows the mount row's ModelIdx to the model row and returns its ModelPath; the id must
        // exist in the riding table and its ModelIdx in the model table.
        RidingMeta ridingMeta = GetRidingMetaForId(_id);
        RidingModelMeta ridingModelMeta = GetRidingModelMetaForId(ridingMeta.ModelIdx);
        return ridingModelMeta.ModelPath;
    }

    public List<COneRiding> GetNetRidingList()
    {
        if (_dicRidingData == null)
        {
            return new List<COneRiding>();
        }
        // Builds a new list on each call, so callers such as GetDefRidingMeta can sort it without
        // reordering the cache.
        List<COneRiding> list = new List<COneRiding>();
        foreach (var item in _dicRidingData)
        {
            list.Add(item.Value);
        }
        return list;
    }

    public COneRiding GetCOneRiding(int id)
    {
        if (_dicRidingData == null)
        {
            return null;
        }
        COneRiding cOneRiding = null;
        _dicRidingData.TryGetValue(id, out cOneRiding);
        return cOneRiding;
    }

    public List<int> GetFrequentlyList()
    {
        if (_dicFrequentlyRiding == null)
        {
            return new List<int>();
        }
        // Returns only ids whose flag is true; ids cancelled through opt 2 stay in the dictionary
        // but are left out.
        List<int> list = new List<int>();
        foreach (var item in _dicFrequentlyRiding)
        {
            if (item.Value == true)
            {
                list.Add(item.Key);
            }
        }
        return list;
    }

    /// <summary>
    /// 获取所有坐骑总属性
    /// </summary>
    /// <returns></returns>
    public List<RidingAttr> GetAllRidingAttrs()
    {
        // Sums each attribute across all owned mounts at their current levels, where each entry is
        // "attrId:value". For example, mount A with "1:100,2:50" and mount B with "1:30" give
        // {1:130} and {2:50}, returned in ascending AttrID order.
        List<RidingAttr> ridingAttrDataList = new List<RidingAttr>();

        List<COneRiding> list = GetNetRidingList();
        Dictionary<int, RidingAttr> dict = new Dictionary<int, RidingAttr>();
        for (int i = 0; i < list.Count; i++)
        {
            COneRiding cOneRiding = list[i];
            List<string> attrList = GetUpgradeMetaAttrList(cOneRiding.Id, cOneRiding.OnRiding.Level);
            for (int j = 0; j < attrList.Count; j++)
            {
                string attrText = attrList[j];
                int attrId = Convert.ToInt32(attrText.Split(":")[0]);
                int attrValue = Convert.ToInt32(attrText.Split(":")[1]);
                // The updated entry is written back; if RidingAttr is a value type, changing data
                // alone would leave the stored entry unchanged.
                if (dict.TryGetValue(attrId, out var data))
                {
                    data.CurValue += attrValue;
                    dict[attrId] = data;
                }
                else
                {
                    RidingAttr newAttr = new RidingAttr { AttrID = attrId, CurValue = attrValue };
                    dict.Add(attrId, newAttr);
                }
            }
        }
        foreach (var item in dict)
        {
            ridingAttrDataList.Add(item.Value);
        }
        ridingAttrDataList.Sort((a, b)=>{
            return a.AttrID - b.AttrID;
        });
        return ridingAttrDataList;
    }

    public void OnModelRidingAllData(NetCmd.RidingData ridingData)
    {
        // Full sync: both caches are emptied before refilling, so mounts or flags missing from the
        // message are dropped.
        _dicRidingData.Clear();
        _dicFrequentlyRiding.Clear();
        foreach (var item in ridingData.RidingMap)
        {
            COneRiding riding = new COneRiding();
            riding.Id = item.Key;
            riding.OnRiding = item.Value;
            _dicRidingData.Add(item.Key, riding);
        }
        // Each listed id is flagged true; a repeated id would make Add throw.
        for (int i = 0; i < ridingData.FrequentlyUsed.Count; i++)
        {
            var item = ridingData.FrequentlyUsed[i];
            _dicFrequentlyRiding.Add(item, true);
        }
        _bookLevel = ridingData.BookLevel;

        // All three red points are refreshed because owned mounts, levels and book level may all
        // have changed.
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RidingTraining);
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RidingBook);
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.Riding);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnGetRidingAllData);
    }

    public bool CheckIsFrequentlyRiding(int id)
    {
        bool isHave = false;
        _dicFrequentlyRiding.TryGetValue(id, out isHave);
        return isHave;
    }

    public void OnModelRidingGetMounts(NetCmd.RidingGetMounts getMounts)
    {
        // Only Level is copied from the message into a fresh OneRiding; other fields stay at their
        // defaults. Add throws if the id is already owned.
        COneRiding data = new COneRiding();
        data.Id = getMounts.Id;
        NetCmd.OneRiding oneriding = new NetCmd.OneRiding();
        oneriding.Level = getMounts.Data.Level;
        data.OnRiding = oneriding;
        _dicRidingData.Add(getMounts.Id,data);

        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RidingTraining);
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.Riding);

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnModelRidingGetMounts);
    }

    public void OnModelOptFrequently(NetCmd.RidingOpt proto)
    {
        // After opt 1 exactly one id is frequent, because the map is cleared before the new id is
        // added.
        if (proto.Opt == 1)//1表示设置常用坐骑才会有数据
        {
            _dicFrequentlyRiding.Clear();
            _dicFrequentlyRiding.Add(proto.Id, true);
        }
        else if (proto.Opt == 2)//2表示取消常用坐骑 取消常用忘骑的情况发生在 坐在骑上，把骑取消了 再取消一次常用
        {
            // Opt 2 records false instead of removing, whether or not the id was present; any
            // other Opt changes nothing but still broadcasts.
            if (_dicFrequentlyRiding.TryGetValue(proto.Id, out var isHave))
            {
                _dicFrequentlyRiding[proto.Id] = false;
            }
            else
            {
                _dicFrequentlyRiding.Add(proto.Id,false);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRidingSetFreqentlyAckSuccess);
    }

    public void OnModelRidingUpGrade(NetCmd.RidingUpgrade proto)
    {
        COneRiding data;
        // An unknown id is ignored, yet red points are still recomputed and the success event
        // still goes out.
        if (_dicRidingData.TryGetValue(proto.Id, out data))
        {
            data.OnRiding.Level = proto.Level;
        }
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RidingTraining);
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.Riding);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRidingUpgradeAckSuccess);
    }

    public void OnRidingSetFlyStatus(NetCmd.RidingOpt proto)
    {
        COneRiding data;
        if (_dicRidingData.TryGetValue(proto.Id, out data))
        {
            // The Opt value itself is stored as FlyStatus.
            data.OnRiding.FlyStatus = proto.Opt;
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRidingSetFlyStatus);
    }

    /// <summary>
    ///是否已经获得过坐骑
    /// </summary>
    /// <returns></returns>
    public bool IsGotRiding()
    {
        bool hasGot = false;
        if (GetNetRidingList().Count > 0)
        {
            hasGot = true;
        }
        return hasGot;
    }

    /// <summary>
    /// 获取当前角色坐骑RidingMeta(服务器同步)
    /// </summary>
    /// <returns></returns>
    public RidingMeta GetRidingMeta()
    {
        // The hero's Attr_Appr property is used directly as the riding id.
        return GetRidingMetaForId((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Appr));
    }

    /// <summary>
    /// 获取默认显示的RidingMeta
    /// </summary>
    /// <returns></returns>
    public RidingMeta GetDefRidingMeta()
    {
        // Frequent ids are preferred, otherwise all owned mounts are used; in either set the
        // highest Quality wins and ties go to the lower RidingIdx. For example, (Quality 3, idx
        // 7), (3, 5), (4, 9) picks the Quality 4 mount, and without it idx 5 wins. Returns null
        // when there is neither a frequent id nor an owned mount.
        List<int> ids = GetFrequentlyList();
        if (ids.Count > 0)
        {
            ids.Sort((a,b)=>{
                RidingMeta metaA = GetRidingMetaForId(a);
                RidingMeta metaB = GetRidingMetaForId(b);
                if (metaA.Quality == metaB.Quality)
                {
                    return metaA.RidingIdx - metaB.RidingIdx;
                }
                return metaB.Quality - metaA.Quality;
            });
            int id = ids[0];
            return GetRidingMetaForId(id);
        }
        List<COneRiding> cOneRidings = GetNetRidingList();
        if(cOneRidings.Count > 0)
        {
            cOneRidings.Sort((a,b)=>{
                RidingMeta metaA = GetRidingMetaForId(a.Id);
                RidingMeta metaB = GetRidingMetaForId(b.Id);
                if (metaA.Quality == metaB.Quality)
                {
                    return metaA.RidingIdx - metaB.RidingIdx;
                }
                return metaB.Quality - metaA.Quality;
            });
            int id = cOneRidings[0].Id;
            return GetRidingMetaForId(id);
        }
        return null;
    }

    /// <summary>
    /// 获取默认显示的RidingModelMeta
    /// </summary>
    /// <returns></returns>
    public RidingModelMeta GetDefRidingModelMeta()
    {
        // Uses the same selection as GetDefRidingMeta, then follows the chosen mount's ModelIdx to
        // its model row.
        List<int> ids = GetFrequentlyList();
        if (ids.Count > 0)
        {
            ids.Sort((a,b)=>{
                RidingMeta metaA = GetRidingMetaForId(a);
                RidingMeta metaB = GetRidingMetaForId(b);
                if (metaA.Quality == metaB.Quality)
                {
                    return metaA.RidingIdx - metaB.RidingIdx;
                }
                return metaB.Quality - metaA.Quality;
            });
            int id = ids[0];
            RidingMeta meta = GetRidingMetaForId(id);
            return GetRidingModelMetaForId(meta.ModelIdx);
        }
        List<COneRiding> cOneRidings = GetNetRidingList();
        if(cOneRidings.Count > 0)
        {
            cOneRidings.Sort((a,b)=>{
                RidingMeta metaA = GetRidingMetaForId(a.Id);
                RidingMeta metaB = GetRidingMetaForId(b.Id);
                if (metaA.Quality == metaB.Quality)
                {
                    return metaA.RidingIdx - metaB.RidingIdx;
                }
                return metaB.Quality - metaA.Quality;
            });
            int id = cOneRidings[0].Id;
            RidingMeta meta = GetRidingMetaForId(id);
            return GetRidingModelMetaForId(meta.ModelIdx);
        }
        return null;
    }

    public void Ride(bool isShowErrorTips = true)
    {
        // A closed function, a call already in progress or a missing hero return silently; each
        // later rejection shows its tip only when isShowErrorTips is true.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Riding, false))
        {
            return;
        }
        if (_isCallingRide)
        {
            return;
        }
        Entity agent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (agent == null)
        {
            return;
        }

        if (Singleton<MapModel>.Instance.IsNoRiding())//不可骑乘提示 & 不可进入骑乘状态
        {
            if (isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_7"));
            }
            return;
        }
        // A special appearance and a transformation share the same tip.
        if (agent.GetComponent<ComChar>().specialType != EnumApprType.None)
        {
            if (isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_8"));
            }
            return;
        }

        if (Singleton<HeroModel>.Instance.GetTransformation() != 0)
        {
            if (isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_8"));
            }
            return;
        }
        if (agent.GetComponent<ComSkill>().isEnable == true)
        {
            if (isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_11"));
            }
            return;
        }
        if (agent.GetComponent<ComPlayer>().IsGetFlying())//在飞行时不能骑马
        {
            if (isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingText_16"));
            }
            return;
        }
        if (agent.GetComponent<ComBuff>().IsInState(EnumBuffState.BUFF_NORIDE))//有不可骑马的状态
        {
            if (isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_12"));
            }
            return;
        }
        if (!Singleton<RidingModel>.Instance.IsGotRiding())
        {
            if (isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingText_2"));
            }
            return;
        }
        // The flag is set only after every check passes, so rejected calls never block later ones.
        _isCallingRide = true;
        ComActionPlayer acPlayer = agent.GetComponent<ComActionPlayer>(false);

        // The progress bar lasts 3 seconds, and the mount is chosen in finishCb when the bar
        // completes, not when Ride is called.
        TransmitData transmitData = new TransmitData();
        transmitData.time = 3.0f;
        transmitData.title = LanguageManager.Get("MainViewTihsi_11");
        transmitData.interruptType = 12;
        transmitData.isPlayCollectAction = false;
        // Clears the flag before sending, and sends nothing when there is no default mount.
        transmitData.finishCb = () =>
        {
            _isCallingRide = false;
            var defMeta = Singleton<RidingModel>.Instance.GetDefRidingMeta();
            if(defMeta != null)
                Singleton<RidingModule>.Instance.SendRidingRide(defMeta.RidingIdx);
        };
        // An interruption only releases the flag; no request is sent.
        transmitData.interruptCb = () =>
        {
            _isCallingRide = false;
        };

        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        Singleton<ToolManager>.Instance.ShowMainViewProgramBar(transmitData);
    }

    public bool IsMaxLevel(int id, int level)
    {
        // The mount is at max level when no upgrade row exists for level + 1; for example, with
        // rows for levels 1 to 10, level 10 looks up 11, finds none and returns true.
        int currLevel = level;
        int nextLevel = currLevel+1;
        RidingUpgradeMeta nextMeta = GetUpgradeMeta(id, nextLevel);
        if (nextMeta == null)
        {
            return true;
        }
        return false;
    }

    public RidingUpgradeMeta GetUpgradeMeta(int id, int level)
    {
        // Upgrade rows are keyed by id and level combined through ConvertId.
        int upgradeKey = RidingUpgradeDao.ConvertId(id, level);
        return Singleton<DaoManager>.Instance.GetDao<RidingUpgradeDao>(DBName.RidingUpgradeDB).Query(upgradeKey) as RidingUpgradeMeta;
    }

    /// <summary>
    /// 这一阶属性
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<string> GetUpgradeMetaAttrList(int id, int level)
    {
        // Splits AttrList on commas into raw "attrId:value" strings; returns an empty list when
        // the row is missing or the text is empty.
        List<string> attrList = new List<string>();
        RidingUpgradeMeta meta = GetUpgradeMeta(id, level);
        if (meta == null)
        {
            return attrList;
        }
        string attrs = meta.AttrList;
        if (!string.IsNullOrEmpty(attrs))
        {
            string[] attrEntries = attrs.Split(",");
            for (int i = 0; i < attrEntries.Length; i++)
            {
                attrList.Add(attrEntries[i]);
            }
        }
        return attrList;
    }

    public List<ItemInfo> GetUpgradeMetaCostItem(int id, int level)
    {
        // Empty when the level has no row; otherwise ToolManager parses the CostItem text.
        List<ItemInfo> itemInfos = new List<ItemInfo>();
        RidingUpgradeMeta meta = GetUpgradeMeta(id, level);
        if (meta == null)
        {
            return itemInfos;
        }
        string costItem = meta.CostItem;
        itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(costItem);
        return itemInfos;
    }

    public int GetUpgradeMetaNeedPlayerLv(int id, int level)
    {
        // 0 when the level has no row.
        int needLv = 0;
        RidingUpgradeMeta meta = GetUpgradeMeta(id, level);
        if (meta != null)
        {
            needLv = meta.PlayerLv;
        }
        return needLv;
    }

    public int GetUpgradeMetaStar(int id, int level)
    {
        // Walks down from level toward 1 and returns the first non-zero RidingStar, so a level
        // without its own star takes the nearest lower one. For example, stars 0 at levels 5 and 4
        // and 2 at level 3 give 2 for level 5. Returns 0 if the starting row is missing or all
        // stars are zero; every row from 1 to level must exist.
        int star = 0;
        if (GetUpgradeMeta(id, level) == null)
        {
            return star;
        }
        for (int i = level; i >= 1; i--)
        {
            star = GetUpgradeMeta(id, i).RidingStar;
            if (star != 0)
            {
                break;
            }
        }
        return star;
    }

    public bool UpdateRedDot()
    {
        // Training is checked first; the book check runs only when no mount can level up.
        bool hasRed = false;
        hasRed = UpdateTrainingRedDot();
        if (!hasRed)
        {
            hasRed = CheckBookLevelCanUp();
        }
        return hasRed;
    }

    public bool UpdateTrainingRedDot()
    {
        bool hasRed = false;
        // Stops at the first mount that can level up.
        List<COneRiding> list = GetNetRidingList();
        for (int i = 0; i < list.Count; i++)
        {
            COneRiding cOneRiding = list[i];
            hasRed = CheckRidingCanUpLevel(cOneRiding);
            if (hasRed)
            {
                break;
            }
        }
        return hasRed;
    }

    public bool CheckRidingCanUpLevel(COneRiding cOneRiding)
    {
        if (cOneRiding == null)
        {
            return false;
        }
        // Null input and maxed mounts never show the dot.
        if (IsMaxLevel(cOneRiding.Id,cOneRiding.OnRiding.Level))
        {
            return false;
        }
        // Checks the cost of the next level: true only if every cost item is held in the required
        // count, and also true when the cost list is empty.
        bool hasRed = true;
        List<ItemInfo> costList = GetUpgradeMetaCostItem(cOneRiding.Id,cOneRiding.OnRiding.Level + 1);
        for (int i = 0; i < costList.Count; i++)
        {
            ItemInfo costItem = costList[i];
            if (!Singleton<ItemModel>.Instance.CheckItemCount(costItem.itemId, costItem.itemCount,false))
            {
                hasRed = false;
            }
            if (!hasRed)
            {
                break;
            }
        }
        return hasRed;
    }

    public List<IMeta> GetRidingMetas()
    {
        return Singleton<DaoManager>.Instance.GetDao<RidingDao>(DBName.RidingDB).QueryAll();
    }

    public RidingBookMeta GetRidingBookMeta(int Level)
    {
        return Singleton<DaoManager>.Instance.GetDao<RidingBookDao>(DBName.RidingBookDB).Query(Level) as RidingBookMeta;
    }

    public int GetBookLevel()
    {
        return _bookLevel;
    }

    public int GetBookCurExp()
    {
        // Book exp is read from the hero property, not from this model's cache.
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RidingBookExp);
    }
    
    public int GetBookCurLevelMaxExp()
    {
        // Reads ExpMax from the row for the next level, so it is the exp needed to leave the
        // current level; for example, book level 2 reads row 3. Returns 0 when there is no next
        // row.
        int curLevel = GetBookLevel();
        int max = 0;
        int nextLevel = curLevel+1;
        RidingBookMeta curBookMeta = GetRidingBookMeta(nextLevel);
        if (curBookMeta != null)
        {
            max = curBookMeta.ExpMax;
        }
        return max;
    }

    public bool IsBookMaxLevel()
    {
        // Compares against the highest Level in the book table, which is scanned in full on each
        // call.
        if (GetBookLevel() >= GetBookMaxLevel())
        {
            return true;
        }
        return false;
    }

    public int GetBookMaxLevel()
    {
        int maxLevel = 0;
        List<IMeta> metas = Singleton<DaoManager>.Instance.GetDao<RidingBookDao>(DBName.RidingBookDB).QueryAll();
        for (int i = 0; i < metas.Count; i++)
        {
            RidingBookMeta meta = metas[i] as RidingBookMeta;
            if (maxLevel < meta.Level)
            {
                maxLevel = meta.Level;
            }
        }
        return maxLevel;
    }
    /// <summary>
    /// 这一阶属性
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<string> GetBookAttrList(int level)
    {
        // Same comma split as GetUpgradeMetaAttrList, applied to a book row.
        List<string> attrList = new List<string>();
        RidingBookMeta meta = GetRidingBookMeta(level);
        if (meta == null)
        {
            return attrList;
        }
        string attrs = meta.AttrList;
        if (!string.IsNullOrEmpty(attrs))
        {
            string[] attrEntries = attrs.Split(",");
            for (int i = 0; i < attrEntries.Length; i++)
            {
                attrList.Add(attrEntries[i]);
            }
        }
        return attrList;
    }

    public bool CheckBookLevelCanUp()
    {
        bool canUp = false;
        // Returns true only when the book function is open, the book is below max level and
        // current exp has reached the next row's ExpMax; for example, exp 500 against ExpMax 500
        // gives true.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.RidingBook,false))
        {
            return canUp;
        }
        if (IsBookMaxLevel())
        {
            return canUp;
        }
        int curExp = GetBookCurExp();
        int maxExp = GetBookCurLevelMaxExp();
        if (curExp >= maxExp)
        {
            canUp = true;
        }
        return canUp;
    }

    private void OnRidingBookExpChanged(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RidingBook);
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.Riding);
    }

    internal void OnModelRidingBookUpGrade(NetCmd.RidingUpgrade proto)
    {
        // The UI event is broadcast before the red points are recomputed.
        _bookLevel = proto.Level;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRidingBookUpgradeAckSuccess);
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.Riding);
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RidingBook);
    }
}
