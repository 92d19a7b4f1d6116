/*
 * Wraps one item's server property values and the item's database rows, and derives from them the
 * cooldowns, binding flags, decompose results, strengthen keys and combat scores that the rest of
 * the game reads. Plain values come from GetIntValue or GetBytesValue by PropCode. Table rows come
 * from DaoManager: the item row is loaded in InitData and the equip row on first use. Most
 * equipment methods branch the same way: dragon claw first, then gold equipment, challenger
 * equipment, and a default path. The score is cached in _score until one of four watched
 * properties changes. Awaken and refine data are protobuf bytes parsed again on every call.
 * SetPlayerDetailInfo switches strengthen levels and the awaken job from the local hero's models
 * to another player's data.
 */
using LitJson;
using NetCmd;
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using UnityEngine;
using Module.Info;

/// <summary>
/// 道具属性类
/// </summary>
public class ItemPropertyData : PropertyData
{
    /// <summary>
    /// Null unless SetPlayerDetailInfo was called. When set, the gold and challenger strengthen
    /// levels and the job used for awaken lookups come from this object instead of the local
    /// GoldEquipModel, ChallengerEquipModel and HeroModel.
    /// </summary>
    private PlayerDetailInfo _playerDetailInfo;

    /// <summary>
    /// 下次使用时间
    /// </summary>
    private float _nextUseTime;
    /// <summary>
    /// 道具meta信息
    /// </summary>
    private ItemMeta _itemMeta;
    /// <summary>
    /// 药水的 血量和蓝量
    /// </summary>
    private Dictionary<string, long> _hpMpTypeValue;
    /// <summary>
    /// 戒指评分
    /// </summary>
    private int _score;
    /// <summary>
    /// Cached result of GetEquipMaxScore, recomputed only while it is still 0. Unlike _score,
    /// OnInitPower never clears it.
    /// </summary>
    private int _maxScore;
    /// <summary>
    /// 装备meta信息
    /// </summary>
    private ItemEquipMeta _ItemEquipMeta;
        
    /// <summary>
    /// 绑定类型
    /// </summary>
    public enum ItemBound
    {
        /// <summary>
        /// Bind is 0. CheckItemBind tests the bit mask Bind + 1, which is 1.
        /// </summary>
        Bind,
        /// <summary>
        /// Drop is 1. CheckItemDropable tests the bit mask Drop + 1, which is 2. For example, a
        /// bound value of 3 makes both checks true, and a value of 2 makes only the drop check
        /// true.
        /// </summary>
        Drop
    }

    /// <summary>
    /// Passes the raw data and object id to PropertyData unchanged. This class adds nothing at
    /// construction.
    /// </summary>
    public ItemPropertyData(object data,uint objId) : base(data,objId)
    {
    }

    /// <summary>
    /// Same as the other constructor, but fills the base from a protobuf list of PerProperty
    /// entries.
    /// </summary>
    public ItemPropertyData(RepeatedField<PerProperty> properties,uint objId) : base(properties,objId)
    {
    }

    /// <summary>
    /// Override of the base hook. It loads the item row keyed by the item index, then registers the
    /// score-reset listener on four property codes.
    /// </summary>
    protected override void InitData()
    {
        // The `as` cast gives null when the query returns something other than an ItemMeta.
        // CheckDecomposeAllow is the only method here that tests _itemMeta for null.
        _itemMeta = DaoManager.Instance.Query(DBName.ItemDB, GetItemId()) as ItemMeta;
        // Each of the four codes registered here routes to the same OnInitPower handler, so a
        // change to any of them invalidates the cached equipment score.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(8094,OnInitPower);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(8097,OnInitPower);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(8096,OnInitPower);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(8076,OnInitPower);
    }

    /// <summary>
    /// Clears the score cache, so the next GetEquipScore call recomputes from current strengthen,
    /// awaken and star data. It ignores the property it receives.
    /// </summary>
    private void OnInitPower(Property property)
    {
        // 0 is the "not computed" marker that GetEquipScore tests with `_score > 0`.
        _score = 0;
    }

    /// <summary>
    /// 道具meta信息
    /// </summary>
    /// <returns></returns>
    public ItemMeta GetItemMeta()
    {
        return _itemMeta;
    }

    /// <summary>
    /// 分解是否允许
    /// </summary>
    /// <returns></returns>
    public bool CheckDecomposeAllow()
    {
        // Each check below vetoes decomposition. An item needs a missing-free meta, at least one
        // disassemble reward, a DisassembleList of 0, and a kind other than gold or challenger
        // equipment.
        if (_itemMeta == null)
            return false;
        if (_itemMeta.Disassemble.Count <= 0)
            return false;
        // Any non-zero DisassembleList blocks decomposition here, whatever its value.
        if (_itemMeta.DisassembleList != 0)
            return false;
        // Gold and challenger equipment are refused even when they list Disassemble rewards,
        // although GetResolveItems can still compute their returns.
        if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
            return false;

        if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
            return false;

        return true;
    }

    /// <summary>
    /// 索引id
    /// </summary>
    /// <returns></returns>
    public int GetItemId()
    {
        // The item index is the key used for every ItemDB, ItemEquipDB and dragon claw lookup in
        // this class. The stored value is long and is truncated to int.
        return (int)GetIntValue(PropCode.Attr_ItemIdx);
    }
    
    /// <summary>
    /// 唯一id
    /// </summary>
    /// <returns></returns>
    public int GetUniqueId()
    {
        // Per-instance id, distinct from the table index returned by GetItemId.
        return (int)GetIntValue(PropCode.Attr_ItemId);
    }

    /// <summary>
    /// 获得道具类型kind
    /// </summary>
    /// <returns></returns>
    public EnumItemKind GetItemKind()
    {
        return _itemMeta.Kind;
    }
    
    /// <summary>
    /// 道具类型
    /// </summary>
    /// <returns></returns>
    public int GetItemType()
    {
        return _itemMeta.Type;
    }

    /// <summary>
    /// 背包类型
    /// </summary>
    /// <returns></returns>
    public EnumPackbagType GetItemPackbagType()
    {
        return _itemMeta.PackbagType;
    }

    /// <summary>
    /// 绑定类型
    /// </summary>
    /// <returns></returns>
    public bool CheckItemBind()
    {
        // Bit 0 of the bound property (mask 1) means bound. Other bits are ignored.
        long bound = GetIntValue(PropCode.Attr_Bound);
        // For example, bound = 5 (binary 101) gives 5 & 1 = 1, so the item is bound.
        if ((bound & ((long)ItemBound.Bind + 1)) > 0)
            return true;
        return false;
    }
    /// <summary>
    /// 获得药水类型 1血 2蓝 3血蓝
    /// </summary>
    /// <returns></returns>
    public EnumDrugType GetItemHpMpType()
    {
        // The drug type comes from the item row's own conversion, not from this item's properties.
        return _itemMeta.GetEnumDrugType();
    }

    /// <summary>
    /// 獲得道具創建的時間
    /// </summary>
    /// <returns></returns>
    public int GetCreateTime()
    {
        // Stored as a long property and cast to int.
        return (int)GetIntValue(PropCode.Attr_CreateTime);
        
    }
    /// <summary>
    /// 药水可回复的血量或者蓝量 字符串类型(HP),(MP)
    /// </summary>
    /// <returns></returns>
    public long GetHpMpTypeValue(string key)
    {
        // Parses the row's TypeValue JSON only once per instance. Later calls reuse the
        // dictionary, so the row is assumed not to change.
        if (_hpMpTypeValue == null)
        {
            // TypeValue must be a JSON object. Only the keys "Hp" and "Mp" are copied, and any
            // other key is dropped.
            JsonData jsonData = JsonMapper.ToObject(_itemMeta.TypeValue);
            _hpMpTypeValue = new Dictionary<string, long>();
            if (jsonData.ContainsKey("Hp"))
            {
                // The (long) cast uses LitJson's explicit conversion, so the JSON value must be a
                // number.
                _hpMpTypeValue.Add("Hp", (long)jsonData["Hp"]);
            }

            if (jsonData.ContainsKey("Mp"))
            {
                _hpMpTypeValue.Add("Mp", (long)jsonData["Mp"]);
            }
        }

        // Keys are matched case-sensitively, so callers must pass "Hp" or "Mp". An absent key, or
        // any other string, yields 0.
        if (_hpMpTypeValue.TryGetValue(key, out long val)) return val;
        return 0;
    }

