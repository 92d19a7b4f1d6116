/*
 * Holds the hero's worn equipment keyed by equip position. SetData rebuilds it from a full server
 * list, and AddEquipData, RemoveEquipItem and SetEquipProp change it piece by piece; each
 * broadcasts UI events so views and the red-point logic in EquipModel's sibling EquipStrengthModel
 * can refresh. A second per-position map keeps one item id per slot for the upgrade views and is
 * cleared when they close. Locked equipment is a list of unique ids that is loaded lazily from
 * saved settings and written back as a comma-separated string, and stale locks from bag removals
 * are dropped in a batch on a delayed timer. Combat scores are computed from attribute tables, and
 * resonance values are summed from strengthen levels.
 */
using System.Collections.Generic;
using NetCmd;
using Proto;

public class EquipModel : Singleton<EquipModel>
{
    /// <summary>
    /// Null until first read through LockEquipedUid. The remove path of SetLockEquipedData checks
    /// this field directly, so a removal never triggers a load.
    /// </summary>
    private List<long> _lockEquipedUid;

    public override void Dispose()
    {
    }

    /// <summary>
    /// The first access loads the saved lock list; later accesses return the same list instance.
    /// </summary>
    public List<long> LockEquipedUid
    {
        get
        {
            if (null == _lockEquipedUid)
            {
                LoadLockEquipedData();
            }
            return _lockEquipedUid;
        }
    }

    /// <summary>
    /// Keyed by equip position, so each slot holds at most one item.
    /// </summary>
    private Dictionary<int, ItemPropertyData> _dictEquippedData = new Dictionary<int, ItemPropertyData>();
    /// <summary>
    /// Holds the last item id recorded per position by SetHistoryEquipedData.
    /// </summary>
    private Dictionary<int, long> _historyEquipedData = new Dictionary<int, long>();//key pos

