/*
 * Holds the client-side wardrobe state: a catalogue of fashion entries built from the fashion
 * table and keyed by item index, the server's lists of owned and mannequin-worn fashions, the
 * shine value and level, and the wardrobe's fashion items keyed by object id. InitFashionList
 * builds the catalogue. Catalogue lookups such as GetFashionDataById, TryFashion and
 * SetFashionPosNum only work after it has run; Init runs it once and Clear rebuilds it. Server
 * messages arrive through UpdateDressRoomData, UpdateShineValue and UpdateShineLevel, which
 * broadcast UI events and refresh red points. Try-on writes the hero's try-on properties and flips
 * isTry flags on catalogue entries. The red-point callbacks registered in Init read the shine
 * state and the owned list.
 */
using System;
using System.Collections.Generic;
using NetCmd;

public class WardrobeModel : Singleton<WardrobeModel>
{
    /// <summary>
    /// Set by InitFashionList, so Init builds the catalogue only on its first call; Clear rebuilds
    /// it without checking this flag.
    /// </summary>
    private bool _isInitDictFashionData;
    /// <summary>
    /// Shine level from the server; the shine methods below also use it as a row index into the
    /// shine reward table.
    /// </summary>
    private int _shineLevel;
    private int _shineValue;

    /// <summary>
    /// Worn-fashion hero properties, one per slot; RevertAllTry reads each one to mark what is
    /// currently worn as tried on.
    /// </summary>
    public static readonly List<PropCode> FashionAttrs = new List<PropCode>()
    {
        PropCode.Attr_FashionWeaponID,
        PropCode.Attr_FashionTotalBodyID,
        PropCode.Attr_FashionHelmID,
        PropCode.Attr_FashionChestID,
        PropCode.Attr_FashionPantsID,
        PropCode.Attr_FashionHandID,
        PropCode.Attr_FashionBootsID,
        PropCode.Attr_FashionEffectID,
        PropCode.Attr_FashionBackID
    };

    /// <summary>
    /// Try-on counterparts of FashionAttrs in the same slot order; GetTryFashionPropCodeByApprType
    /// also maps effect slots that this list leaves out.
    /// </summary>
    public static readonly List<PropCode> TryFashionAttrs = new List<PropCode>()
    {
        PropCode.Attr_Try_FashionWeaponID,
        PropCode.Attr_Try_FashionTotalBodyID,
        PropCode.Attr_Try_FashionHelmID,
        PropCode.Attr_Try_FashionChestID,
        PropCode.Attr_Try_FashionPantsID,
        PropCode.Attr_Try_FashionHandID,
        PropCode.Attr_Try_FashionBootsID,
        PropCode.Attr_Try_FashionEffectID,
        PropCode.Attr_Try_FashionBackID
    };

    /// <summary>
    /// Fashion items in the wardrobe by object id; AddFashionItem fills it and InitFashionList
    /// empties it.
    /// </summary>
    private Dictionary<uint, ItemPropertyData> _dictFashionItemPropertyData = new Dictionary<uint, ItemPropertyData>();
    /// <summary>
    /// Catalogue by item index; GetFashionDataById indexes it directly, so an id missing here
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, FashionData> _dictFashionData = new Dictionary<int, FashionData>();
    /// <summary>
    /// The same entries as the dictionary, in table order, used for slot filtering and for
    /// resetting flags across all fashions.
    /// </summary>
    private List<FashionData> _listFashionData = new List<FashionData>();

    /// <summary>
    /// Item indexes currently shown on the mannequin, replaced as a whole by each
    /// UpdateDressRoomData.
    /// </summary>
    private List<int> _dressApprData = new List<int>();
    /// <summary>
    /// Item indexes of owned fashions from the same message; IsDressRoom searches it linearly.
    /// </summary>
    private List<int> _dressRoomData = new List<int>();

    public override void Dispose()
    {
    }

