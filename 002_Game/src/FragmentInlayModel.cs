/*
 * Keeps the client-side state for fragment inlaying on equipment and accessory positions: the
 * refining level and value for each type, the hole unlock and inlay maps for each position, and a
 * separate bag of fragment items. Server responses come in through the On... network handlers,
 * which overwrite that state, broadcast UI events through UIMgr and then recompute red points. Bag
 * pages and item add, remove and property updates come in through SetBagData, AddBagItem,
 * RemoveBagItem and SetBagItemProp. Property bonuses are found by parsing each inlaid item's
 * TypeValue into type, level and points, summing points per type, capping the sum by the refining
 * PointLimit and matching it against the sorted FragmentPropertyMeta thresholds. Init must run
 * before any property lookup, and the tip-panel flows stash a pending context in fields that the
 * matching Opt... call reads and then resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 碎片镶嵌系统数据层
/// </summary>
public class FragmentInlayModel : Singleton<FragmentInlayModel>
{
    /// <summary>
    /// The integer values are compared directly with the Type column of hole, composite, upgrade
    /// and item rows and with the keys of the server TypeMap, so they must stay in step with that
    /// data.
    /// </summary>
    public enum PosType
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,

        /// <summary>
        /// 装备类
        /// </summary>
        Equip = 1,
        /// <summary>
        /// 装饰类
        /// </summary>
        Accessory = 2,
    }

    // 显示的装备位置
    private static readonly List<EnumEquipPos> ShowEquipPos = new List<EnumEquipPos>()
    {
        EnumEquipPos.Helm, EnumEquipPos.Shoulder, EnumEquipPos.Shirt
        , EnumEquipPos.Chest, EnumEquipPos.Weapon, EnumEquipPos.Hand
        , EnumEquipPos.Belt, EnumEquipPos.Boots, EnumEquipPos.Pants
    };
    private static readonly List<EnumEquipPos> ShowAccessoryPos = new List<EnumEquipPos>()
    {
        EnumEquipPos.Necklace, EnumEquipPos.Ring, EnumEquipPos.Ring2
    };
    /// <summary>
    /// Only Equip and Accessory are keys, so an indexer lookup such as ShowPosType[posType] in
    /// GetTypePValue or GetTypeNextProperty throws KeyNotFoundException for PosType.All.
    /// </summary>
    public static readonly Dictionary<FragmentInlayModel.PosType, List<EnumEquipPos>> ShowPosType = new Dictionary<PosType, List<EnumEquipPos>>()
    {
        {PosType.Equip,ShowEquipPos},
        {PosType.Accessory,ShowAccessoryPos}
    };

    /// <summary>
    /// Refining level per type, as last sent by the server; a type that has never been received
    /// reads as 0 through GetRefiningLevel.
    /// </summary>
    private Dictionary<PosType, int> _dicRefiningLevel = new Dictionary<PosType, int>();
    /// <summary>
    /// Refining value per type, replaced on a full sync and on a successful hole unlock.
    /// </summary>
    private Dictionary<PosType, int> _dicRefiningValue = new Dictionary<PosType, int>();
    /// <summary>
    /// For each type, maps an equipment position number (the int of EnumEquipPos) to its hole
    /// unlock and inlay state; the whole map for a type is rebuilt by OnFragmentInlayAllData.
    /// </summary>
    private Dictionary<PosType, Dictionary<int, ClientFragmentInlayOnePosData>> _dicTypePosMap = new Dictionary<PosType, Dictionary<int, ClientFragmentInlayOnePosData>>();

    // 属性表
    private Dictionary<int, List<FragmentPropertyMeta>> _dicFragmentPropertyMeta;
    /// <summary>
    /// Keyed by property type, with each list sorted ascending by NeedPoint in Init;
    /// GetTypeProperty and GetTypeNextProperty depend on that order.
    /// </summary>
    public Dictionary<int, List<FragmentPropertyMeta>> DicFragmentPropertyMeta => _dicFragmentPropertyMeta;
    

    #region 生命周期
    /// <summary>
    /// Nothing is released here; the listeners and red point functions registered in Init stay
    /// registered.
    /// </summary>
    public override void Dispose()
    {
    }

    /// <summary>
    /// Must run before any property threshold lookup, because _dicFragmentPropertyMeta stays null
    /// until this method assigns it.
    /// </summary>
    public override void Init()
    {
        _dicFragmentPropertyMeta = new Dictionary<int, List<FragmentPropertyMeta>>();
        // Groups every FragmentPropertyDB row by its Type; the rows are cast with as, so each one
        // is expected to be a FragmentPropertyMeta.
        var listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.FragmentPropertyDB);
        for (int i = 0; i < listMeta.Count; i++)
        {
            FragmentPropertyMeta meta = listMeta[i] as FragmentPropertyMeta;
            var type = meta.Type;
            if (_dicFragmentPropertyMeta.TryGetValue(type, out var typeMetas))
            {
                typeMetas.Add(meta);
            }
            else
            {
                _dicFragmentPropertyMeta.Add(type, new List<FragmentPropertyMeta> { meta });
            }
        }

        foreach (var typeEntry in _dicFragmentPropertyMeta)
        {
            // Ascending NeedPoint order lets the forward scan in GetTypeProperty end on the
            // highest threshold reached, and the backward scan in GetTypeNextProperty end on the
            // lowest threshold not yet reached.
            typeEntry.Value.Sort((a, b) =>
            {
                return a.NeedPoint.CompareTo(b.NeedPoint);
            });
        }

        // Both bag-init events trigger a full red point recompute; fragment bag add and remove go
        // through handlers that first check the item kind.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagInit, OnUpdateRedPoint);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFragmentInlayBagInit, OnUpdateRedPoint);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFragmentInlayBagItemAdd, OnBagItemAdd);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFragmentInlayBagRemove, OnBagItemRemove);

        // FragmentInlay is tied to the FragmentInlayAdd function id, and its getter gives the same
        // answer as FragmentInlayAdd whenever that function is open.
        Singleton<RedManager>.Instance.AddRedPointFun(RedType.FragmentInlay, GetFragmentInlayRedDot, EnumFunctionId.FragmentInlayAdd);
        Singleton<RedManager>.Instance.AddRedPointFun(RedType.FragmentInlayAdd, GetFragmentInlayAddRedDot, EnumFunctionId.None);
    }

    /// <summary>
    /// Only the fragment bag is emptied; refining levels, position maps and the property table are
    /// left as they are.
    /// </summary>
    public void Clear()
    {
        _dictBagItemPropertyData.Clear();
        _listBagItemPropertyData.Clear();
    }
    #endregion

    #region 接口

    // 默认装备，配置是anypos
    public string _iconPath = "UI/FragmentPic/{0}.png";

    /// <summary>
    /// 根据配置 获得装备碎片孔未解锁的解锁花费
    /// </summary>
    /// <param name="posType"></param>
    /// <returns></returns>
    public List<FragmentHoleMeta> GetFragmentHoleCfg(PosType posType)
    {
        // Reads the whole FragmentHoleDB on every call; nothing is cached.
        List<FragmentHoleMeta> holeMetas = new List<FragmentHoleMeta>();

        var listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.FragmentHoleDB);
        for (int i = 0; i < listMeta.Count; i++)
        {
            var meta = listMeta[i] as FragmentHoleMeta;
            if (meta.Type == (int)posType)
            {
                holeMetas.Add(meta);
            }
        }

        // Sorted by Hole ascending so the red point scans walk holes front to back; for example,
        // rows with Hole 3, 1, 2 come back as 1, 2, 3.
        holeMetas.Sort((a, b) =>
        {
            return a.Hole.CompareTo(b.Hole);
        });

        return holeMetas;
    }

    /// <summary>
    /// 根据配置 获得装备碎片孔未解锁的解锁花费
    /// </summary>
    /// <param name="posType"></param>
    /// <param name="hole"></param>
    /// <returns></returns>
    public FragmentHoleMeta GetFragmentHoleCfgFroIndex(PosType posType, int hole)
    {
        // Returns the first row that matches both type and hole, or null when none matches.
        FragmentHoleMeta fragmentHoleMeta = null;
        var listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.FragmentHoleDB);
        for (int i = 0; i < listMeta.Count; i++)
        {
            var meta = listMeta[i] as FragmentHoleMeta;
            if (meta.Type == (int)posType && meta.Hole == hole)
            {
                fragmentHoleMeta = meta;
                break;
            }
        }
        return fragmentHoleMeta;
    }

    /// <summary>
    /// 得到碎片类型的配置
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public FragmentTypeMeta GetFragmentTypeMeta(int type)
    {
        FragmentTypeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.FragmentTypeDB, type, true) as FragmentTypeMeta;
        return meta;
    }

    /// <summary>
    /// 获得碎片讲食花费
    /// </summary>
    /// <returns></returns>
    public List<ItemInfo> GetFragmentRemoveCost()
    {
        List<ItemInfo> removeCost = new List<ItemInfo>();

        // The cost comes from the global FragmentRemove string and is converted to an item list on
        // every call; both the unmount dialog and its confirm callback read it.
        var globalDao = GlobalDao.GetGlobal();
        var costValue = globalDao.FragmentRemove;
        removeCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(costValue);
        return removeCost;
    }

    public List<FragmentCompositeMeta> GetFragmentCompositeMetas(PosType posType, bool needLv = false)
    {
        IEnumerable<FragmentCompositeMeta> listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.FragmentCompositeDB).OfType<FragmentCompositeMeta>();
        // Rows are filtered by posType. Without needLv, All returns every type's rows.
        if (needLv)
        {
            // With needLv, the Type filter applies even for PosType.All, so only rows whose Type
            // is 0 survive, and rows above the hero's level are dropped; for example, at hero
            // level 30 a row with NeedLv 30 is kept and a row with NeedLv 31 is not.
            int heroLevel = Singleton<HeroModel>.Instance.GetLevel();
            listMeta = listMeta.Where((FragmentCompositeMeta meta) => { return heroLevel >= meta.NeedLv && meta.Type == (int)posType; });
        }
        else if (posType != PosType.All)
        {
            listMeta = listMeta.Where((FragmentCompositeMeta meta) => { return meta.Type == (int)posType; });
        }
        
        // Highest Level comes first.
        return listMeta.OrderByDescending((FragmentCompositeMeta meta) => { return meta.Level; }).ToList();
    }

    public FragmentCompositeMeta GetFragmentCompositeMeta(PosType posType, int level)
    {
        // Returns the first composite row with the given type and level, or null.
        FragmentCompositeMeta meta = null;
        var listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.FragmentCompositeDB);
        for (int i = 0; i < listMeta.Count; i++)
        {
            var metaI = listMeta[i] as FragmentCompositeMeta;
            if (metaI.Type == (int)posType && metaI.Level == level)
            {
                meta = metaI;
                break;
            }
        }
        return meta;
    }
    #endregion


    #region 网络
    /// <summary>
    /// Full sync: for every type in the message, its level, value and position map are replaced
    /// wholesale, while types absent from the message keep their earlier data.
    /// </summary>
    public void OnFragmentInlayAllData(NetCmd.FragmentInlayAllData data)
    {
        foreach (var typeEntry in data.TypeMap)
        {
            _dicRefiningLevel[(FragmentInlayModel.PosType)typeEntry.Key] = typeEntry.Value.RefiningLevel;
            _dicRefiningValue[(FragmentInlayModel.PosType)typeEntry.Key] = typeEntry.Value.RefiningValue;

            // A fresh map per type means positions the server no longer lists disappear instead of
            // lingering.
            Dictionary<int, ClientFragmentInlayOnePosData> dataMap = new Dictionary<int, ClientFragmentInlayOnePosData>();
            foreach (var posEntry in typeEntry.Value.PosMap)
            {
                var pos = posEntry.Key;
                var posData = posEntry.Value;


                ClientFragmentInlayOnePosData onePosData = new ClientFragmentInlayOnePosData();
                foreach (var unlockEntry in posData.UnlockMap)
                {
                    onePosData._dicUnlock.Add(unlockEntry.Key, unlockEntry.Value);
                }
                foreach (var holeEntry in posData.HoleMap)
                {
                    // Hole values are stored as int item ids; a hole left out of HoleMap reads as
                    // empty in CheckPosIsEquiped.
                    onePosData._dicHole.Add(holeEntry.Key, (int)holeEntry.Value);
                }

                dataMap.Add(pos, onePosData);
            }

            _dicTypePosMap[(FragmentInlayModel.PosType)typeEntry.Key] = dataMap;
        }

        // The UI is told about the new data first, then red points are recomputed from it.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayAllData);

        UpdateRedPoint();
    }

    public void OnFragmentInlayUnlockHole(NetCmd.FragmentInlayUnlockHole data)
    {
        // Ret 0 is success and Ret 10 is a failed unlock attempt with its own event; any other
        // code shows a localized tip keyed FragmentInlayErrCode_ plus the code (Ret 7 looks up
        // FragmentInlayErrCode_7) and leaves the state untouched.
        if (data.Ret != 0 && data.Ret != 10)
        {
            var content = string.Format("FragmentInlayErrCode_{0}", data.Ret);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(content));
            return;
        }

        if (data.Ret == 0)
        {
            // The unlock response carries the new refining level and value for the type, so they
            // are taken over on success.
            _dicRefiningLevel[(FragmentInlayModel.PosType)data.Type] = data.RefiningLevel;
            _dicRefiningValue[(FragmentInlayModel.PosType)data.Type] = data.RefiningValue;
            // The position is expected to exist already from a full sync; GetEquipPosData returns
            // null when it does not.
            var posData = GetEquipPosData((FragmentInlayModel.PosType)data.Type, (int)data.Pos);
            posData._dicUnlock[(int)data.Hole] = true;

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayUnlockHoleSucess, null);
        }
        else if (data.Ret == 10)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayUnlockHoleFailure, null);
        }

        // Reached for both Ret 0 and Ret 10, so red points are refreshed after either outcome.
        UpdateRedPoint();
    }

    public void OnFragmentInlayInlay(NetCmd.FragmentInlayReplace data)
    {
        if (data.Ret != 0)
        {
            var content = string.Format("FragmentInlayErrCode_{0}", data.Ret);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(content));
            return;
        }

        // On success, the hole records the item id of the bag entry named by ObjID; this expects
        // that entry to still be in the fragment bag when the response is handled.
        var posData = GetEquipPosData((FragmentInlayModel.PosType)data.Type, (int)data.Pos);
        var itemPropertyData = GetItemPropertyDataInBagByObjId(data.ObjID);
        posData._dicHole[(int)data.Hole] = itemPropertyData.GetItemId();

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayInlay, null);

        UpdateRedPoint();
    }

    public void OnFragmentInlayUnmount(NetCmd.FragmentInlayUnmount data)
    {
        if (data.Ret != 0)
        {
            var content = string.Format("FragmentInlayErrCode_{0}", data.Ret);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(content));
            return;
        }

        var posData = GetEquipPosData((FragmentInlayModel.PosType)data.Type, (int)data.Pos);
        // Removing the key instead of storing 0 makes the hole read as empty in CheckPosIsEquiped
        // and in the point sums.
        posData._dicHole.Remove((int)data.Hole);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayUnmount, null);

        UpdateRedPoint();
    }

    public void OnFragmentInlayComposite(NetCmd.FragmentInlayComposite data)
    {
        if (data.Ret != 0)
        {
            var content = string.Format("FragmentInlayErrCode_{0}", data.Ret);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(content));
            return;
        }

        // The outcomes are told apart by item indices: a nonzero GetItemIdx is a successful
        // composite shown as a reward; otherwise a nonzero RetItemIdx is a failure that hands an
        // item back; neither is a plain failure. No red points are recomputed in this handler.
        if (data.GetItemIdx != 0)
        {
            List<ItemInfo> ls = new List<ItemInfo>()
            {
                new ItemInfo(data.GetItemIdx, 1)
            };
            Singleton<ToolManager>.Instance.ShowItemReward(ls);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_33"));
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentCompositeSucess, null);
        }
        else if (data.RetItemIdx != 0)
        {
            List<ItemInfo> ls = new List<ItemInfo>()
            {
                new ItemInfo(data.RetItemIdx, 1)
            };
            Singleton<ToolManager>.Instance.ShowItemReward(ls);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_34"));
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentCompositeFailure, null);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_35"));
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentCompositeFailure, null);
        }
    }

    #endregion

    #region 镶嵌数据

    public int GetRefiningLevel(PosType posType)
    {
        int refiningLevel = 0;
        // TryGetValue leaves 0 in the out value on a miss, so a type with no server data reports
        // level 0.
        _dicRefiningLevel.TryGetValue(posType, out refiningLevel);
        return refiningLevel;
    }

    public int GetRefiningValue(PosType posType)
    {
        int refiningValue = 0;
        _dicRefiningValue.TryGetValue(posType, out refiningValue);
        return refiningValue;
    }

    // 得到精炼最大等级
    public int GetRefningMaxLevel(PosType posType)
    {
        // The maximum is the highest Level among the FragmentUpgradeDB rows of this type, and 0
        // when the type has no rows.
        int maxLevel = 0;

        var listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.FragmentUpgradeDB);
        for (int i = 0; i < listMeta.Count; i++)
        {
            var meta = listMeta[i] as FragmentUpgradeMeta;
            if (meta.Type != (int)posType)
            {
                continue;
            }

            if (meta.Level > maxLevel)
            {
                maxLevel = meta.Level;
            }
        }

        return maxLevel;
    }

    // 得到精炼是否到达最大等级
    public bool CheckRefiningMaxLevel(PosType posType)
    {
        // With no upgrade rows the maximum is 0, so any level counts as maxed.
        var curLv = GetRefiningLevel(posType);
        var maxLevel = GetRefningMaxLevel(posType);

        if (curLv >= maxLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the NeedExp of the next level, or the current refining value when already at the
    /// maximum or when the next-level row is missing; for example, level 2 of 5 reads the row for
    /// level 3.
    /// </summary>
    public int GetNextRefiningValue(PosType posType)
    {
        int nextRefiningValue = GetRefiningValue(posType);

        if (!CheckRefiningMaxLevel(posType))
        {
            var currLv = GetRefiningLevel(posType);
            currLv++;
            // FragmentUpgradeDao.ConvertId combines type and level into the row key.
            var meta = Singleton<DaoManager>.Instance.Query(DBName.FragmentUpgradeDB, FragmentUpgradeDao.ConvertId((int)posType, currLv), true) as FragmentUpgradeMeta;
            if (meta != null)
            {
                nextRefiningValue = meta.NeedExp;
            }
        }

        return nextRefiningValue;
    }

    /// <summary>
    /// The current level's PointLimit caps how many points each property type may count; it is 0
    /// when the row is absent.
    /// </summary>
    public int GetCurMaxPointValue(PosType posType)
    {
        int maxPoint = 0;
        var lv = GetRefiningLevel(posType);
        var meta = Singleton<DaoManager>.Instance.Query(DBName.FragmentUpgradeDB, FragmentUpgradeDao.ConvertId((int)posType, lv), false) as FragmentUpgradeMeta;
        if (meta != null)
        {
            maxPoint = meta.PointLimit;
        }

        return maxPoint;
    }

    public int GetNextMaxPointValue(PosType posType)
    {
        int nextMaxPoint = 0;
        int currLv = GetRefiningLevel(posType);

        // At the maximum level the level is not raised, so this reads the current level's row and
        // the next limit equals the current one.
        if (!CheckRefiningMaxLevel(posType))
        {
            currLv++;
        }

        var meta = Singleton<DaoManager>.Instance.Query(DBName.FragmentUpgradeDB, FragmentUpgradeDao.ConvertId((int)posType, currLv), true) as FragmentUpgradeMeta;

        if (meta != null)
        {
            nextMaxPoint = meta.PointLimit;
        }

        return nextMaxPoint;
    }

    /// <summary>
    /// Returns null when the type has not been synced or the position is not in its map.
    /// </summary>
    public ClientFragmentInlayOnePosData GetEquipPosData(PosType posType, int pos)
    {
        ClientFragmentInlayOnePosData res = null;
        if (_dicTypePosMap.TryGetValue(posType, out var data))
        {
            data.TryGetValue(pos, out res);
        }
        return res;
    }

    #endregion

    #region 属性值加成计算

    /// <summary>
    /// Gives the fragment property type and the summed points inlaid at one position, or (0, 0)
    /// when the position or its hole map is missing.
    /// </summary>
    public (int, int) GetPropertyTypeAndValue(PosType posType, int pos)
    {
        int type = 0;
        int value = 0;

        ClientFragmentInlayOnePosData data = GetEquipPosData(posType, pos);
        if (data == null)
        {
            return (type, value);
        }

        if (data._dicHole == null)
        {
            return (type, value);
        }

        // 取出所有孔的信息
        foreach (var holeEntry in data._dicHole)
        {
            // Holes holding 0, or an id that does not resolve in ItemDB, add nothing.
            ItemMeta itemMeta = null;
            if (holeEntry.Value != 0)
            {
                itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, holeEntry.Value) as ItemMeta;
            }

            if (itemMeta != null)
            {
                string typeValue = itemMeta.TypeValue;
                var typeValueList = Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(typeValue);
                var disType = 0;
                var p = 0;

                // TypeValue must parse into exactly three numbers (type, level, points); any other
                // shape counts as type 0 with 0 points.
                if (typeValueList.Count == 3)
                {
                    disType = typeValueList[0];
                    var level = typeValueList[1];
                    p = typeValueList[2];
                }

                // The type takes the first nonzero type met in hole enumeration order. A later
                // fragment of another type logs an error, but its points are still added: holes
                // parsed as (3,2,10) and (4,1,5) give (3, 15).
                if (type == 0)
                {
                    type = disType;
                }
                else if (disType != type)
                {
                    Logger.LogError("已经镶嵌了错误类型的碎片，部位镶嵌的碎片类型不同");
                }

                value += p;
            }
        }

        return (type, value);
    }

    // 计算整个系统某个属性类型的总加成点数
    public int GetTypePValue(PosType posType, int type)
    {
        // Sums points over every shown position of the group whose fragment type equals type;
        // posType must be Equip or Accessory.
        int value = 0;
        for (int i = 0; i < ShowPosType[posType].Count; i++)
        {
            var (dType, dValue) = GetPropertyTypeAndValue(posType, (int)ShowPosType[posType][i]);
            if (dType == type)
            {
                value += dValue;
            }
        }
        return value;
    }

    // 计算整个系统某个属性类型的已经得到的属性
    public FragmentPropertyMeta GetTypeProperty(PosType posType, int type)
    {
        FragmentPropertyMeta curProPerty = null;
        var typePoint = GetTypePValue(posType, type);
        var maxPoint = GetCurMaxPointValue(posType);

        // The sum is capped by the current refining PointLimit: 40 points with a limit of 25 count
        // as 25, and with thresholds 10, 20 and 30 the result is the 20 row.
        typePoint = Mathf.Min(typePoint, maxPoint);

        // Because the list is ascending, the last threshold not above typePoint wins; the result
        // is null if no threshold is reached or the type has no rows.
        if (_dicFragmentPropertyMeta.TryGetValue(type, out var typeMetas))
        {
            for (int i = 0; i < typeMetas.Count; i++)
            {
                var meta = typeMetas[i];
                if (typePoint >= meta.NeedPoint)
                {
                    curProPerty = meta;
                }
            }
        }

        return curProPerty;
    }

    // 计算整个系统某个属性类型的下一个等级的属性
    public FragmentPropertyMeta GetTypeNextProperty(PosType posType, int type)
    {
        FragmentPropertyMeta nextCurProPerty = null;

        // Sums the same way as GetTypePValue before capping by PointLimit.
        var typePoint = 0;
        for (int i = 0; i < ShowPosType[posType].Count; i++)
        {
            var (dType, dValue) = GetPropertyTypeAndValue(posType, (int)ShowPosType[posType][i]);
            if (dType == type)
            {
                typePoint += dValue;
            }
        }

        var maxPoint = GetCurMaxPointValue(posType);
        typePoint = Mathf.Min(typePoint, maxPoint);

        if (_dicFragmentPropertyMeta.TryGetValue(type, out var typeMetas))
        {
            // Walking from the end keeps overwriting with smaller thresholds that are still above
            // typePoint, leaving the lowest unreached one: 15 points with thresholds 10, 20 and 30
            // yield 20, and the result is null once every threshold is reached.
            for (int i = typeMetas.Count - 1; i >= 0; i--)
            {
                var meta = typeMetas[i];
                if (typePoint < meta.NeedPoint)
                {
                    nextCurProPerty = meta;
                }
            }
        }

        return nextCurProPerty;
    }

    public FragmentPropertyMeta GetOneLevelProperty(PosType posType)
    {
        FragmentPropertyMeta oneCurProperty = null;
        // Points start at 0 and can only be lowered by the cap, so this returns the lowest type 1
        // threshold above min(0, PointLimit).
        var typePoint = 0;

        var maxPoint = GetCurMaxPointValue(posType);
        typePoint = Mathf.Min(typePoint, maxPoint);

        if (_dicFragmentPropertyMeta.TryGetValue(1, out var typeMetas))
        {
            for (int i = typeMetas.Count - 1; i >= 0; i--)
            {
                var meta = typeMetas[i];
                if (typePoint < meta.NeedPoint)
                {
                    oneCurProperty = meta;
                }
            }
        }

        return oneCurProperty;
    }

    // 得到满足基础条件的道具列表
    public List<ItemPropertyData> GetItemPropertyDatas(PosType posType, int type = 0, int level = 0)
    {
        // Filters the fragment bag first by the item meta Type against posType (All matches
        // everything), then by the parsed type and level, where 0 means any; for example, type 3
        // with level 0 keeps every type 3 fragment of the group.
        List<ItemPropertyData> fragmentDatas = new List<ItemPropertyData>();

        var listBagPropertyData = this.ListBagItemPropertyData;
        for (int i = 0; i < listBagPropertyData.Count; i++)
        {
            var data = listBagPropertyData[i];
            var meta = data.GetItemMeta();

            if (posType != PosType.All)
            {
                if ((int)posType != meta.Type)
                {
                    continue;
                }
            }

            string typeValue = meta.TypeValue;
            var typeValueList = Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(typeValue);
            var dataType = 0;
            var dataLevel = 0;
            var dataP = 0;

            if (typeValueList.Count == 3)
            {
                dataType = typeValueList[0];
                dataLevel = typeValueList[1];
                dataP = typeValueList[2];
            }

            if ((type == 0 || type == dataType) && (level == 0 || level == dataLevel))
            {
                fragmentDatas.Add(data);
            }
            else
            {
                continue;
            }

        }
        return fragmentDatas;
    }

    public List<int> GetFragmentInlayTypeValue(string typeValue)
    {
        return Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(typeValue);
    }
    #endregion

    #region 镶嵌状态
    /// <summary>
    /// A hole missing from _dicUnlock counts as locked.
    /// </summary>
    public bool CheckPosIsUnlock(ClientFragmentInlayOnePosData data, int pos)
    {
        bool isUnlock = false;
        data._dicUnlock.TryGetValue(pos, out isUnlock);
        return isUnlock;
    }

    /// <summary>
    /// A hole counts as equipped only when it is unlocked and holds a nonzero id that resolves in
    /// ItemDB.
    /// </summary>
    public bool CheckPosIsEquiped(ClientFragmentInlayOnePosData data, int pos)
    {
        bool isEquiped = false;
        ItemMeta itemMeta = null;

        if (!CheckPosIsUnlock(data, pos))
        {
            return isEquiped;
        }

        if (data._dicHole.TryGetValue(pos, out int itemId))
        {
            itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
            if (itemId != 0 && itemMeta != null)
            {
                isEquiped = true;
            }
        }

        return isEquiped;
    }
    #endregion

    #region 操作
    // 显示TIP面板
    public void ShowOptTipView(EnumEquipPos eupipPos, FragmentHoleMeta fragmentHoleMeta, int itemId)
    {
        // Stashes the position, hole row and item for the OptUnmount or OptChange that the tip
        // panel triggers next.
        _curOpeEquipPos = eupipPos;
        _fragmentHoleMeta = fragmentHoleMeta;
        _itemID = itemId;
        Singleton<ToolManager>.Instance.ShowItemTip(itemId, null, ItemEquipTipSource.FragmentOpt);
    }

    // 镶嵌碎片卸下
    private EnumEquipPos _curOpeEquipPos = 0;
    /// <summary>
    /// Part of the pending hole context; OptUnmount and OptChange both clear it after reading it.
    /// </summary>
    private FragmentHoleMeta _fragmentHoleMeta = null;
    private int _itemID = 0;
    public void OptUnmount()
    {
        // The stashed fields are copied into locals because they are reset at the end of this
        // method, while the confirm callback runs later and must still see them.
        var cost = Singleton<FragmentInlayModel>.Instance.GetFragmentRemoveCost();
        var equipPos = this._curOpeEquipPos;
        var fragmentHoleMeta = this._fragmentHoleMeta;
        var itemId = this._itemID;

        // 确认是否能拆卸
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("FragmentInlayText_25"),
            delegate ()
            {
                // The cost is fetched and checked again when the player confirms, without per-item
                // tips; one shortfall shows a single tip and stops the request.
                bool enough2 = true;
                var cost2 = Singleton<FragmentInlayModel>.Instance.GetFragmentRemoveCost();
                for (int i = 0; i < cost2.Count; i++)
                {
                    if (!Singleton<ItemModel>.Instance.CheckItemCount(cost2[i].itemId, cost2[i].itemCount, false))
                    {
                        enough2 = false;
                        break;
                    }
                }

                if (!enough2)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_26"));
                    return;
                }

                // The unmount request goes out only with a complete context: a hole row, a nonzero
                // position and a nonzero item id.
                if (fragmentHoleMeta != null && equipPos != 0 && itemId != 0)
                {
                    Singleton<FragmentInlayModule>.Instance.SendUnmount((int)equipPos, fragmentHoleMeta.Hole, (uint)itemId, fragmentHoleMeta.Type);
                }
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, itemList: cost
            );
        // The reset happens right after the dialog opens, not after the player chooses, so the
        // next tip interaction starts from an empty context.
        this._curOpeEquipPos = 0;
        this._fragmentHoleMeta = null;
        this._itemID = 0;
    }

    // 镶嵌碎片替换
    public void OptChange()
    {
        // 先扣点信息
        var cost = Singleton<FragmentInlayModel>.Instance.GetFragmentRemoveCost();

        // 替换操作时的位置
        var equipPos = this._curOpeEquipPos;
        var fragmentHoleMeta = this._fragmentHoleMeta;
        var itemId = this._itemID;

        // 界面发送替换消息
        if (fragmentHoleMeta != null && equipPos != 0 && itemId != 0)
        {
            // The selection view receives the hole row and the equipment position under the keys
            // fragmentHoleMeta and equipType.
            GameData data = new GameData();
            data["fragmentHoleMeta"] = fragmentHoleMeta;
            data["equipType"] = equipPos;
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FragmentInlaySelectedView, 0, false, data);
        }

        this._curOpeEquipPos = 0;
        this._fragmentHoleMeta = null;
        this._itemID = 0;
    }

    /// <summary>
    /// Stores the item for the OptCompositeOptPutOn or OptCompositeOptPutOnAll call that follows.
    /// </summary>
    public void ShowCompositeOptPutOnTipView(int itemId)
    {
        _compositeOptItemId = itemId;
        Singleton<ToolManager>.Instance.ShowItemTip(itemId, null, ItemEquipTipSource.FragmentOptCompositeOptPutOn);
    }

    public void OptCompositeOptPutOn()
    {
        // -1 means no item is stashed, so nothing is broadcast.
        if (_compositeOptItemId == -1)
        {
            return;
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentCompositePutOn, _compositeOptItemId);

        _compositeOptItemId = -1;
        _compositeOptIndex = -1;
    }

    public void OptCompositeOptPutOnAll()
    {
        if (_compositeOptItemId == -1)
        {
            return;
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentCompositePutOnAll, _compositeOptItemId);
        // Unlike OptCompositeOptPutOn, the item id is kept here and only the index is reset, so
        // the stash still holds the item afterwards.
        _compositeOptIndex = -1;
    }


    /// <summary>
    /// Uses -1 as the empty marker and is shared by the put-on and take-off flows.
    /// </summary>
    private int _compositeOptItemId = -1;
    public void ShowCompositeOptTakeOffTipView(int itemId, int index)
    {
        _compositeOptItemId = itemId;
        _compositeOptIndex = index;
        Singleton<ToolManager>.Instance.ShowItemTip(itemId, null, ItemEquipTipSource.FragmentOptCompositeOptTakeOff);
    }

    // 卸下指定一个位置
    private int _compositeOptIndex = -1;
    public void OptCompositeOptTakeOff()
    {
        // Take-off needs both a stashed item and a slot index, and it broadcasts only the index.
        if (_compositeOptItemId == -1 || _compositeOptIndex == -1)
        {
            return;
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentCompositeTakeOff, _compositeOptIndex);
        _compositeOptItemId = -1;
        _compositeOptIndex = -1;
    }

    #endregion

    #region 背包数据
    /// <summary>
    /// Indexes the fragment bag by unique ObjId and is kept in step with _listBagItemPropertyData.
    /// </summary>
    private Dictionary<uint, ItemPropertyData> _dictBagItemPropertyData = new Dictionary<uint, ItemPropertyData>();
    /// <summary>
    /// Keeps arrival order; the scans, counts and red point checks all walk this list.
    /// </summary>
    private List<ItemPropertyData> _listBagItemPropertyData = new List<ItemPropertyData>();
    public List<ItemPropertyData> ListBagItemPropertyData { get { return _listBagItemPropertyData; } }

    /// <summary>
    /// 根据物品id从背包中获取物品属性数据
    /// </summary>
    /// <param name="objId">物品唯一id</param>
    /// <returns></returns>
    public ItemPropertyData GetItemPropertyDataInBagByObjId(uint objId)
    {
        // Returns null when the ObjId is not in the fragment bag.
        if (_dictBagItemPropertyData.TryGetValue(objId, out ItemPropertyData data))
        {
            return data;
        }
        return null;
    }
    public ItemPropertyData GetItemDataByUniqueId(int uniqueId)
    {
        // A linear scan, returning the first entry whose unique id matches, or null.
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            var itemPropertyData = _listBagItemPropertyData[i];
            if (itemPropertyData.GetUniqueId() == uniqueId)
            {
                return itemPropertyData;
            }
        }
        return null;
    }
    /// <summary>
    /// 判断该物品是不是不够
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemCount"></param>
    /// <returns>是否足够</returns>
    public bool CheckItemCount(int itemId, int itemCount, bool isShowNotEnoughTips = true)
    {
        // For the bind diamond id with tips on, developer mode logs an error, and the normal count
        // check below still runs.
        if (itemId == Constant.MoneyType.BindDiamond.ItemId && isShowNotEnoughTips)
        {//使用这个接口判断绑点是否足够，是不准确的，如果绑点不足是进入购买道具二次确认界面
            if (DeveloperMode.isEnable)
            {
                Logger.LogError("不应该使用这个接口判断绑点是否足够，请联系前端优化");
            }
        }
        // Counts only the fragment bag held here; on a shortfall with tips on, it shows the item
        // tip and a localized not-enough line built from the item's name.
        if (GetItemCount(itemId) < itemCount)
        {
            if (isShowNotEnoughTips)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(itemId);
                var metaData = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_NotEnough", metaData.Name));
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// 获取指定道具数量
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public long GetItemCount(int itemId)
    {
        // Accumulates in an int and widens it to long on return.
        int countTemp = 0;
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            var data = _listBagItemPropertyData[i];
            if (data.GetItemId() == itemId)
            {
                countTemp += data.GetItemCount();
            }
        }
        return countTemp;
    }
    #endregion

    #region 红点
    public void SetBagData(NetCmd.PakageItem rsp)
    {
        // Paged loading: page 1 empties both collections and later pages append to them; an ObjId
        // already present makes Dictionary.Add throw, so pages must not repeat items.
        if (rsp.CurPage == 1)
        {
            _dictBagItemPropertyData.Clear();
            _listBagItemPropertyData.Clear();
        }
        ItemPropertyData itemPropertData;
        for (int i = 0; i < rsp.PakageItem_.Count; i++)
        {
            //解析数据
            itemPropertData = new ItemPropertyData(rsp.PakageItem_[i].Objprops, rsp.PakageItem_[i].ObjID);
            _dictBagItemPropertyData.Add(itemPropertData.ObjId, itemPropertData);
            _listBagItemPropertyData.Add(itemPropertData);
        }
        // Broadcast after every page, which reaches OnUpdateRedPoint through the listener added in
        // Init.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayBagInit);
    }

    /// <summary>
    /// Adds the item to both collections, queues a batched change for its item id, and broadcasts
    /// the add so that OnBagItemAdd can recompute red points.
    /// </summary>
    public void AddBagItem(NetCmd.ObjProperty objProp)
    {
        ItemPropertyData itemPropertData = new ItemPropertyData(objProp.Objprops, objProp.ObjID);

        _dictBagItemPropertyData.Add(itemPropertData.ObjId, itemPropertData);
        _listBagItemPropertyData.Add(itemPropertData);
        OnBagChange(itemPropertData.GetItemId());
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayBagItemAdd, itemPropertData.GetItemId());
    }

    public void RemoveBagItem(uint objId)
    {
        ItemPropertyData data = GetItemPropertyDataInBagByObjId(objId);
        // An unknown ObjId is ignored, and no events are raised for it.
        if (data != null)
        {
            _listBagItemPropertyData.Remove(data);
            _dictBagItemPropertyData.Remove(objId);
            OnBagChange(data.GetItemId());

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayBagRemove, data.GetItemId());
        }
    }

    public void SetBagItemProp(NetCmd.ObjProperty objProp)
    {
        ItemPropertyData data = GetItemPropertyDataInBagByObjId(objProp.ObjID);
        if (null != data)
        {
            // Updates the entry in place; only the batched change event follows, with no add or
            // remove broadcast.
            data.UpdateProperties(objProp.Objprops);
            OnBagChange(data.GetItemId());
        }
    }

    /// <summary>
    /// Item ids changed since the last flush; a non-empty set means a flush is already scheduled.
    /// </summary>
    private HashSet<int> _hsetChangeItemIds = new HashSet<int>();
    /// <summary>
    /// Coalesces bag changes: the first change schedules OnBagChangeDelay three frames ahead, and
    /// later changes only join the set, so items 101, 102 and 101 in one frame give one broadcast
    /// with {101, 102}.
    /// </summary>
    public void OnBagChange(int itemId)
    {
        // 本帧已经推送函数，延迟到下一帧统一抛出
        bool isDelaying = _hsetChangeItemIds.Count > 0;
        // 下面这句话要放下面这句2句话之间
        if (!_hsetChangeItemIds.Contains(itemId))
        {
            _hsetChangeItemIds.Add(itemId);
        }
        // isDelaying was read before the add, so only the call that found the set empty schedules
        // a flush.
        if (!isDelaying)
        {
            Singleton<TimeManager>.Instance.DelayDoByFrame(3, OnBagChangeDelay);
        }
    }

    public void OnBagChangeDelay()
    {
        // The set itself is passed and then cleared right after, so the next change starts a new
        // batch.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayBagChange, _hsetChangeItemIds);
        _hsetChangeItemIds.Clear();
    }

    private void OnUpdateRedPoint(object obj)
    {
        UpdateRedPoint();
    }

    /// <summary>
    /// Refreshes both red types through RedManager, then tells the UI.
    /// </summary>
    public void UpdateRedPoint()
    {
        UpdateFragmentInlayAddRedDot();
        UpdateFragmentInlayRedDot();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayRedPointUpdate);
    }

    private void OnBagItemAdd(object obj)
    {
        if (obj == null)
        {
            return;
        }
        // The payload is the item id boxed by AddBagItem, and only items of kind FRAGMENT_INLAY
        // trigger a recompute.
        int itemId = (int)obj;
        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (meta.Kind == EnumItemKind.FRAGMENT_INLAY)
        {
            UpdateRedPoint();
        }
    }

    private void OnBagItemRemove(object obj)
    {
        if (obj == null)
        {
            return;
        }
        // Same as the add handler: the payload is the removed item's id, and only fragment items
        // trigger a recompute.
        int itemId = (int)obj;
        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (meta.Kind == EnumItemKind.FRAGMENT_INLAY)
        {
            UpdateRedPoint();
        }
    }

    public bool GetFragmentInlayRedDot()
    {
        bool haveRedPoint = false;
        // When the function is open, this returns whatever GetFragmentInlayAddRedDot returns, and
        // that method repeats the same open check.
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FragmentInlayAdd, false))
        {
            haveRedPoint = GetFragmentInlayAddRedDot();
        }
        return haveRedPoint;
    }
    public void UpdateFragmentInlayRedDot()
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedType.FragmentInlay);
    }

    public bool GetFragmentInlayAddRedDot()
    {
        bool haveRedPoint = false;
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FragmentInlayAdd, false))
        {
            // Equipment positions are scanned before accessory ones, and the scan stops at the
            // first position that can take a fragment.
            for (int i = 0; i < ShowEquipPos.Count; i++)
            {
                haveRedPoint = ChcekFragmentInalayCanAdd(FragmentInlayModel.PosType.Equip, (int)ShowEquipPos[i]);
                if (haveRedPoint)
                {
                    break;
                }
            }
            if (!haveRedPoint)
            {
                for (int i = 0; i < ShowAccessoryPos.Count; i++)
                {
                    haveRedPoint = ChcekFragmentInalayCanAdd(FragmentInlayModel.PosType.Accessory, (int)ShowAccessoryPos[i]);
                    if (haveRedPoint)
                    {
                        break;
                    }
                }
            }
        }
        return haveRedPoint;
    }
    public void UpdateFragmentInlayAddRedDot()
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedType.FragmentInlayAdd);
    }

    // 检测碎片是否满足镶嵌的条件
    public bool ChcekFragmentInalayCanAdd(PosType posType, int equipPos)
    {
        bool haveRedPoint = false;

        // A position is flagged if any configured hole of its group can take a fragment, checked
        // in ascending hole order.
        var configAll = GetFragmentHoleCfg(posType);
        for (int j = 0; j < configAll.Count; j++)
        {
            var fragmentCfg = configAll[j];
            haveRedPoint = CheckFragmentInlayCanAddPos(posType, equipPos, fragmentCfg.Hole);
            if (haveRedPoint)
            {
                break;
            }
        }
        return haveRedPoint;
    }

    // 检查装备部位，得到能镶嵌的孔位置，且位置是解锁的和镶嵌的状态
    public bool CheckFragmentInlayCanAddPos(PosType posType, int equipPos, int pos)
    {
        bool haveRedPoint = false;

        var posData = GetEquipPosData(posType, equipPos);
        if (posData == null)
        {
            return haveRedPoint;
        }

        // Only holes that are unlocked and still empty can be flagged.
        var isUnlock = this.CheckPosIsUnlock(posData, pos);
        if (!isUnlock)
        {
            return haveRedPoint;
        }

        var isEquiped = this.CheckPosIsEquiped(posData, pos);
        if (isEquiped)
        {
            return haveRedPoint;
        }


        // 获得碎片列表，检查与装备位置是否匹配
        List<ItemPropertyData> itemPropertyDatas = this.GetItemPropertyDatas(posType);
        // The position's existing fragment type decides what fits, because all holes on one
        // position are meant to share a single type, as GetPropertyTypeAndValue expects.
        var (type, value) = GetPropertyTypeAndValue(posType, equipPos);

        // With nothing inlaid yet, any fragment of the group in the bag is enough.
        if (type == 0)
        {
            if (itemPropertyDatas.Count > 0)
            {
                haveRedPoint = true;
            }
            return haveRedPoint;
        }

        // Otherwise a bag fragment whose parsed type equals the position's type is needed; a
        // fragment with a malformed TypeValue never matches.
        for (int i = 0; i < itemPropertyDatas.Count; i++)
        {
            var meta = itemPropertyDatas[i].GetItemMeta();
            string typeValue = meta.TypeValue;
            var typeValueList = Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(typeValue);
            var dataType = 0;
            var dataLevel = 0;
            var dataP = 0;

            if (typeValueList.Count == 3)
            {
                dataType = typeValueList[0];
                dataLevel = typeValueList[1];
                dataP = typeValueList[2];

                if (dataType == type)
                {
                    haveRedPoint = true;
                }
            }

            if (haveRedPoint)
            {
                break;
            }
        }

        return haveRedPoint;
    }

    /// <summary>
    ///  检测碎片镶嵌位置是否还能解锁的红点
    /// </summary>
    /// <returns></returns>
    public bool CheckFragmentInlayEquipPosCanUnlockRedDot(PosType posType, int equipPos)
    {
        bool haveRedPoint = false;

        // Flags the position if any configured hole of its group could be unlocked right now.
        var configAll = GetFragmentHoleCfg(posType);
        for (int j = 0; j < configAll.Count; j++)
        {
            var fragmentCfg = configAll[j];
            haveRedPoint = CheckFragmentInlayCanUnlockRedDot(posType, equipPos, fragmentCfg.Hole);
            if (haveRedPoint)
            {
                break;
            }
        }

        return haveRedPoint;
    }

    public bool CheckFragmentInlayCanUnlockRedDot(PosType posType, int equipPos, int pos)
    {
        bool haveRedPoint = false;

        // 遍历所有碎片，必须从前往后解锁，所以只有一个位置可以解锁
        if (pos <= 1)
        {
            // Hole 1 and below are never flagged.
            return haveRedPoint;
        }

        var ePosData = GetEquipPosData(posType, equipPos);
        if (ePosData == null)
        {
            return haveRedPoint;
        }

        // The hole row supplies the level requirement and the cost, and it is used only when the
        // hole before it is already unlocked.
        var fragmentMeta = GetFragmentHoleCfgFroIndex(posType, pos);

        // 位置是否解锁
        if (!this.CheckPosIsUnlock(ePosData, pos) && pos > 1)
        {
            // 前一个位置是否已经解锁
            var lastPos = pos - 1;
            // Holes unlock in order, so only the hole right after the last unlocked one can
            // qualify: with holes 1 and 2 unlocked, hole 3 may be flagged, but hole 4 cannot.
            var isLastUnlock = this.CheckPosIsUnlock(ePosData, lastPos);

            if (isLastUnlock)
            {
                // 玩家等级是否满足解锁条件
                int needHeroLv = fragmentMeta.NeedLevel;
                // The hero's level must be at least the row's NeedLevel before the costs are
                // checked.
                if (Singleton<HeroModel>.Instance.GetLevel() >= needHeroLv)
                {
                    // 检测道具是否足够
                    List<ItemInfo> unlockCostList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(fragmentMeta.Cost);
                    // Every cost item from the row's Cost string must be affordable, checked
                    // without tips, and the first shortfall stops the check.
                    bool isUnlockCostEnough = true;
                    for (int i = 0; i < unlockCostList.Count; i++)
                    {
                        if (!Singleton<ItemModel>.Instance.CheckItemCount(unlockCostList[i].itemId, unlockCostList[i].itemCount, false))
                        {
                            isUnlockCostEnough = false;
                            break;
                        }
                    }

                    if (isUnlockCostEnough)
                    {
                        haveRedPoint = true;
                    }
                }
            }
        }

        return haveRedPoint;
    }

    /// <summary>
    /// 是否有一键合成红点
    /// </summary>
    /// <returns></returns>
    public bool GetFragmentInlaySynRedDot()
    {
        bool haveRedPoint = false;

        return haveRedPoint;
    }
    #endregion
}