    /// <summary>
    /// 绑定情况
    /// </summary>
    /// <returns>1：绑定，0：未绑定</returns>
    public long GetBound()
    {
        // Returns the raw bound bit field. CheckItemBind and CheckItemDropable each test one bit
        // of the same property.
        return GetIntValue(PropCode.Attr_Bound);
    }

    /// <summary>
    /// 可否丢弃
    /// </summary>
    /// <returns></returns>
    public bool CheckItemDropable()
    {
        // Drop permission shares the Attr_Bound property with binding, but reads bit 1 instead of
        // bit 0.
        long dropType = GetIntValue(PropCode.Attr_Bound);
        // Mask is Drop + 1 = 2. For example, dropType = 2 or 3 is droppable, and 1 is not.
        if ((dropType & ((long)ItemBound.Drop + 1)) > 0)
            return true;
        return false;
    }

    /// <summary>
    /// 道具数量
    /// </summary>
    /// <returns></returns>
    public int GetItemCount()
    {
        // The stack count is stored in the Attr_Dura property.
        return (int)GetIntValue(PropCode.Attr_Dura);
    }

    /// <summary>
    /// 装备Meta信息
    /// </summary>
    /// <returns></returns>
    public ItemEquipMeta GetEquipMeta()
    {
        // Lazy lookup keyed by the item index. If the query yields null, the field stays null and
        // the query runs again on the next call.
        if (_ItemEquipMeta == null)
            _ItemEquipMeta = DaoManager.Instance.Query(DBName.ItemEquipDB, GetItemId()) as ItemEquipMeta;
        return _ItemEquipMeta;
    }

    /// <summary>
    /// 装备信息当前的Pos（是或不是或保持当前状态）
    /// </summary>
    /// <returns></returns>
    public int GetEquipPos()
    {
        // A 0 here means no saved position. The strengthen-key methods then fall back to the equip
        // row's EquipPos.
        return (int)GetIntValue(PropCode.Attr_SavePos);
    }

    /// <summary>
    /// 设置装备信息当前的Pos
    /// </summary>
    /// <returns></returns>
    public void SetEquipPos(int pos)
    {
        // Writes the value into the local property store only. Nothing here sends it anywhere.
        SetIntValue(PropCode.Attr_SavePos, pos);
    }

    /// <summary>
    /// 装备信息把Meta的Pos数据转换为EnumEquipPos类型
    /// </summary>
    /// <returns></returns>
    public EnumEquipPos GetEquipPosByMeta()
    {
        // Goes through GetEquipMeta, so the first call may trigger the equip-row query.
        return GetEquipMeta().EquipPos;
    }

    /// <summary>
    /// 重置CD
    /// </summary>
    public void ResetCD()
    {
        // Items whose row has no positive Cd keep their old _nextUseTime, and GetRemainCd then
        // reports 0 for them anyway.
        if (_itemMeta.Cd > 0f)
            _nextUseTime = Time.realtimeSinceStartup + _itemMeta.Cd;
    }
    
    /// <summary>
    /// 获取道具冷却剩余(秒)时间
    /// </summary>
    /// <returns></returns>
    public float GetRemainCd()
    {
        // Uses the same unscaled realtime clock as ResetCD. For example, Cd 10 reset at t=100
        // stores 110, so at t=104 this returns 6, and after t=110 it returns 0.
        if (_itemMeta.Cd > 0f)
            return Math.Max(0, _nextUseTime - Time.realtimeSinceStartup);
        return 0;
    }

    /// <summary>
    /// 道具cd剩余时间占比
    /// </summary>
    /// <returns></returns>
    public float GetRemainCdPercent()
    {
        if (_itemMeta.Cd > 0f)
        {
            if (_itemMeta.Cd <= 0f)
                return 0;
            // The remaining time as a fraction of the full Cd. In the example above, 6 / 10 = 0.6,
            // and it falls linearly to 0.
            return GetRemainCd() / _itemMeta.Cd;
        }
        return 0;
    }
    
    /// <summary>
    /// 装备强化等级
    /// </summary>
    /// <returns></returns>
    public int GetEquipStrengthenLv()
    {
        return (int)GetIntValue(PropCode.Attr_EquipStrengthenLv);
    }
    
    /// <summary>
    /// 装备附魔等级
    /// </summary>
    /// <returns></returns>
    public int GetAddNeedLv()
    {
        return (int)GetIntValue(PropCode.Attr_AddNeedLv);
    }

    /// <summary>
    /// 装备属性初次特殊化等级
    /// </summary>
    /// <returns></returns>
    public int GetEquipAttrTierInit()
    {
        return (int)GetIntValue(PropCode.Attr_TierInit);
    }

    /// <summary>
    /// 装备晋升星级
    /// </summary>
    /// <returns></returns>
    public int GetEquipStar()
    {
        return (int)GetIntValue(PropCode.Attr_EquipStar);
    }
    
    /// <summary>
    /// 步战 附加等级
    /// </summary>
    /// <returns></returns>
    public int GetEquipAddToLevel()
    {
        return (int)GetIntValue(PropCode.Attr_EquipAddToLevel);
    }
    /// <summary>
    /// 符文等级
    /// </summary>
    /// <returns></returns>
    public int GetRuneLevel()
    {
        return (int)GetIntValue(PropCode.Attr_Level);
    }

    /// <summary>
    /// 通过装备使用需求等级计算 阶段
    /// </summary>
    /// <returns></returns>
    public int GetEquipLevelStage(int equipNeedLv)
    {
        // Buckets the required level in steps of 60. For example, 0–60 gives 1, 61–120 gives 2,
        // 181–240 gives 4 and 241–300 gives 5. Negative values and values above 300 give 0.
        int equipLv = 0;
        if (equipNeedLv >= 0 && equipNeedLv <= 60)
            equipLv = 1; 
        else if (equipNeedLv > 60 && equipNeedLv <= 120)
            equipLv = 2;  
        else if (equipNeedLv > 120 && equipNeedLv <= 180)
            equipLv = 3;
        else if (equipNeedLv > 180 && equipNeedLv <= 240)
            equipLv = 4; 
        else if (equipNeedLv > 240 && equipNeedLv <= 300)
            equipLv = 5; 
        return equipLv;
    }
        
    /// <summary>
    /// 获得装备强化Id
    /// </summary>
    /// <returns></returns>
    public int GetEquipStrengthKey()
    {
        // Non-equipment kinds (including gold and challenger equipment) get key 0, which callers
        // can treat as "no strengthen row".
        if (_itemMeta.Kind != EnumItemKind.EQUIP)
            return 0;

        //数据库里查看怎样的配置，前段传入的配置就是与之匹配
        ItemEquipMeta equipMeta = GetEquipMeta();
        int strengthLv;
        // A StrengthenLevelMax of 0 means "no cap": the raw level is used, even when it is 0.
        if (equipMeta.StrengthenLevelMax == 0)
            strengthLv = GetEquipStrengthenLv();
        else
            strengthLv = Math.Clamp(GetEquipStrengthenLv(), 1, equipMeta.StrengthenLevelMax);

        int equipPos = GetEquipPos();
        // The saved position wins. Only an unset position falls back to the slot from the equip
        // row.
        if (equipPos == 0)
            equipPos = (int)equipMeta.EquipPos;

        // The strengthen table is keyed by grade, clamped level and position together, so all
        // three must match a configured row.
        return EquipStrengthenDao.GetKey(equipMeta.Grade, strengthLv, equipPos);
    }
    