    /// <summary>
    /// 战斗结束重置数据，防止有斗中使用时装导致报错
    /// </summary>
    public void Clear()
    {
        _dressRoomData.Clear();
        _dressApprData.Clear();
        _listFashionData.Clear();
        _dictFashionData.Clear();
        _dictFashionItemPropertyData.Clear();
        // Creates new FashionData objects, so any try-on flag or bag and wardrobe link held on the
        // old objects is dropped.
        InitFashionList();
    }

    #region 道具

    public void AddFashionItem(ObjProperty objProp)
    {
        // Dictionary.Add throws ArgumentException when the object id is already present, so a
        // repeated add stops before the catalogue entry is linked.
        ItemPropertyData item = new ItemPropertyData(objProp.Objprops, objProp.ObjID);
        _dictFashionItemPropertyData.Add(item.ObjId, item);
        // Links the item to its catalogue entry as the wardrobe copy; SetFashionPosNum ignores it
        // unless the id is catalogued and the kind is CLOTHING.
        SetFashionPosNum(EnumFashionPosType.Wardrobe, false, item);
    }

    public void RemoveFashionItem(uint objId)
    {
        // Unknown object ids are ignored.
        if (!_dictFashionItemPropertyData.ContainsKey(objId))
        {
            return;
        }

        ItemPropertyData item = _dictFashionItemPropertyData[objId];
        _dictFashionItemPropertyData.Remove(objId);
        // Clears the wardrobe link on the catalogue entry that shares the removed item's item id.
        SetFashionPosNum(EnumFashionPosType.Wardrobe, true, item);
    }

    #endregion

    public List<FashionData> GetFashionClassifyList(EnumJob job, EnumApprType fashionType)
    {
        List<FashionData> showFashionList = new List<FashionData>();
        // Keeps only entries whose required job and equip slot both match, then orders them with
        // SortClassifyTable so owned fashions come first.
        for (int i = 0, iMax = _listFashionData.Count; i < iMax; i++)
        {
            if (_listFashionData[i].fashionMeta.NeedJob == job && _listFashionData[i].fashionMeta.EquipPos == fashionType)
            {
                showFashionList.Add(_listFashionData[i]);
            }
        }

        // 拥有>装备中>背包中
        showFashionList.Sort(SortClassifyTable);
        return showFashionList;
    }