    /// <summary>
    /// Registers handlers for server acknowledgements on the hall connection.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_EQUIP_STRENGTHEN_ACK, OnEquipStrengthenAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MALL_BUY_SHOP, OnMallBuyShopAck);
        
    }

    /// <summary>
    /// Replaces all worn data from the server list and records each item's id as that slot's
    /// history. Dictionary.Add throws if two items report the same position.
    /// </summary>
    public void SetData(EquipItem rsp)
    {
        _dictEquippedData.Clear();
        for (int i = 0; i < rsp.EquipItem_.Count; i++)
        {
            ItemPropertyData property = new ItemPropertyData(rsp.EquipItem_[i].Objprops, rsp.EquipItem_[i].ObjID);
            _dictEquippedData.Add(property.GetEquipPos(), property);
            SetHistoryEquipedData(property.GetEquipPos(),property.GetIntValue(PropCode.Attr_ItemId));
        }

        // EquipStrengthModel listens for this event to re-check the dragon claw red points.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SetEquipData);
        
    }

    /// <summary>
    /// Replacing an occupied slot records the outgoing item's id as history, while an empty slot
    /// records the incoming item's id. The Remove before Add is needed because Add throws on an
    /// existing key.
    /// </summary>
    public void AddEquipData(int pos, ItemPropertyData equipData)
    {
        equipData.SetEquipPos(pos);
        if (_dictEquippedData.ContainsKey(pos))
        {
            SetHistoryEquipedData(pos,_dictEquippedData[pos].GetIntValue(PropCode.Attr_ItemId));
            _dictEquippedData.Remove(pos);
        }
        else
        {
            SetHistoryEquipedData(pos,equipData.GetIntValue(PropCode.Attr_ItemId));
        }
        _dictEquippedData.Add(pos, equipData);
        OnEquipChange();
        
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWearEquip);
    }

    /// <summary>
    /// Searches by ObjId because the slot is not known. The break leaves the loop right after the
    /// removal, before the enumerator advances over the changed dictionary. If nothing matches,
    /// both events are still broadcast.
    /// </summary>
    public void RemoveEquipItem(uint objId)
    {
        foreach (var kvp in _dictEquippedData)
        {
            if (kvp.Value.ObjId == objId)
            {
                SetHistoryEquipedData(kvp.Key,kvp.Value.GetIntValue(PropCode.Attr_ItemId));
                _dictEquippedData.Remove(kvp.Key);
                break;
            }
        }
        OnEquipChange();

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWearEquip);
    }

    /// <summary>
    /// Merges updated properties into a worn item. Items that are not worn are ignored and raise no
    /// event.
    /// </summary>
    public void SetEquipProp(ObjProperty objProp)
    {
        ItemPropertyData equipData = GetEquipDataByObjId(objProp.ObjID);
        if (equipData != null)
        {
            equipData.UpdateProperties(objProp.Objprops);
            OnEquipChange();
        }
    }

    public ItemPropertyData GetEquipDataByObjId(uint objId)
    {
        foreach (var kvp in _dictEquippedData)
        {
            if (kvp.Value.ObjId == objId)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear scan that compares unique ids rather than ObjId; returns null when no worn item
    /// matches.
    /// </summary>
    public ItemPropertyData GetItemDataByUniqueId(int uniqueId)
    {
        foreach (var kvp in _dictEquippedData)
        {
            if (kvp.Value.GetUniqueId() == uniqueId)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the live dictionary, so callers that modify it change worn data without any
    /// broadcast.
    /// </summary>
    public Dictionary<int, ItemPropertyData> GetEquipDatas()
    {
        return _dictEquippedData;
    }
    //普通装备共鸣等级和
    public int GetEquipResonceLevel()
    {
        int resonceLv = 0;
        foreach (var kv in _dictEquippedData)
        {
            // The dragon claw's strengthen level is left out of the sum.
            if (kv.Key == (int)EnumEquipPos.DragonClaw)
            {
                continue;
            }
            resonceLv += kv.Value.GetEquipStrengthenLv();
        }
        return resonceLv;
    }
    //金装共鸣等级和
    public int GetGoldEquipResonceLevel(int grade)
    {
        int resonceLv = 0;
        // Returns 0 when there is no gold equipment data; otherwise sums every strengthen value in
        // the entry for grade.
        if(Singleton<GoldEquipModel>.Instance.goldEquipData.Count > 0)
        {
            foreach (var kv in Singleton<GoldEquipModel>.Instance.goldEquipData[grade].StrengthenMap)
            {
                resonceLv += kv.Value;
            }
        }
        return resonceLv;
    }
    //普通装备共鸣等级区间
    public int GetEquipResonceLevelSegment()
    {
        // 999 acts as a sentinel, and the result is 1 if no worn item qualifies. For qualifying
        // items with NeedLv 40 and 60, the result is 40.
        int minNeedLvs = 999;
        foreach (var kv in _dictEquippedData)
        {
            ItemEquipMeta equipMeta = kv.Value.GetEquipMeta();
            //排除武石、项链、戒指、龙爪
            if (equipMeta.Cultivate == 1 && equipMeta.EquipPos != EnumEquipPos.Necklace
            && equipMeta.EquipPos != EnumEquipPos.Ring && equipMeta.EquipPos != EnumEquipPos.Ring2
            && equipMeta.EquipPos != EnumEquipPos.DragonClaw && equipMeta.EquipPos != EnumEquipPos.WenShi)
            {
                if (kv.Value.GetItemMeta().NeedLv <= minNeedLvs)
                    minNeedLvs = kv.Value.GetItemMeta().NeedLv;
            }
        }
        if (minNeedLvs == 999)
            return 1;
        return minNeedLvs;
    }
    //金装共鸣等级区间
    public int GetGoldEquipResonceLevelSegment()
    {
        return 1;
    }


    public ItemPropertyData GetEquipDataByPos(int equipPos)
    {
        if (!_dictEquippedData.ContainsKey(equipPos))
        {
            return null;
        }
        return _dictEquippedData[equipPos];
    }

    public bool CheckEquipIsOnHero(uint objId)
    {
        foreach (var kv in _dictEquippedData)
        {
            if (kv.Value.ObjId == objId)
            {
                return true;
            }
        }
        return false;
    }
    
    public void OnEquipChange()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);
    }

    /// <summary>
    /// Clears worn data and slot history but leaves the lock list and pending removals untouched.
    /// </summary>
    public void Clear()
    {
        _dictEquippedData.Clear();
        _historyEquipedData.Clear();
    }

    void OnEquipStrengthenAck(Google.Protobuf.IMessage data)
    {
        EquipStrengthen ack = data as EquipStrengthen;
        // Passes success as a bool, where a Ret of 0 means success.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipStrengthAck, ack.Ret == 0);
    }

    void OnMallBuyShopAck(Google.Protobuf.IMessage data)
    {
    }

    private int equipMaterialId;

    public void SetEquipStrengthenCostId(int id)
    {
        equipMaterialId = id;
    }

    public int GetEquipStrengthenCostId()
    {
        return equipMaterialId;
    }
    //升级记录
    public void SetHistoryEquipedData(int pos, long itemId)
    {
        // Overwrites any earlier id for the slot, so only the latest recorded item per position is
        // kept.
        if (_historyEquipedData.ContainsKey(pos))
        {
            _historyEquipedData[pos] = itemId;
        }
        else
        {
            _historyEquipedData.Add(pos, itemId);
        }
    }
    //升级记录
    public long GetHistoryEquipedId(int pos)
    {
        if (_historyEquipedData.ContainsKey(pos))
            return _historyEquipedData[pos];
        return 0;
    }
    //退出界面清杂
    public void ClearHistoryInfo()
    {
        _historyEquipedData.Clear();
    }

    public ItemPropertyData GetTempItemPropertyData(int itemIdx, int lv = 0,int star = 0)
    {
        // Starts from an empty property list and object id 0, then sets the item index, strengthen
        // level and star.
        ItemPropertyData itemData = new ItemPropertyData(new Google.Protobuf.Collections.RepeatedField<PerProperty>(), 0);

        itemData.SetIntValue(PropCode.Attr_ItemIdx, itemIdx, true);
        itemData.SetIntValue(PropCode.Attr_EquipStrengthenLv, lv, true);
        itemData.SetIntValue(PropCode.Attr_EquipStar, star, true);
        return itemData;
    }

    //获取单个属性分数
    private float GetOneAttrScore(int attr, int val,float per, int level,int job = 0)
    {
        // A job of 0 means the hero's current job. It is resolved once here and passed down, so
        // recursive calls do not query it again.
        if (job == 0)
        {
            job = (int)Singleton<HeroModel>.Instance.GetJob();
        }
        float score = 0;
        AttributeDisplayMeta disPlayData = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attr, false) as AttributeDisplayMeta;
        if (disPlayData != null)
        {
            // A grouped attribute scores as the sum of its sub-attributes, each using the same
            // value, percentage and level.
            if (disPlayData.SubGroupAttr.Count > 0)
            {
                for (int i = 0; i < disPlayData.SubGroupAttr.Count; i++)
                {
                    score += GetOneAttrScore(disPlayData.SubGroupAttr[i], val, per, level, job);
                }
            }
            else
            {
                // The score row depends on the attribute and on the level range that contains the
                // hero level.
                int id = AttributeScoreDao.ConvertId(attr, AttributeScoreDao.FindRang(attr,level));
                AttributeScoreMeta attrScoreData = Singleton<DaoManager>.Instance.Query(DBName.AttributeScoreDB, id, false) as AttributeScoreMeta;
                if (attrScoreData != null)
                {
                    int jobScore;
                    if (attrScoreData.JobScore.TryGetValue(job, out jobScore))
                    {
                        // The per-job score is in ten-thousandths and is multiplied by the value
                        // scaled by per and rounded up. For jobScore 5000, val 3 and per 1.5:
                        // ceil(4.5) = 5, so 5000 × 0.0001 × 5 = 2.5. An attribute with no display
                        // row, no score row or no entry for the job adds nothing.
                        score += jobScore * 0.0001f * (int)System.Math.Ceiling((double)(val * per));
                    }
                }
            }
        }
        return score;
    }

    //获取总分数
    public int GetScore(Dictionary<int, int> attrs,int job = 0,float per = 1)
    {
        // Sums the float scores of all attributes at the hero's level, then truncates the total;
        // for example, 2.5 + 3.7 gives 6.
        float score = 0;
        int level = Singleton<HeroModel>.Instance.GetLevel();
        foreach (var item in attrs)
        {
            score += GetOneAttrScore(item.Key, item.Value, per, level, job);
        }
        return (int)score;
    }

    //获取龙爪满级属性
    public Dictionary<int,int> GetDragonClawMaxPropDict(int itemId)
    {
        // Reads the claw's row at DragonClawDao.maxLevel.
        long id = DragonClawDao.ConvertId(itemId, DragonClawDao.maxLevel);
        DragonClawMeta dragonClawData = Singleton<DaoManager>.Instance.Query(DBName.DragonClawDB, id) as DragonClawMeta;
        return dragonClawData.GetDragonClawPropDict();
    }

    /// <summary>
    /// Maps the ObjId of each removed item to its unique id, gathered until the delayed refresh
    /// runs. The first entry per ObjId is kept.
    /// </summary>
    private Dictionary<uint, long> _removeUids = new Dictionary<uint, long>();
    /// <summary>
    /// Pending delayed call; a non-null value means a refresh is scheduled.
    /// </summary>
    private Timer _delayUpdata;
    /// <summary>
    /// 移除装备时，刷新装备锁定数据使用
    /// </summary>
    /// <param name="itemData"></param>
    public void OnRemoveItemRefashEquipLockData(ItemPropertyData itemData)
    {
        if (itemData == null) return;
        if (!_removeUids.ContainsKey(itemData.ObjId))
        {
            _removeUids.Add(itemData.ObjId, itemData.GetUniqueId());
        }
        // Only one timer exists at a time. Further removals while it is pending call ReTimer on it
        // instead of scheduling another.
        if (_delayUpdata == null)
        {
            _delayUpdata = Singleton<TimeManager>.Instance.DelayDoByTime(1, RefashEquipLockData);
        }
        else
        {
            _delayUpdata.ReTimer();
        }
    }

    void RefashEquipLockData()
    {
        // Returns early if no refresh is pending. Clearing the reference first lets the next
        // removal schedule a new timer.
        if (_delayUpdata == null) return;
        _delayUpdata = null;
        foreach (var kvp in _removeUids)
        {
            // Only items no longer found in any bag lose their lock. Each unlock skips saving and
            // tips, and the list is saved once afterwards.
            if (Singleton<ItemModel>.Instance.GetItemInAllBagByObjId(kvp.Key) == null)
            {
                SetLockEquipedData(kvp.Value, false, false, true);
            }
        }
        SaveLockEquipedData();
        _removeUids.Clear();
    }

    /// <summary>
    /// With isAdd, uid is locked only if it is not locked yet and an item with that unique id is in
    /// a bag; unlocking ignores ids that are not in the list. isSave writes the list and broadcasts
    /// SetEquipLock, and isTips shows the localized tip. The save and broadcast run whenever isSave
    /// is set and no early return happened, even if the list did not change.
    /// </summary>
    public void SetLockEquipedData(long uid, bool isAdd, bool isSave = true, bool isTips = true)
    {
        if (isAdd)
        {
            if (!LockEquipedUid.Contains(uid))
            {
                // uid is cast to int for the bag lookup.
                if (Singleton<ItemModel>.Instance.GetItemInAllBagByUID((int)uid) == null)
                {
                    return;
                }
                LockEquipedUid.Add(uid);
                if (isTips)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("EquipTips_2");
                    
                }
            }
            
        }
        else
        {
            // If the list was never loaded, there is nothing to unlock, and reading LockEquipedUid
            // here would load it.
            if (null == _lockEquipedUid)
            {
                return;
            }
            if (LockEquipedUid.Contains(uid))
            {
                LockEquipedUid.Remove(uid);
                if (isTips)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("EquipTips_3");
                }
            }
        }
        if (isSave)
        {
            SaveLockEquipedData();
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SetEquipLock);
        }
    }

    public void LoadLockEquipedData()
    {
        // The list is assigned before parsing, so the SetLockEquipedData calls below see a
        // non-null field through LockEquipedUid and do not re-enter this method.
        _lockEquipedUid = new List<long>();
        string data = Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.LockEquip);
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        string[] ds = data.Split(",");
        long itemId;
        for (int i = 0; i < ds.Length; i++)
        {
            // Entries that fail to parse are skipped. Each parsed id is re-added without saving or
            // tips, so ids whose items are no longer in any bag are dropped on load.
            if (long.TryParse(ds[i], out itemId))
            {
                SetLockEquipedData(itemId, true, false, false);
            }
            
        }
    }

    public void SaveLockEquipedData()
    {
        // Ids are joined by commas, for example 101,205; an empty list saves an empty string.
        string data = string.Join(",", LockEquipedUid.ToArray());
        Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.LockEquip, data);
    }

    /// <summary>
    /// Reading LockEquipedUid loads the saved list on the first call.
    /// </summary>
    public bool IsLockEquiped(long uid)
    {
        return LockEquipedUid.Contains(uid);
    }

    public static readonly List<int> ShowEquipPos = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };//装备只显示12个，龙爪不处理
}