    /// <summary>
    /// Like GetEquipStrengthKey, but for the additional level. It returns 0 both for non-equipment
    /// and for equipment whose AdditionalLevelMax is 0.
    /// </summary>
    public int GetEquipAddKey()
    {
        if (GetItemKind() != EnumItemKind.EQUIP)
            return 0;

        //数据库里查看怎样的配置，前段传入的配置就是与之匹配
        ItemEquipMeta equipMeta = GetEquipMeta();
        int strengthLv;
        // An additional level of 0 clamps up to 1, so the key points at the first additional-level
        // row even before any level is gained.
        if (equipMeta.AdditionalLevelMax != 0)
            strengthLv = Math.Clamp(GetEquipAddToLevel(), 1, equipMeta.AdditionalLevelMax);
        else
            return 0;

        int equipPos = GetEquipPos();
        if (equipPos == 0)
            equipPos = (int)GetEquipMeta().EquipPos;

        return EquipStrengthenDao.GetKey(equipMeta.Grade, strengthLv, equipPos);
    }

    /// <summary>
    /// Key for the next strengthen level, or for the next additional level when isAddLevel is true.
    /// It reuses the same grade, position and table.
    /// </summary>
    public int GetEquipStrengthNextKey(bool isAddLevel = false)
    {
        if (GetItemKind() != EnumItemKind.EQUIP)
            return 0;

        //数据库里查看怎样的配置，前段传入的配置就是与之匹配
        ItemEquipMeta equipMeta = GetEquipMeta();
        int strengthLv = 0;
        if (isAddLevel)
        {
            if (equipMeta.AdditionalLevelMax != 0)
                strengthLv = Math.Clamp(GetEquipAddToLevel() + 1, 1, equipMeta.AdditionalLevelMax);
            else
                return 0;
        }
        else
        {
            // Uncapped strengthen returns the current level's key, not level + 1.
            if (equipMeta.StrengthenLevelMax == 0)
                strengthLv = GetEquipStrengthenLv();
            else
                strengthLv = Math.Clamp(GetEquipStrengthenLv() + 1, 1, equipMeta.StrengthenLevelMax);
        }

        int equipPos = GetEquipPos();
        if (equipPos == 0)
            equipPos = (int)GetEquipMeta().EquipPos;
        return EquipStrengthenDao.GetKey(equipMeta.Grade, strengthLv, equipPos);
    }
        
    /// <summary>
    /// 获取装备强化属性,包括战力百分比
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int> GetEquipBaseAndStrengthenPropDict()
    {
        //龙兽武器1（龙爪）的属性是通过强化属性加上百分比加成
        if (GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw)
        {
            // Dragon claw props come from a row keyed by item index and strengthen level, not from
            // the shared strengthen table.
            return GetDragonClawStrengthenPropDict();
        }
        //金装装备
        if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
        {
            return GetGoldEquipStrengthenPropDict();
        }
        
        //挑战者装备
        if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            return GetChallengerEquipStrengthenPropDict();
        }