    /// <summary>
    /// 自定义排序函数
    /// </summary>
    private int SortClassifyTable(FashionData x, FashionData y)
    {
        // Each side gets a score: 10000 if owned, plus 100 if it is in the wardrobe, or else 10 if
        // it is in the bag; the higher score sorts first.
        int xItemIdx = x.itemMeta.ItemIdx;
        int yItemIdx = y.itemMeta.ItemIdx;
        int xSortNum = 0;
        int ySortNum = 0;

        if (IsDressRoom(xItemIdx))
        {
            xSortNum = 10000;
        }

        if (IsDressRoom(yItemIdx))
        {
            ySortNum = 10000;
        }

        if (x.isInWardrobe)
        {
            xSortNum += 100;
        }
        else if (x.isInBag)
        {
            xSortNum += 10;
        }

        if (y.isInWardrobe)
        {
            ySortNum += 100;
        }
        else if (y.isInBag)
        {
            ySortNum += 10;
        }

        // Example: an owned fashion in the wardrobe scores 10100 and an unowned one in the bag
        // scores 10, so x sorts first with -1; equal scores fall back to ascending item index.
        if (xSortNum == ySortNum)
        {
            if (xItemIdx < yItemIdx)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else if (xSortNum > ySortNum)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// 根据部位类型获取试穿属性列表
    /// </summary>
    private PropCode GetTryFashionPropCodeByApprType(EnumApprType apprType)
    {
        // Slots not listed here map to PropCode.None.
        switch (apprType)
        {
            case EnumApprType.TotalBody:
                return PropCode.Attr_Try_FashionTotalBodyID;
            case EnumApprType.Helm:
                return PropCode.Attr_Try_FashionHelmID;
            case EnumApprType.Chest:
                return PropCode.Attr_Try_FashionChestID;
            case EnumApprType.Hand:
                return PropCode.Attr_Try_FashionHandID;
            case EnumApprType.Pants:
                return PropCode.Attr_Try_FashionPantsID;
            case EnumApprType.Boots:
                return PropCode.Attr_Try_FashionBootsID;
            case EnumApprType.Weapon:
                return PropCode.Attr_Try_FashionWeaponID;
            case EnumApprType.Effect:
                return PropCode.Attr_Try_FashionEffectID;
            case EnumApprType.TotalEffect:
                return PropCode.Attr_Try_FashionTotalEffectID;
            case EnumApprType.HelmEffect:
                return PropCode.Attr_Try_FashionHelmEffectID;
            case EnumApprType.ChestEffect:
                return PropCode.Attr_Try_FashionChestEffectID;
            case EnumApprType.RightHandEffect:
                return PropCode.Attr_Try_FashionRightHandEffectID;
            case EnumApprType.LeftHandEffect:
                return PropCode.Attr_Try_FashionLeftHandEffectID;
            case EnumApprType.RightBootsEffect:
                return PropCode.Attr_Try_FashionRightBootsEffectID;
            case EnumApprType.LeftBootsEffect:
                return PropCode.Attr_Try_FashionLeftBootsEffectID;
            case EnumApprType.Back:
                return PropCode.Attr_Try_FashionBackID;
            default:
                return PropCode.None;
        }
    }

    /// <summary>
    /// 关闭试穿
    /// </summary>
    public void RevertAllTry()
    {
        //先把已穿戴的设置为试穿
        for (int i = 0, iMax = _listFashionData.Count; i < iMax; i++)
        {
            // Clears every try-on flag, then re-marks only the fashions the hero actually wears.
            _listFashionData[i].isTry = false;
        }

        PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
        for (int i = 0, iMax = FashionAttrs.Count; i < iMax; i++)
        {
            // A positive value means the slot is worn; its catalogue entry is looked up directly,
            // so a worn id that is not catalogued throws.
            int itemId = (int)heroData.GetIntValue(FashionAttrs[i]);
            if (itemId > 0)
            {
                GetFashionDataById(itemId).isTry = true;
            }
        }
    }

    /// <summary>
    /// 时装试穿
    /// </summary>
    public void TryFashion(FashionData fashionData)
    {
        PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
        // Writes the chosen item index into the try-on property for this fashion's slot.
        heroData.SetIntValue(GetTryFashionPropCodeByApprType(fashionData.fashionMeta.EquipPos), fashionData.fashionMeta.ItemIdx);

        //把穿戴的时装替换为试穿
        for (int i = 0, iMax = _listFashionData.Count; i < iMax; i++)
        {
            // Leaves at most this one entry flagged in its slot: every entry for the same slot is
            // unflagged before this one is set.
            if (_listFashionData[i].fashionMeta.EquipPos == fashionData.fashionMeta.EquipPos)
            {
                _listFashionData[i].isTry = false;
            }
        }

        fashionData.isTry = true;

        //处理时装衣橱中的遮挡
        if (fashionData.fashionMeta.CoverPos.Count > 0)
        {
            // Clears try-ons in the slots this fashion covers. For example, if CoverPos lists Helm
            // and Chest, a tried helm or chest is zeroed and its entries are unflagged.
            for (int i = 0, iMax = fashionData.fashionMeta.CoverPos.Count; i < iMax; i++)
            {
                EnumApprType apprType = fashionData.fashionMeta.CoverPos[i];
                PropCode propertyType = GetTryFashionPropCodeByApprType(apprType);
                // Covered slots with no try-on value are left as they are, isTry flags included.
                if (heroData.GetIntValue(propertyType) > 0)
                {
                    heroData.SetIntValue(propertyType, 0);
                    //把穿戴的时装替换为试穿
                    for (int j = 0, jMax = _listFashionData.Count; j < jMax; j++)
                    {
                        if (_listFashionData[j].fashionMeta.EquipPos == apprType)
                        {
                            _listFashionData[j].isTry = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 时装试穿取消
    /// </summary>
    public void CancelTryFashion(FashionData fashionData)
    {
        PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;

        // Only this slot's property and this entry's flag are reset; covered slots that TryFashion
        // cleared stay cleared.
        heroData.SetIntValue(GetTryFashionPropCodeByApprType(fashionData.fashionMeta.EquipPos), 0);

        fashionData.isTry = false;
    }

    public override void Init()
    {
        if (!_isInitDictFashionData)
        {
            InitFashionList();
        }

        // Registers the callbacks RedManager uses to decide the wardrobe and wardrobe level-up red
        // points.
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.Wardrobe, UpdateWardrobeRed,
            EnumFunctionId.Wardobe);

        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.WardrobeLevelUp, UpateWardrobeLevelUp,
            EnumFunctionId.Wardobe);

        //刷新红点
        HashSet<int> itemIds = new HashSet<int>();
        // Gathers every item index in the fashion table and hands the set to RedManager under the
        // Wardrobe red type.
        List<IMeta> fashionMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionDB);
        for (int i = 0; i < fashionMetas.Count; i++)
        {
            FashionMeta fashionObj = fashionMetas[i] as FashionMeta;
            itemIds.Add(fashionObj.ItemIdx);
        }
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(EnumRedType.Wardrobe, itemIds);
    }

    public Dictionary<uint, ItemPropertyData> GetFashionArray()
    {
        // Returns the live dictionary, not a copy, so callers see later adds and removes.
        return _dictFashionItemPropertyData;
    }

    /// <summary>
    /// 获取闪耀值
    /// </summary>
    public int GetShineValue()
    {
        return _shineValue;
    }

    /// <summary>
    /// 获取闪耀等级
    /// </summary>
    public int GetShineLevel()
    {
        return _shineLevel;
    }

    /// <summary>
    /// 获取下一级所需闪耀值
    /// </summary>
    public int GetNextShineLevelShineValue()
    {
        // Level 0 reads row 0, a level at or past the row count reads the last row, and any other
        // level reads row _shineLevel, one past the current level's row _shineLevel-1. Example
        // with 3 rows: level 1 reads row 1 and level 3 reads row 2. An empty table returns 0.
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionShinerewardDB);
        if (metas.Count > 0)
        {
            if (_shineLevel <= 0)
            {
                FashionShinerewardMeta meta = metas[0] as FashionShinerewardMeta;
                return meta.Shinedemand;
            }

            if (metas.Count <= _shineLevel)
            {
                FashionShinerewardMeta meta = metas[metas.Count - 1] as FashionShinerewardMeta;
                return meta.Shinedemand;
            }

            FashionShinerewardMeta nextMeta = metas[_shineLevel] as FashionShinerewardMeta;
            return nextMeta.Shinedemand;
        }
        return 0;
    }

    public bool GetShineIsMax()
    {
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionShinerewardDB);
        // Max means the level has reached the number of reward rows; with an empty table it is
        // never max.
        if (metas.Count > 0 && metas.Count <= _shineLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取当前等级所需闪耀值
    /// </summary>
    public int GetShineLevelShineValue()
    {
        // Threshold already reached: 0 at level 0, otherwise row _shineLevel-1, capped at the last
        // row.
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionShinerewardDB);
        if (_shineLevel <= 0)
        {
            return 0;
        }
        else if (_shineLevel >= metas.Count)
        {
            FashionShinerewardMeta meta = metas[metas.Count - 1] as FashionShinerewardMeta;
            return meta.Shinedemand;
        }
        else
        {
            FashionShinerewardMeta meta = metas[_shineLevel-1] as FashionShinerewardMeta;
            return meta.Shinedemand;
        }
    }

    // 判断是否是人体模特身上穿着的装扮
    public bool IsFashionDress(int itemId)
    {
        // Linear search over the mannequin list.
        for (int i = 0; i < _dressApprData.Count; i++)
        {
            if (itemId == _dressApprData[i])
            {
                return true;
            }
        }
        return false;
    }

    // 获得有穿着的装扮的数量
    public int DressApprCount()
    {
        return _dressApprData.Count;
    }

    // 判断时装是否拥有
    public bool IsDressRoom(int itemId)
    {
        for (int i = 0; i < _dressRoomData.Count; i++)
        {
            if (itemId == _dressRoomData[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据Id获得时装
    /// </summary>
    public FashionData GetFashionDataById(int itemId)
    {
        // Indexes the dictionary directly, so an unknown id throws instead of returning null.
        return _dictFashionData[itemId];
    }

    /// <summary>
    /// 1.衣橱闪耀值
    /// message DressRoomData
    /// </summary>
    public void UpdateShineValue(NetCmd.DressRoomData proto)
    {
        // Messages with Shine 0 or below are ignored entirely, level included.
        if (proto.Shine > 0)
        {
            _shineLevel = proto.Shinelevel;
            _shineValue = proto.Shine;

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WARDROBEVIEW_REFRESHINEVALUE);
            CheckIsHaveWardrobeLevelUpRed();
        }
    }

    /// <summary>
    /// 收到时装升级
    /// </summary>
    public void UpdateShineLevel(NetCmd.ShineUpLv proto)
    {
        if (proto.Res == 0)
        {
            // Only a success result (Res 0) changes the level; the shine value is left unchanged.
            _shineLevel = proto.Level;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WARDROBEVIEW_REFRESHINEVALUE);
            CheckIsHaveWardrobeLevelUpRed();
        }
    }

    /// <summary>
    /// 1.衣橱时装数据
    /// message DressRoomData
    /// </summary>
    public void UpdateDressRoomData(NetCmd.DressRoomData proto)
    {
        // Shine state is applied first, under its own Shine > 0 rule.
        UpdateShineValue(proto);
        if (null != proto)
        {
            //已获得的时装列表
            _dressRoomData.Clear();
            // The owned list is replaced, not merged.
            for (int i = 0; i < proto.List.Count; i++)
            {
                _dressRoomData.Add(proto.List[i].Idx);
            }

            //穿着中的装扮列表
            _dressApprData.Clear();
            for (int i = 0; i < proto.Apprlist.Count; i++)
            {
                _dressApprData.Add(proto.Apprlist[i].Idx);
            }

            //有时装时刷一下
            if (proto.List.Count > 0)
            {
                // The broadcast and the wardrobe red-point refresh only run when the owned list is
                // non-empty.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.CLOTHING_ENCHANT_RED);
                CheckIsHaveWardrobeRed();
            }
        }
    }

    /// <summary>
    /// 衣橱更新
    /// </summary>
    public void UpdateDressApprData(NetCmd.SaveDressAppr proto)
    {
        // Only success broadcasts; no local list is changed here.
        if (proto.Res == 0) //更新成功
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WARDROBEVIEW_REFRESHDATA, null);
        }
    }

    /// <summary>
    /// 1.更新时装列表
    /// </summary>
    public void InitFashionList()
    {
        // Set before building, so a rebuild through Clear also marks the catalogue as initialised.
        _isInitDictFashionData = true;

        _dictFashionData.Clear();
        _listFashionData.Clear();
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionDB);
        for (int i = 0, iMax = metas.Count; i < iMax; i++)
        {
            FashionData fashionData = new FashionData(metas[i] as FashionMeta);
            // A duplicate item index makes Dictionary.Add throw; the catch logs it and skips the
            // list add, so the first row for that index wins.
            try
            {
                _dictFashionData.Add(fashionData.itemMeta.ItemIdx, fashionData);
                _listFashionData.Add(fashionData);
            }
            catch (Exception)
            {
                UnityEngine.Debug.LogError($"初始化时装异常 时装道具id{fashionData.fashionMeta.ItemIdx} 道具id {fashionData.itemMeta.ItemIdx}");
            }
        }
        
        // The wardrobe item dictionary is emptied too, so wardrobe items must come back through
        // AddFashionItem after a rebuild.
        _dictFashionItemPropertyData.Clear();
    }

    public void SetFashionPosNum(EnumFashionPosType posType, bool isRemove, ItemPropertyData item)
    {
        // Does nothing, and broadcasts nothing, unless the item id is in the catalogue and the
        // item kind is CLOTHING. Bag items are added to or removed from the entry, while the
        // wardrobe holds one item that is set or nulled.
        int itemId = item.GetItemId();
        if (_dictFashionData.ContainsKey(itemId) && item.GetItemKind() == EnumItemKind.CLOTHING)
        {
            FashionData fashionData = _dictFashionData[itemId];
            if (posType == EnumFashionPosType.Bag)
            {
                if (isRemove)
                {
                    fashionData.RemoveItemDataInBag(item);
                }
                else
                {
                    fashionData.AddItemDataInBag(item);
                }
            }
            else if (posType == EnumFashionPosType.Wardrobe)
            {
                if (isRemove)
                {
                    fashionData.SetItemDataInWardrobe(null);
                }
                else
                {
                    fashionData.SetItemDataInWardrobe(item);
                }
            }
            // 通知界面有小变化
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WARDROBEVIEW_REFRESHDATA);
        }
    }

    /// <summary>
    /// 时装更新
    /// </summary>
    public void DoRefreshItemDress()
    {
        bool isRefresh = false;
        // Stops at the first expired owned fashion and sends a single refresh request.
        for (int i = 0; i < _dressRoomData.Count; i++)
        {
            FashionData fashionData = GetFashionDataById(_dressRoomData[i]);
            if (fashionData != null)
            {
                int expirationDate = fashionData.GetExpirationDate();
                // -1 means the fashion never expires.
                if (expirationDate != -1)
                {
                    int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
                    // Expired once the expiry time is earlier than now. Example: expiry 1000 at
                    // now 1000 gives 1 and is kept; at now 1001 it gives 0 and triggers the
                    // refresh.
                    if (expirationDate - curTime + 1 <= 0)
                    {
                        isRefresh = true;
                        break;
                    }
                }
            }
        }

        if (isRefresh)
        {
            Singleton<ItemModule>.Instance.SendDressRefreshItemDress();
        }
    }

    /// <summary>
    /// 检测衣橱升级红点
    /// </summary>
    public void CheckIsHaveWardrobeLevelUpRed()
    {
        // Signals RedManager for the level-up red type, whose callback UpateWardrobeLevelUp was
        // registered in Init.
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.WardrobeLevelUp);
    }

    /// <summary>
    /// 检测衣橱红点
    /// </summary>
    public void CheckIsHaveWardrobeRed()
    {
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.Wardrobe);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.CLOTHING_ENCHANT_RED);
    }

    /// <summary>
    /// 返回衣橱是否可升级
    /// </summary>
    private bool UpateWardrobeLevelUp()
    {
        //还是满级，不可升级
        int nowShineLevelShineValue = GetShineLevelShineValue();
        // Example with thresholds 100 and 250 at level 1: the current threshold is 100 and the
        // next is 250, so 150 is needed; shine 260 gives progress 160 and returns true.
        int needShineValue = GetNextShineLevelShineValue() - nowShineLevelShineValue;
        if (GetShineIsMax())
            return false;

        int value = _shineValue - nowShineLevelShineValue;
        
        // Zero progress since the current threshold never counts as upgradable.
        if (value == 0)
            return false;

        if (value < needShineValue)
            return false;

        return true;
    }

    /// <summary>
    /// 返回有时装没收集到矿
    /// </summary>
    private bool UpdateWardrobeRed()
    {
        //搜索道具列表是否有时装，但是没有添加到衣橱list中的，显示小红点
        for (int i = 0, iMax = _listFashionData.Count; i < iMax; i++)
        {
            // Shows the red point when some catalogued fashion is not yet owned but
            // ItemModel.CheckItemCount(id, 1, false) is true for it.
            if (!IsDressRoom(_listFashionData[i].itemMeta.ItemIdx) &&
                Singleton<ItemModel>.Instance.CheckItemCount(_listFashionData[i].itemMeta.ItemIdx, 1, false))
            {
                return true;
            }
        }

        return false;
    }
}