        //传奇装备属性是通装备配置加 强化属性
        return GetStrengthenPropDict();
    }

    /// <summary>
    /// Default path: the strengthen model computes props from this item, using its meta and levels.
    /// </summary>
    private Dictionary<int, int> GetStrengthenPropDict()
    {
        return Singleton<EquipStrengthModel>.Instance.GetStrengthenPropDict(this);
    }

    /// <summary>
    /// Returns an empty dictionary instead of querying when the additional level is 0, so callers
    /// can always sum over the result.
    /// </summary>
    public Dictionary<int, int> GetAddPropDict()
    {
        if (GetEquipAddToLevel() > 0)
        {
            return Singleton<EquipStrengthModel>.Instance.GetAddPropDict(this);
        }
        else
        {
            return new Dictionary<int, int>();
        }
    }
    //获得晋星属性
    public Dictionary<int, int> GetStarPropDict()
    {
        // Star props are read from the ascending-star group on the equip row, at this item's
        // current star level.
        return Singleton<EquipStrengthModel>.Instance.GetEquipStarPropDic(GetEquipMeta().EquipAscendingStarId, GetEquipStar());
    }

    //获得龙爪强化属性
    private Dictionary<int, int> GetDragonClawStrengthenPropDict()
    {
        // The row id combines item index and strengthen level, so every dragon claw level has its
        // own row.
        long lDy = DragonClawDao.ConvertId(GetItemId(), GetEquipStrengthenLv());
        DragonClawMeta dragonClawMeta  = DaoManager.Instance.Query(DBName.DragonClawDB, lDy) as DragonClawMeta;
        // The returned props are whatever the row provides. No extra scaling is applied here.
        return dragonClawMeta.GetDragonClawPropDict();
    }
    /// <summary>
    /// Gold equipment strengthen level belongs to the slot, not the item. The level is looked up by
    /// slot position (and grade for the local hero).
    /// </summary>
    private Dictionary<int, int> GetGoldEquipStrengthenPropDict()
    {
        var equipMeta = GetEquipMeta();
        var grade = equipMeta.Grade;
        var pos =  (int)equipMeta.EquipPos;
        var playerDetailInfo = GetPlayerDetailInfo();
        int strengthLv;
        if (playerDetailInfo == null)
        {
            // With no detail info, the local hero's strengthen grid supplies the level for this
            // slot and grade.
            strengthLv = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(pos, grade);
        }
        else
        {
            // For a viewed player, a missing slot leaves strengthLv at 0 because TryGetValue
            // writes default on failure.
            playerDetailInfo.playerGoldEguipStrengThenLevel.TryGetValue(pos, out strengthLv);
        }
        return Singleton<GoldEquipModel>.Instance.GetStrengthenPropDict(GetEquipMeta(), strengthLv);
    }

    /// <summary>
    /// Challenger equipment follows the same slot-based rule as gold equipment, with its own model
    /// and its own detail-info dictionary.
    /// </summary>
    private Dictionary<int, int> GetChallengerEquipStrengthenPropDict()
    {
        var equipMeta = GetEquipMeta();
        var grade = equipMeta.Grade;
        var pos =  (int)equipMeta.EquipPos;
        var playerDetailInfo = GetPlayerDetailInfo();
        int strengthLv;
        if (playerDetailInfo == null)
        {
            strengthLv = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(pos, grade);
        }
        else
        {
            playerDetailInfo.playerChallengerEguipStrengThenLevel.TryGetValue(pos, out strengthLv);
        }
        return Singleton<ChallengerEquipModel>.Instance.GetStrengthenPropDict(GetEquipMeta(), strengthLv);
    }

    /// <summary>
    /// 获得金装觉醒后的固定属性
    /// </summary>
    public Dictionary<int, int> GetGoldEquipAwakenBasePropDict()
    {
        // Awaken star 0 means not awakened. The method then returns an empty dictionary without
        // querying.
        int awakenStar = GetAwakenStar();
        if (awakenStar > 0)
        {
            // The job is the viewed player's when detail info is set, else the local hero's.
            // NeedJob may list several jobs, so it cannot name the wearer's.
            var playerDetailInfo = GetPlayerDetailInfo();
            EnumJob job = playerDetailInfo != null ? playerDetailInfo.playerData.GetJob() : Singleton<HeroModel>.Instance.GetJob();
            var equipMeta = GetEquipMeta();
            var grade = equipMeta.Grade;
            var pos =  (int)equipMeta.EquipPos;
            // The awaken row id combines job, grade, star and slot. A wrong job source would
            // therefore select another row.
            int id = GoldEquipAwakenDao.ConvertId((int)job, grade, awakenStar, pos);
            return Singleton<GoldEquipModel>.Instance.GetAwakenPropList(id, awakenStar);
        }
        return new Dictionary<int,int>();
    }


    /// <summary>
    /// 获得挑战者装备觉醒后的固定属性
    /// </summary>
    public Dictionary<int, int> GetChallengerEquipAwakenBasePropDict()
    {
        // Same flow as the gold version. Grade is computed but not passed to the challenger id,
        // which uses job, star and slot only.
        int awakenStar = GetChallengerAwakenStar();
        if (awakenStar > 0)
        {
            var playerDetailInfo = GetPlayerDetailInfo();
            EnumJob job = playerDetailInfo != null ? playerDetailInfo.playerData.GetJob() : Singleton<HeroModel>.Instance.GetJob();
            var equipMeta = GetEquipMeta();
            var grade = equipMeta.Grade;
            var pos =  (int)equipMeta.EquipPos;
            int id = ChallengerEquipAwakenDao.ConvertId((int)job, awakenStar, pos);
            return Singleton<ChallengerEquipModel>.Instance.GetAwakenPropList(id, awakenStar);
        }
        return new Dictionary<int,int>();
    }
    /// <summary>
    /// 获得金装觉醒的随机词缀属性
    /// </summary>
    public Dictionary<int, int> GetGoldEquipAwakenWordPropDict()
    {
        // Empty dictionary returned when the awaken bytes are empty.
        Dictionary<int, int> attrData = new Dictionary<int, int>();
        byte[] goldEquipAttri = GetBytesValue(PropCode.Attr_GoldEquipAwakenAttrData);
        if (goldEquipAttri.Length == 0)
        {
            return attrData;
        }
        // The bytes hold a protobuf message whose Attrs entries pair an attribute key with a level
        // (Val).
        GoldEquipAwakenAttrData wordPropData = GoldEquipAwakenAttrData.Parser.ParseFrom(goldEquipAttri);
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        foreach (PerEntry keyVal in wordPropData.Attrs)
        {
            var type = 1;
            // Type 1 selects awaken rows in the attribute table. The refine power methods use type
            // 2 for the same table.
            var id = GoldEquipAttributeDatabaseDao.ConvertId(type, grade, keyVal.Key, keyVal.Val);
            GoldEquipAttributeDatabaseMeta data = DaoManager.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as GoldEquipAttributeDatabaseMeta;
            // Attribute is a "propCode:value" string. For example, "5:120" adds property 5 with
            // value 120.
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int propVal = int.Parse(attribute[1]);
            // Add requires distinct property codes across entries. The challenger refine power
            // methods sum repeated codes instead.
            allPropDic.Add(propkey, propVal);
        }
        
        return allPropDic;
    }



    /// <summary>
    /// 获得挑战者装备觉醒的随机词缀属性
    /// </summary>
    public Dictionary<int, int> GetChallengerEquipAwakenWordPropDict()
    {
        // Mirrors the gold awaken word method, reading the challenger bytes property and the
        // challenger attribute table, whose id has no grade.
        Dictionary<int, int> attrData = new Dictionary<int, int>();
        byte[] goldEquipAttri = GetBytesValue(PropCode.Attr_ChallengerEquipAwakenAttrData);
        if (goldEquipAttri.Length == 0)
        {
            return attrData;
        }
        ChallengerEquipAwakenAttrData wordPropData = ChallengerEquipAwakenAttrData.Parser.ParseFrom(goldEquipAttri);
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        foreach (PerEntry keyVal in wordPropData.Attrs)
        {
            var type = 1;
            var id = ChallengerEquipAttrDbDao.ConvertId(type, keyVal.Key, keyVal.Val);
            ChallengerEquipAttrDbMeta data = DaoManager.Instance.Query(DBName.ChallengerEquipAttrDbDB, id) as ChallengerEquipAttrDbMeta;
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int propVal = int.Parse(attribute[1]);
            allPropDic.Add(propkey, propVal);
        }
        
        return allPropDic;
    }

    /// <summary>
    /// 装备的战力
    /// </summary>
    /// <returns></returns>
    public int GetEquipScore()
    {
        // A cached positive score is returned as is. A genuine score of 0 is recomputed on every
        // call.
        if (_score > 0 )
        {
            return _score;
        }
        
        // Scores use the first job listed on the equip row. NeedJob must hold at least one entry.
        var needJob = GetEquipMeta().NeedJob[0];//金装装备Meta上 job是需求职业 和传奇的不一样
        // Branch order matches GetEquipBaseAndStrengthenPropDict: dragon claw, gold, challenger,
        // then wing and the default legendary path.
        if (GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw)
        {
            var propDict = GetDragonClawStrengthenPropDict();
            _score = Singleton<EquipModel>.Instance.GetScore(propDict, needJob, 1f);
        }
        else if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
        {
            // Gold score = strengthen props + awaken base props + awaken word props, each scored
            // separately with factor 1 and summed.
            var strengPropDict = GetGoldEquipStrengthenPropDict(); 
            var awakeBasePropDict = GetGoldEquipAwakenBasePropDict(); 
            var awakWordPropDict = GetGoldEquipAwakenWordPropDict(); 
            _score = Singleton<EquipModel>.Instance.GetScore(strengPropDict, needJob, 1f);
            _score += Singleton<EquipModel>.Instance.GetScore(awakeBasePropDict, needJob, 1f);
            _score += Singleton<EquipModel>.Instance.GetScore(awakWordPropDict, needJob, 1f);
        }
        else if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            var strengPropDict = GetChallengerEquipStrengthenPropDict(); 
            var awakeBasePropDict = GetChallengerEquipAwakenBasePropDict(); 
            var awakWordPropDict = GetChallengerEquipAwakenWordPropDict(); 
            _score = Singleton<EquipModel>.Instance.GetScore(strengPropDict, needJob, 1f);
            _score += Singleton<EquipModel>.Instance.GetScore(awakeBasePropDict, needJob, 1f);
            _score += Singleton<EquipModel>.Instance.GetScore(awakWordPropDict, needJob, 1f);
        }
        else if (_itemMeta.Kind == EnumItemKind.DaLei_WingEquip)
        {
            // Wing equipment scores only the equip row's own props. It has no strengthen,
            // additional or star contributions.
            var strengPropDict = GetEquipMeta().GetEquipPropDict();
            _score = Singleton<EquipModel>.Instance.GetScore(strengPropDict, needJob, 1f);
        }
        else
        {
            // Default path sums three scores: strengthen props, additional-level props and star
            // props at the current star.
            var strengPropDict = Singleton<EquipStrengthModel>.Instance.GetStrengthenPropDict(this); 
            _score = Singleton<EquipModel>.Instance.GetScore(strengPropDict, needJob, 1f);
            
            Dictionary<int, int> addPropDict = GetAddPropDict();
            _score += Singleton<EquipModel>.Instance.GetScore(addPropDict, needJob, 1f);
        
            Dictionary<int, int> starPropDict = GetStarPropDict();
            _score += Singleton<EquipModel>.Instance.GetScore(starPropDict, needJob, 1f);
        }

        return _score;
    }

    /// <summary>
    /// Upper-bound score for the item at full growth. Gold and challenger equipment return 0
    /// without caching.
    /// </summary>
    public int GetEquipMaxScore()
    {
        if (_maxScore > 0 )
        {
            return _maxScore;
        }
        
        var needJob = GetEquipMeta().NeedJob[0];//金装装备Meta上 job是需求职业 和传奇的不一样
        if (GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw)
        {
            // The dragon claw maximum comes from EquipModel's max-prop table for this item index.
            var propDict = Singleton<EquipModel>.Instance.GetDragonClawMaxPropDict(GetItemId());
            _maxScore = Singleton<EquipModel>.Instance.GetScore(propDict, needJob, 1f);
        }
        else if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
        {
            return 0;
        }
        else if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            return 0;
        }
        else
        {
            // Rows with Cultivate 1 are scored at StrengthenLevelMax. `+=` is used, but _maxScore
            // is 0 on this path because the cache check returned early otherwise.
            if (GetEquipMeta().Cultivate == 1)
            {
                // Passes the meta and a level directly, so the maximum does not depend on this
                // item's current strengthen level.
                Dictionary<int, int> propDict = Singleton<EquipStrengthModel>.Instance.GetStrengthenPropDict(GetEquipMeta(), GetEquipMeta().StrengthenLevelMax);
                _maxScore += Singleton<EquipModel>.Instance.GetScore(propDict, needJob, 1f);
            }
            else
            {
                Dictionary<int, int> propDict = GetEquipMeta().GetEquipPropDict();
                _maxScore = Singleton<EquipModel>.Instance.GetScore(propDict, needJob, 1f);
            }
          
            Dictionary<int, int> addPropDict = Singleton<EquipStrengthModel>.Instance.GetAddPropDict(GetEquipMeta(),GetEquipMeta().AdditionalLevelMax);
            _maxScore += Singleton<EquipModel>.Instance.GetScore(addPropDict, needJob, 1f);
        
            // Star props are taken at star 10 for the maximum, regardless of the item's current
            // star.
            Dictionary<int, int> starPropDict = Singleton<EquipStrengthModel>.Instance.GetEquipStarPropDic(GetEquipMeta().EquipAscendingStarId,10);
            _maxScore += Singleton<EquipModel>.Instance.GetScore(starPropDict, needJob, 1f);
        }

        return _maxScore;
    }
        
    /// <summary>
    /// 获得装备评分详情
    /// </summary>
    /// <returns></returns>
    public void GetEquipPower(ref int power, ref Dictionary<int, int> strengthProp, ref Dictionary<int, int> feedProp, ref List<string> equipLevelProp)
    {
        // Fills the four ref outputs for a detail view and sets power to the sum of strengthen,
        // additional and star scores. This is recomputed each call and not cached.
        var needJob = GetEquipMeta().NeedJob[0];
        if (GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw)
        {
            long lDy = DragonClawDao.ConvertId(GetItemId(), GetEquipStrengthenLv());
            DragonClawMeta dragonClawMeta  = DaoManager.Instance.Query(DBName.DragonClawDB, lDy) as DragonClawMeta;
            strengthProp = dragonClawMeta.GetDragonClawPropDict();
        }
        else
        {
            strengthProp = Singleton<EquipStrengthModel>.Instance.GetStrengthenPropDict(this);
        }
           
        if (GetEquipAddToLevel() > 0)
        {
            feedProp = Singleton<EquipStrengthModel>.Instance.GetAddPropDict(this);
        }
        else
        {
            // Keeps the caller's dictionary instance when one is passed, and clears it, so
            // references the caller holds stay valid and empty.
            if (feedProp == null)
            {
                feedProp = new Dictionary<int, int>();
            }
            else
            {
                feedProp.Clear();
            }
        }
         
        // The star prop lines come back as display strings, one per star step of the equip row's
        // ascending-star group.
        equipLevelProp = Singleton<EquipStrengthModel>.Instance.GetEquipStarProp(GetEquipMeta().EquipAscendingStarId);
        int star = GetEquipStar();
        for (int i = 0; i < equipLevelProp.Count; i++)
        {
            if (i + 1 < star)
            {
                equipLevelProp[i] = "[color=#529049]"+ equipLevelProp[i] +"[/color]";
            }
        }
            
        power = Singleton<EquipModel>.Instance.GetScore(strengthProp, needJob, 1f);
        power += Singleton<EquipModel>.Instance.GetScore(feedProp, needJob, 1f);
        // Star score is taken at the current star from the same group used for the display
        // strings.
        power += Singleton<EquipModel>.Instance.GetScore(Singleton<EquipStrengthModel>.Instance.GetEquipStarPropDic(GetEquipMeta().EquipAscendingStarId, star), needJob, 1f);
    }

    /// <summary>
    /// Wearable only when the hero's level reaches the item's NeedLv, the hero's job is among
    /// NeedJob, and every required attribute point is met.
    /// </summary>
    public bool GetIsEquip()
    {
        var heroLevel = Singleton<HeroModel>.Instance.GetLevel();
        if (_itemMeta.NeedLv > heroLevel)
        {
            return false;
        }
        //可以穿戴的职业
        var equipMeta = GetEquipMeta();
        var heroJob = (int)Singleton<HeroModel>.Instance.GetJob();
        if (!equipMeta.NeedJob.Contains(heroJob))
        {
            return false;
        }
        //永久属性
        foreach (var item in equipMeta.NeedAttrPoints)
        {
            // Each NeedAttrPoints key is a PropCode value. The hero's property must be at least
            // the required value, or the check fails at the first shortfall.
            var propCode =(PropCode) item.Key;
            var val = Singleton<HeroModel>.Instance.GetIntProp(propCode);
            if (val < item.Value)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Counts an item as developed when it has any strengthen level, any additional level, or a
    /// star of 2 or more.
    /// </summary>
    public bool GetHasDevelop()
    {
        if (this == null)
            return false;
        if (GetEquipStrengthenLv() > 0)
        {
            return true;
        }
        
        if (GetEquipAddToLevel() > 0)
        {
            return true;
        }
        
        if (GetEquipStar() >= 2)
        {
            return true;
        }

        return false;
    }
        
    /// <summary>
    /// 直接对比属性，装备是否有提升
    /// </summary>
    /// <returns></returns>
    public bool GetEquipPowerHasUp()
    {
            
        // Only the three equipment kinds are compared. Every other kind returns true at once.
        if (_itemMeta.Kind == EnumItemKind.EQUIP || _itemMeta.Kind == EnumItemKind.GOLD_EQUIP || _itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            //看看他是否能穿戴
            int equipPos = (int)GetEquipMeta().EquipPos;
            // The equipped item is taken from the model matching the kind, for the same slot. Gold
            // and challenger equipment replace the plain model's result.
            ItemPropertyData item = Singleton<EquipModel>.Instance.GetEquipDataByPos(equipPos);
            if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
            {
                item = Singleton<GoldEquipModel>.Instance.GetEquipDataByPos(equipPos);
            }
            
            if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
            {
                item = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByPos(equipPos);
            }
            //可以穿戴的职业
            var needJobs = GetEquipMeta().NeedJob;
            var hj = (int)Singleton<HeroModel>.Instance.GetJob();
            var equip = item;
            // If the hero's job cannot use this item, it never counts as an upgrade, whatever its
            // score.
            if (!needJobs.Contains(hj))
            {
                return false;
            }

            double curScore = 0;
            // An empty slot scores 0, so any item with a positive score counts as an upgrade.
            if(equip != null)
                curScore = equip.GetEquipScore();
            double newScore = GetEquipScore();

            // Strictly greater wins. An equal score is not an upgrade.
            if (curScore < newScore)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得装备分解的物品
    /// </summary>
    /// <returns></returns>
    public List<ItemInfo> GetResolveItems()
    {
        // Builds the decompose returns by kind. Plain equipment sums several sources, gold and
        // challenger equipment depend on the awaken star, and all other kinds use the row's
        // Disassemble list.
        List<ItemInfo> resolveList = new List<ItemInfo>();
        if (_itemMeta.Kind == EnumItemKind.EQUIP)
        {
            //龙爪分解特殊处理 因为他的强化等级是从0开始
            if (GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw)
            {
                // Dragon claw returns come from the row for its current strengthen level, parsed
                // from a ';'-separated list of ':' pairs, plus the item row's Disassemble list.
                long lDy = DragonClawDao.ConvertId(_itemMeta.ItemIdx, GetEquipStrengthenLv());
                DragonClawMeta dragonClawMeta = DaoManager.Instance.Query(DBName.DragonClawDB, lDy) as DragonClawMeta;
                resolveList = ToolManager.Instance.ConvertStringToItemInfoList(dragonClawMeta.Recycling, ";", ":",true);
                resolveList.AddRange(_itemMeta.Disassemble);
            }
            else
            {
                // Decompose rows are keyed by grade, quality, strengthen level and slot. When no
                // row exists, the item row's Disassemble list is used instead.
                int lDy = ItemDecomposeDao.ConvertId(GetEquipMeta().Grade, _itemMeta.Quality, GetEquipStrengthenLv(), (int)GetEquipMeta().EquipPos);
                ItemDecomposeMeta itemDecomposeMeta  = DaoManager.Instance.Query(DBName.ItemDecomposeDB, lDy, false) as ItemDecomposeMeta;
                if (itemDecomposeMeta != null)
                {
                    resolveList.AddRange(itemDecomposeMeta.ReturnItem);
                }
                else
                {
                    resolveList.AddRange(_itemMeta.Disassemble);
                }

                //晋阶附加获得
                if (GetEquipMeta().EquipAscendingStarId > 0)
                {
                    // The ascending-star row key is group id × 100 + star. For example, group 12
                    // at star 3 gives 1203.
                    var starKey = GetEquipMeta().EquipAscendingStarId*100 +GetEquipStar();
                    EquipAscendingStarMeta equipAscendingStarMeta  = DaoManager.Instance.Query(DBName.EquipAscendingStarDB, starKey) as EquipAscendingStarMeta;
                    if (equipAscendingStarMeta.AddDisassemble.Count > 0)
                    {
                        resolveList.AddRange(equipAscendingStarMeta.AddDisassemble);
                    }
                }

                // Additional-level returns are read from the strengthen row keyed by
                // GetEquipStrengthKey, the current strengthen key, not the additional key.
                if (GetEquipAddToLevel() > 0)
                {
                    //强化配置
                    EquipStrengthenMeta equipStrengthenMeta = DaoManager.Instance.Query(DBName.EquipStrengthenDB, GetEquipStrengthKey(), false) as EquipStrengthenMeta;
                    if (equipStrengthenMeta != null && equipStrengthenMeta.AdditionalDisassemble.Count > 0)
                    {
                        resolveList.AddRange(equipStrengthenMeta.AdditionalDisassemble);
                    }
                }
            }
        }
        else if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
        {
            //金装分解是要看觉醒阶级来判断获得的分解物
            int awakenStar = GetAwakenStar();
            if (awakenStar > 0)
            {
                var equipMeta = GetEquipMeta();
                var job = equipMeta.NeedJob[0];
                var grade = equipMeta.Grade;
                var pos = (int)equipMeta.EquipPos;
                // The awaken row here is keyed by the first NeedJob entry, not by the hero's or
                // viewed player's job as in GetGoldEquipAwakenBasePropDict.
                var id = GoldEquipAwakenDao.ConvertId(job, grade, awakenStar, pos);
                var goldEquipAwakenMeta = DaoManager.Instance.Query(DBName.GoldEquipAwakenDB, id) as GoldEquipAwakenMeta;
                resolveList = goldEquipAwakenMeta.Disassemble;
            }
            else
            {
                resolveList.AddRange(_itemMeta.Disassemble);
            }
        }
        
        
        else if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            //挑战者装备分解是要看觉醒阶级来判断获得的分解物
            int awakenStar = GetChallengerAwakenStar();
            if (awakenStar > 0)
            {
                var equipMeta = GetEquipMeta();
                var job = equipMeta.NeedJob[0];
                var grade = equipMeta.Grade;
                var pos = (int)equipMeta.EquipPos;
                // Challenger awaken rows use job, star and slot, with no grade, matching the
                // challenger base-prop lookup.
                var id = ChallengerEquipAwakenDao.ConvertId(job, awakenStar,  pos);
                var eMeta = DaoManager.Instance.Query(DBName.ChallengerEquipAwakenDB, id) as ChallengerEquipAwakenMeta;
                resolveList = eMeta.Disassemble;
            }
            else
            {
                resolveList.AddRange(_itemMeta.Disassemble);
            }
        }
        
        else
        {
            // Non-equipment kinds return only the item row's Disassemble list.
            resolveList.AddRange(_itemMeta.Disassemble);
        }
        return resolveList;
    }
    //获得星星级
    public int GetAwakenStar()
    {
        // Gold awaken star is stored in Attr_Star.
        return (int)GetIntValue(PropCode.Attr_Star);
    }

    public int GetChallengerAwakenStar()
    {
        // The challenger awaken star reads the same Attr_Star property as GetAwakenStar.
        return (int)GetIntValue(PropCode.Attr_Star);
    }
    //金装觉醒属性
    public Dictionary<int, int> GetGoldEquipAwakenAttrData()
    { 
        // Raw awaken entries as attribute key → level, without the table lookup done by the
        // word-prop method.
        Dictionary<int, int> attrData = new Dictionary<int, int>();
        byte[] goldEquipAttri = GetBytesValue(PropCode.Attr_GoldEquipAwakenAttrData);
        if (goldEquipAttri.Length == 0)
        {
            return attrData;
        }
        GoldEquipAwakenAttrData wordPropData = GoldEquipAwakenAttrData.Parser.ParseFrom(goldEquipAttri);
        foreach (PerEntry keyVal in wordPropData.Attrs)
        {
            // Add requires distinct keys among the parsed entries.
            attrData.Add(keyVal.Key, keyVal.Val);
        }
        return attrData;
    }


    //挑战者装备觉醒属性
    public Dictionary<int, int> GetChallengerEquipAwakenAttrData()
    { 
        Dictionary<int, int> attrData = new Dictionary<int, int>();
        byte[] goldEquipAttri = GetBytesValue(PropCode.Attr_ChallengerEquipAwakenAttrData);
        if (goldEquipAttri.Length == 0)
        {
            return attrData;
        }
        ChallengerEquipAwakenAttrData wordPropData = ChallengerEquipAwakenAttrData.Parser.ParseFrom(goldEquipAttri);
        foreach (PerEntry keyVal in wordPropData.Attrs)
        {
            attrData.Add(keyVal.Key, keyVal.Val);
        }
        return attrData;
    }
    /// <summary>
    /// 获得金装 金装洗练属性
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> GetGoldEquipRefineAttrData()
    {
        // The result holds two inner dictionaries: key 0 is the pre-refine attributes and key 1
        // the post-refine ones. Both are present whenever bytes exist.
        Dictionary<int, Dictionary<int, int>> goldEquipRefineData = new Dictionary<int, Dictionary<int, int>>();
        byte[] goldEquipRefineAttri = GetBytesValue(PropCode.Attr_GoldEquipRefineAttrData);
        if (goldEquipRefineAttri.Length == 0)
        {
            return goldEquipRefineData;
        }

        GoldEquipRefineData refineA = GoldEquipRefineData.Parser.ParseFrom(goldEquipRefineAttri);
        for (int i = 0; i < 2; i++)
        {
            Dictionary<int, int> goldEquipAttrData = new Dictionary<int, int>();
            if (i == 0)
            {
                // OldRefine and NewRefine are read without a null check in the gold version. The
                // challenger list and per-side versions test them first.
                foreach (PerEntry keyVal in refineA.OldRefine.Attrs)
                {
                    goldEquipAttrData.Add(keyVal.Key, keyVal.Val);
                }
            }
            else
            {
                foreach (PerEntry keyVal in refineA.NewRefine.Attrs)
                {
                    goldEquipAttrData.Add(keyVal.Key, keyVal.Val);
                }
            }
            goldEquipRefineData.Add(i,goldEquipAttrData);
        }
        return goldEquipRefineData;
    }
    
    /// <summary>
    /// 获得住特器 词条洗练属性
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> GetChallengerEquipRefineAttrData()
    {
        // Same 0/1 layout as the gold refine data, built from the challenger refine bytes.
        Dictionary<int, Dictionary<int, int>> goldEquipRefineData = new Dictionary<int, Dictionary<int, int>>();
        byte[] goldEquipRefineAttri = GetBytesValue(PropCode.Attr_ChallengerEquipRefineAttrData);
        if (goldEquipRefineAttri.Length == 0)
        {
            return goldEquipRefineData;
        }

        ChallengerEquipRefineData refineA = ChallengerEquipRefineData.Parser.ParseFrom(goldEquipRefineAttri);
        for (int i = 0; i < 2; i++)
        {
            var goldEquipAttrData = new Dictionary<int, int>();
            if (i == 0)
            {
                foreach (var keyVal in refineA.OldRefine.Attrs)
                {
                    goldEquipAttrData.Add(keyVal.Key, keyVal.Val);
                }
            }
            else
            {
                foreach (var keyVal in refineA.NewRefine.Attrs)
                {
                    goldEquipAttrData.Add(keyVal.Key, keyVal.Val);
                }
            }
            goldEquipRefineData.Add(i,goldEquipAttrData);
        }
        return goldEquipRefineData;
    }
        
    /// <summary>
    /// Keeps the entries as lists, so order and repeated attribute keys survive. A side is added
    /// only when present, so key 0 or key 1 may be missing.
    /// </summary>
    public Dictionary<int, List<PerEntry>> GetChallengerEquipRefineAttrDataList()
    {
        Dictionary<int, List<PerEntry>> goldEquipRefineData = new Dictionary<int, List<PerEntry>>();
        byte[] goldEquipRefineAttri = GetBytesValue(PropCode.Attr_ChallengerEquipRefineAttrData);
        if (goldEquipRefineAttri.Length == 0)
        {
            return goldEquipRefineData;
        }
        ChallengerEquipRefineData refineA = ChallengerEquipRefineData.Parser.ParseFrom(goldEquipRefineAttri);

        if (refineA.OldRefine != null)
        {
            List<PerEntry> goldEquipAttrData = new List<PerEntry>();
            for (int j = 0; j < refineA.OldRefine.Attrs.Count; j++)
            {
                goldEquipAttrData.Add(refineA.OldRefine.Attrs[j]);
            }
            goldEquipRefineData.Add(0,goldEquipAttrData);
        }

        if (refineA.NewRefine != null)
        {
            List<PerEntry> goldEquipAttrData = new List<PerEntry>();
            for (int j = 0; j < refineA.NewRefine.Attrs.Count; j++)
            {
                goldEquipAttrData.Add(refineA.NewRefine.Attrs[j]);
            }
            goldEquipRefineData.Add(1,goldEquipAttrData);
        }
        return goldEquipRefineData;
    }
    /// <summary>
    /// 获得金装洗练前的属性
    /// </summary>
    public Dictionary<int, int> GetGoldEquipRefineOldAttrData()
    {
        Dictionary<int, int> attrData = new Dictionary<int, int>();
        byte[] goldEquipRefineAttri = GetBytesValue(PropCode.Attr_GoldEquipRefineAttrData);
        if (goldEquipRefineAttri.Length == 0)
        {
            return attrData;
        }
        GoldEquipRefineData refineA = GoldEquipRefineData.Parser.ParseFrom(goldEquipRefineAttri);
        foreach (PerEntry keyVal in refineA.OldRefine.Attrs)
        {
            attrData.Add(keyVal.Key, keyVal.Val);
        }
        return attrData;
    }
    /// <summary>
    /// 获得挑战装备洗练前的属性
    /// </summary>
    public Dictionary<int, PerEntry> GetChallengerEquipRefineOldAttrData()
    {
        // Keyed by position in OldRefine.Attrs, so repeated attribute keys do not collide. An
        // empty dictionary means no data or no old side.
        Dictionary<int, PerEntry> ret = new Dictionary<int, PerEntry>();
        byte[] data = GetBytesValue(PropCode.Attr_ChallengerEquipRefineAttrData);
        if (data.Length == 0)
        {
            return ret;
        }
        ChallengerEquipRefineData refineA = ChallengerEquipRefineData.Parser.ParseFrom(data);
        if (refineA.OldRefine != null)
        {
            for (int j = 0; j < refineA.OldRefine.Attrs.Count; j++)
            {
                ret.Add(j, refineA.OldRefine.Attrs[j]);
            }
        }
        return ret;
    }
    
    /// <summary>
    /// 获得金装洗练后的属性
    /// </summary>
    public Dictionary<int, int> GetGoldEquipRefineNewAttrData()
    {
        Dictionary<int, int> attrData = new Dictionary<int, int>();
        byte[] goldEquipRefineAttri = GetBytesValue(PropCode.Attr_GoldEquipRefineAttrData);
        if (goldEquipRefineAttri.Length == 0)
        {
            return attrData;
        }
        GoldEquipRefineData refineA = GoldEquipRefineData.Parser.ParseFrom(goldEquipRefineAttri);
        foreach (PerEntry keyVal in refineA.NewRefine.Attrs)
        {
            attrData.Add(keyVal.Key, keyVal.Val);
        }
        return attrData;
    }
    /// <summary>
    /// 获得挑战装备洗练后的属性
    /// </summary>
    public Dictionary<int, PerEntry> GetChallengerEquipRefineNewAttrData()
    {
        // Same position-keyed layout as the old-side method, but for NewRefine.
        Dictionary<int, PerEntry> ret = new Dictionary<int, PerEntry>();
        byte[] data = GetBytesValue(PropCode.Attr_ChallengerEquipRefineAttrData);
        if (data.Length == 0)
        {
            return ret;
        }
        ChallengerEquipRefineData refineA = ChallengerEquipRefineData.Parser.ParseFrom(data);
        if (refineA.NewRefine != null)
        {
            for (int j = 0; j < refineA.NewRefine.Attrs.Count; j++)
            {
                ret.Add(j, refineA.NewRefine.Attrs[j]);
            }
        }
        return ret;
    }
    /// <summary>
    /// 获得金装洗练前属性评分
    /// </summary>
    /// <returns></returns>
    public int GetGoldEquipRefineOldAttrPower()
    {
        // Looks up each old refine entry in the attribute table with type 2 and scores the result
        // with job 0.
        Dictionary<int, int> oldRefineAttriData = GetGoldEquipRefineOldAttrData();
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        foreach (var keyVal in oldRefineAttriData)
        {
            var type = 2;
            // The id combines type, grade, attribute key and level, so the same key at another
            // level maps to another row.
            var id = GoldEquipAttributeDatabaseDao.ConvertId(type, grade, keyVal.Key,keyVal.Value);
            GoldEquipAttributeDatabaseMeta data = DaoManager.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as GoldEquipAttributeDatabaseMeta;
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int propVal = int.Parse(attribute[1]);
            allPropDic.Add(propkey, propVal);
        }
        int score = Singleton<EquipModel>.Instance.GetScore(allPropDic, 0, 1f);
        return score;
    }

    /// <summary>
    /// Looks up each entry's key and level with type 2. Entries that resolve to the same property
    /// code are summed before scoring.
    /// </summary>
    public int GetChallengerEquipRefineOldAttrPower()
    {
        var oldRefineAttriData = GetChallengerEquipRefineOldAttrData();
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        foreach (var keyVal in oldRefineAttriData)
        {
            var type = 2;
            var id = ChallengerEquipAttrDbDao.ConvertId(type, keyVal.Value.Key, keyVal.Value.Val);
            ChallengerEquipAttrDbMeta data = DaoManager.Instance.Query(DBName.ChallengerEquipAttrDbDB, id) as ChallengerEquipAttrDbMeta;
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int propVal = int.Parse(attribute[1]);
            // For example, two entries resolving to code 5 with values 100 and 50 are scored as
            // 5:150.
            if (allPropDic.TryGetValue(propkey ,out int curVal) )
            {
                allPropDic[propkey] = curVal + propVal;
            }
            else
            {
                allPropDic.Add(propkey, propVal);
            }
        }
        int score = Singleton<EquipModel>.Instance.GetScore(allPropDic, 0, 1f);
        return score;
    }

    /// <summary>
    /// 获得住特器洗练属性 老星级
    /// </summary>
    /// <returns></returns>
    public int GetChallengerEquipRefineOldStarNum()
    {
        // The star count is the plain sum of each old entry's Val. For example, levels 2, 3 and 1
        // give 6.
        var oldRefineAttriData = GetChallengerEquipRefineOldAttrData();
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        int starNum = 0;
        foreach (var keyVal in oldRefineAttriData)
        {
            starNum += keyVal.Value.Val;
        }
        return starNum;
    }

    /// <summary>
    /// 获得金装洗练后属性评分
    /// </summary>
    /// <returns></returns>
    public int GetGoldEquipRefineNewAttrPower()
    {
        // Same as the old-side gold power, but reads the post-refine attributes.
        Dictionary<int, int> newRefineAttriData = GetGoldEquipRefineNewAttrData();
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        foreach (var keyVal in newRefineAttriData)
        {
            var type = 2;
            var id = GoldEquipAttributeDatabaseDao.ConvertId(type,grade, keyVal.Key,keyVal.Value);
            GoldEquipAttributeDatabaseMeta data = DaoManager.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as GoldEquipAttributeDatabaseMeta;
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int propVal = int.Parse(attribute[1]);
            allPropDic.Add(propkey, propVal);
        }
        int score = Singleton<EquipModel>.Instance.GetScore(allPropDic, 0, 1f);
        return score;
    }
    
    /// <summary>
    /// New-side counterpart of the challenger refine power. It also sums repeated property codes.
    /// </summary>
    public int GetChallengerEquipRefineNewAttrPower()
    {
        var dic = GetChallengerEquipRefineNewAttrData();
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        foreach (var keyVal in dic)
        {
            var type = 2;
            var id = ChallengerEquipAttrDbDao.ConvertId(type, keyVal.Value.Key, keyVal.Value.Val);
            ChallengerEquipAttrDbMeta data = DaoManager.Instance.Query(DBName.ChallengerEquipAttrDbDB, id) as ChallengerEquipAttrDbMeta;
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int propVal = int.Parse(attribute[1]);
            if (allPropDic.TryGetValue(propkey ,out int curVal) )
            {
                allPropDic[propkey] = curVal + propVal;
            }
            else
            {
                allPropDic.Add(propkey, propVal);
            }
        }
        int score = Singleton<EquipModel>.Instance.GetScore(allPropDic, 0, 1f);
        return score;
    }
    
    /// <summary>
    /// 获得住特器洗练属性 新星级
    /// </summary>
    /// <returns></returns>
    public int GetChallengerEquipRefineNewStarNum()
    {
        // Sums each new entry's Val, like the old-side star count.
        var dic = GetChallengerEquipRefineNewAttrData();
        Dictionary<int, int> allPropDic = new Dictionary<int, int>();
        var grade = GetEquipMeta().Grade;
        int starNum = 0;
        foreach (var keyVal in dic)
        {
            starNum += keyVal.Value.Val;
        }
        return starNum;
    }
    /// <summary>
    /// 获得解析好的觉醒词缀属性列表
    /// </summary>
    /// <returns></returns>
    public List<GoldEquipAwakePropData> GetGoldEquipAwakePropDataList()
    {
        // Builds one display entry per awaken attribute, holding the current value and the value
        // at the row's own LvMax for comparison.
        var dic = GetGoldEquipAwakenAttrData();
        List<GoldEquipAwakePropData> retList = new List<GoldEquipAwakePropData>();
        var grade = GetEquipMeta().Grade;

        foreach (var keyVal in dic)
        {
            var type = 1;
            var id = GoldEquipAttributeDatabaseDao.ConvertId(type, grade, keyVal.Key,keyVal.Value);
            GoldEquipAttributeDatabaseMeta data = DaoManager.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as GoldEquipAttributeDatabaseMeta;

            
            // The maximum row shares the type, grade and key with the current row. Only the level
            // is replaced by LvMax from the current row.
            var maxId = GoldEquipAttributeDatabaseDao.ConvertId(type, grade, keyVal.Key,data.LvMax);
            GoldEquipAttributeDatabaseMeta maxData = DaoManager.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, maxId) as GoldEquipAttributeDatabaseMeta;

            GoldEquipAwakePropData goldEquipAwakePropData = new GoldEquipAwakePropData();
            int propLv = keyVal.Value;
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int nowPropVal = int.Parse(attribute[1]);
            string[] maxAttribute = maxData.Attribute.Split(":");
            int maxPropVal = int.Parse(maxAttribute[1]);
            
            // The display row is keyed by the property code parsed from Attribute. It supplies the
            // name, the value format and the sort order.
            AttributeDisplayMeta display = DaoManager.Instance.Query(DBName.AttributeDisplayDB, propkey) as AttributeDisplayMeta;

            goldEquipAwakePropData.PropCode = propkey;
            goldEquipAwakePropData.PropLv = propLv;
            goldEquipAwakePropData.PropName = display.Display;
            // PropNow is the formatted value, and PropNowVal and PropMaxVal keep the raw integers.
            goldEquipAwakePropData.PropNow = ToolManager.Instance.GetPropValueById(display.Attribute,nowPropVal);
            goldEquipAwakePropData.PropNowVal = nowPropVal;
            goldEquipAwakePropData.PropMaxVal = maxPropVal;
            goldEquipAwakePropData.Order = display.Order;
            retList.Add(goldEquipAwakePropData);
        }

        return retList;
    }
    
    /// <summary>
    /// 获得解析好的觉醒词缀属性列表
    /// </summary>
    /// <returns></returns>
    public List<GoldEquipAwakePropData> GetChallengerEquipAwakePropDataList()
    {
        // Challenger counterpart of the gold list. The maximum level comes from the grade's LvMax
        // rather than from the attribute row.
        var dic = GetChallengerEquipAwakenAttrData();
        List<GoldEquipAwakePropData> retList = new List<GoldEquipAwakePropData>();
        var grade = GetEquipMeta().Grade;

        foreach (var keyVal in dic)
        {
            var type = 1;
            var id = ChallengerEquipAttrDbDao.ConvertId(type, keyVal.Key,keyVal.Value);
            ChallengerEquipAttrDbMeta data = DaoManager.Instance.Query(DBName.ChallengerEquipAttrDbDB, id) as ChallengerEquipAttrDbMeta;

            
            // LvMax belongs to the equipment grade, so every attribute on this item is compared
            // against the same top level.
            ChallengerEquipGradeMeta _cMeta =  Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
            int lvMax = _cMeta.LvMax;
            var maxId = ChallengerEquipAttrDbDao.ConvertId(type, keyVal.Key,lvMax);
            ChallengerEquipAttrDbMeta maxData = DaoManager.Instance.Query(DBName.ChallengerEquipAttrDbDB, maxId) as ChallengerEquipAttrDbMeta;

            GoldEquipAwakePropData propData = new GoldEquipAwakePropData();
            int propLv = keyVal.Value;
            string[] attribute = data.Attribute.Split(":");
            int propkey = int.Parse(attribute[0]);
            int nowPropVal = int.Parse(attribute[1]);
            string[] maxAttribute = maxData.Attribute.Split(":");
            int maxPropVal = int.Parse(maxAttribute[1]);
            
            AttributeDisplayMeta display = DaoManager.Instance.Query(DBName.AttributeDisplayDB, propkey) as AttributeDisplayMeta;

            propData.PropCode = propkey;
            propData.PropLv = propLv;
            propData.PropName = display.Display;
            propData.PropNow = ToolManager.Instance.GetPropValueById(display.Attribute,nowPropVal);
            propData.PropNowVal = nowPropVal;
            propData.PropMaxVal = maxPropVal;
            propData.Order = display.Order;
            retList.Add(propData);
        }

        return retList;
    }

    /// <summary>
    /// 设置玩家装备详细信息，主要是用于金装部分
    /// </summary>
    /// <param name="playerDetailInfo"></param>
    public void SetPlayerDetailInfo(PlayerDetailInfo playerDetailInfo)
    {
        // Pass null to return to the local hero's data. The cached _score is not cleared here.
        _playerDetailInfo = playerDetailInfo;
    }
        
    public PlayerDetailInfo GetPlayerDetailInfo()
    {
        return _playerDetailInfo;
    }
    
    public int GetWingEquipStar()
    {
        // Wing stars use Attr_StarLevel, a different property from the awaken star in Attr_Star.
        return (int)GetIntValue(PropCode.Attr_StarLevel);
    }
}
