/*
 * Computes equipment stat tables and dragon claw red-point state from configuration rows.
 * Strengthen and additional stats come from EquipStrengthenDB rows keyed by grade, level and
 * position. Star stats and skill text come from EquipAscendingStarDB rows whose id is the
 * ascending-star id times 100 plus the star. Init registers IsDragonClawHaveRed for two red-point
 * types and re-checks them when EquipModel broadcasts equipment changes or a watched property
 * changes. The check reads the worn claw from EquipModel and counts matching bag equipment, using
 * EquipModel's lock list.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class EquipStrengthModel : Singleton<EquipStrengthModel> {
    public int mSelectIndex = 0;
    public List<ItemPropertyData> mEquipList = new List<ItemPropertyData>();

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Both red-point types share the same check but are gated by different function ids.
        Singleton<RedManager>.Instance.AddRedPointFun(RedTypes.DragonClaw,
            IsDragonClawHaveRed, EnumFunctionId.EquipDragon);
        Singleton<RedManager>.Instance.AddRedPointFun(RedTypes.DragonClawFeed,
            IsDragonClawHaveRed, EnumFunctionId.Feed);
        //等级
        HashSet<int> levels = new HashSet<int>(){1,50};
        //道具
        HashSet<int> items = new HashSet<int>() {1000, 31011301, 32011301, 33011301, 34011301,
            31021301, 32021301, 33021301, 34021301};

        // These hero levels and item ids make the red-point manager re-check the types, and both
        // types use the same sets.
        Singleton<RedManager>.Instance.AddRedTypeUpdateLevels(RedTypes.DragonClaw, levels);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedTypes.DragonClaw, items);
        
        Singleton<RedManager>.Instance.AddRedTypeUpdateLevels(RedTypes.DragonClawFeed, levels);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedTypes.DragonClawFeed, items);
        
        // EquipModel broadcasts these events after a full reload or a wear change.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.SetEquipData, UpdateRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnWearEquip, UpdateRed);
        // Changes to property 1016 observed through AddMineListener also re-check both types.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1016, UpdateRed);
    }

    /// <summary>
    /// The event argument is ignored, and both types are always re-checked together.
    /// </summary>
    private void UpdateRed(object obj)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedTypes.DragonClaw);
        Singleton<RedManager>.Instance.UpdateRedType(RedTypes.DragonClawFeed);
    }

    /// <summary>
    /// isNext previews the following level. At the maximum, the overload clamps it back and logs an
    /// error.
    /// </summary>
    public Dictionary<int,int> GetStrengthenPropDict(ItemPropertyData itemPropertyData, bool isNext = false)
    {
        if (isNext)
            return GetStrengthenPropDict(itemPropertyData.GetEquipMeta(), itemPropertyData.GetEquipStrengthenLv() + 1);
        return GetStrengthenPropDict(itemPropertyData.GetEquipMeta(), itemPropertyData.GetEquipStrengthenLv());
    }

    public Dictionary<int, int> GetStrengthenPropDict(ItemEquipMeta itemEquipMeta, int strengthenLv)
    {
        // Levels above the configured maximum are clamped with an error log rather than rejected.
        if (strengthenLv > itemEquipMeta.StrengthenLevelMax)
        {
            Logger.LogError("强化等级超过了配置最高等级");
            strengthenLv = itemEquipMeta.StrengthenLevelMax;
        }
        Dictionary<int, int> baseProps = itemEquipMeta.GetEquipPropDict();
        // A level of 0 or less returns the base table from the equip row, without looking up a
        // strengthen row.
        if (strengthenLv <= 0)
        {
            return baseProps;
        }
        int equipPos = (int)itemEquipMeta.EquipPos;
        int key = EquipStrengthenDao.GetKey(itemEquipMeta.Grade, strengthenLv, equipPos);
        EquipStrengthenMeta strenData = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, key) as EquipStrengthenMeta;
        Dictionary<int, int> strengthenedProps = new Dictionary<int, int>();
        foreach (var item in baseProps)
        {
            int addPer = 0;
            int addNum = 0;
            if (strenData.PropPer.ContainsKey(item.Key))
            {
                addPer = strenData.PropPer[item.Key];
            }
            if (strenData.PropValue.ContainsKey(item.Key))
            {
                addNum = strenData.PropValue[item.Key];
            }
            // Each base stat gains a ten-thousandths percentage, truncated, plus a flat bonus. For
            // example, base 1000 with PropPer 500 and PropValue 20 gives (int)50 + 20 + 1000 =
            // 1070. Stats that appear only in the strengthen row are not added.
            strengthenedProps.Add(item.Key, (int)(item.Value * addPer * 0.0001f) + (addNum) + item.Value);
        }
        return strengthenedProps;
    }

    /// <summary>
    /// Uses the additional level instead of the strengthen level; isNext adds one, clamped by the
    /// overload.
    /// </summary>
    public Dictionary<int, int> GetAddPropDict(ItemPropertyData itemPropertyData, bool isNext = false)
    {
        if (isNext)
            return GetAddPropDict(itemPropertyData.GetEquipMeta(), itemPropertyData.GetEquipAddToLevel() + 1);
        return GetAddPropDict(itemPropertyData.GetEquipMeta(), itemPropertyData.GetEquipAddToLevel());
    }

    public Dictionary<int, int> GetAddPropDict(ItemEquipMeta itemEquipMeta, int addLv)
    {
        if (addLv > itemEquipMeta.AdditionalLevelMax)
        {
            Logger.LogError("追加等级超过了配置最高等级");
            addLv = itemEquipMeta.AdditionalLevelMax;
        }
        // A level of 0 or less yields a new empty dictionary.
        if (addLv <= 0)
        {
            return new Dictionary<int, int>();
        }
        else
        {
            int equipPos = (int)itemEquipMeta.EquipPos;
            // Additional stats share the strengthen table: the additional level fills the level
            // part of the key. The row's AdditionalPropValue is returned as is and is not added to
            // base stats.
            int key = EquipStrengthenDao.GetKey(itemEquipMeta.Grade, addLv, equipPos);
            EquipStrengthenMeta strenData = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, key) as EquipStrengthenMeta;
            return strenData.AdditionalPropValue;
        }
    }

    /// <summary>
    /// Returns one display string for each star from 2 to 10 that has a row, in star order; an id
    /// of 0 gives an empty list.
    /// </summary>
    public List<string> GetEquipStarProp(int equipAscendingStarId)
    {
        List<string> starProps = new List<string>();
        EquipAscendingStarMeta starMeta;
        StringBuilder sb = new StringBuilder();
        for (int i = 2; i <= 10; i++)
        {
            if (equipAscendingStarId != 0)
            {
                // For example, id 57 queries 5702 through 5710.
                int starId = equipAscendingStarId * 100 + i;
                starMeta = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, starId, false) as EquipAscendingStarMeta;
                if (starMeta != null)
                {
                    sb.Clear();
                    // AttrList holds comma-separated code:value pairs. Each pair becomes the
                    // display name, a colon and the value formatted by ToolManager, with two
                    // spaces between pairs.
                    string[] attrs = starMeta.AttrList.Split(",");
                    for (int j = 0; j < attrs.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(attrs[j]))
                        {
                            string[] attrFields = attrs[j].Split(":");
                            PropCode propCode = (PropCode)int.Parse(attrFields[0]);
                            AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)propCode) as AttributeDisplayMeta;
                            sb.Append(meta.Display).Append(':').Append(Singleton<ToolManager>.Instance.GetPropValueById(propCode, int.Parse(attrFields[1])));
                            if (j < attrs.Length - 1)
                            {
                                sb.Append("  ");
                            }
                        }
                    }
                    // Stars that grant a buff append the localized buff marker text.
                    if (starMeta.AddBuff)
                    {
                        sb.Append("  ").Append(LanguageManager.Get("EquipTipCom_07"));
                    }
                    starProps.Add(sb.ToString());
                }
            }
        }
        return starProps;
    }

    /// <summary>
    /// Unlike the star text, this also covers star 1 and keeps only stars whose row grants a buff,
    /// mapping each to its description.
    /// </summary>
    public Dictionary<int, string> GetEquipSkillDes(int equipAscendingStarId)
    {
        Dictionary<int, string> addBuff = new Dictionary<int, string>();
        for (int i = 1; i <= 10; i++)
        {
            if (equipAscendingStarId != 0)
            {
                int starId = equipAscendingStarId * 100 + i;
                EquipAscendingStarMeta starMeta = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, starId, false) as EquipAscendingStarMeta;
                if (starMeta != null && starMeta.AddBuff)
                {
                    addBuff.Add(i, starMeta.BuffDes);
                }
            }
        }
        return addBuff;
    }

    /// <summary>
    /// Returns the buff name of the lowest star from 1 to 10 that grants a buff, or an empty string
    /// if none does.
    /// </summary>
    public string GetEquipSkillDesName(int equipAscendingStarId)
    {
        string des = "";
        for (int i = 1; i <= 10; i++)
        {
            if (equipAscendingStarId != 0)
            {
                int starId = equipAscendingStarId * 100 + i;
                EquipAscendingStarMeta starMeta = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, starId, false) as EquipAscendingStarMeta;
                if (starMeta != null && starMeta.AddBuff)
                {
                    des = starMeta.BuffName;
                    break;
                }
            }
        }
        return des;
    }

    /// <summary>
    /// One entry per star that has a row, keyed 2 to 10.
    /// </summary>
    public Dictionary<int, int> GetEquipStarDict(int equipAscendingStarId)
    {
        Dictionary<int, int> starDict = new Dictionary<int, int>();
        for (int i = 2; i <= 10; i++)
        {
            if (equipAscendingStarId != 0)
            {
                // Stars without a row are skipped, so the result can have gaps.
                int starId = equipAscendingStarId * 100 + i;
                EquipAscendingStarMeta starMeta = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, starId, false) as EquipAscendingStarMeta;
                if (starMeta == null)
                {
                    continue;
                }
                string[] attrs = starMeta.AttrList.Split(",");
                Dictionary<int, int> attrDict = new Dictionary<int, int>();
                int val = 0;
                for (int j = 0; j < attrs.Length; j++)
                {
                    if (!string.IsNullOrEmpty(attrs[j]))
                    {
                        string[] attrFields = attrs[j].Split(":");
                        Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, int.Parse(attrFields[0]));
                        if (attrDict.ContainsKey(int.Parse(attrFields[0])))
                        {
                            val += int.Parse(attrFields[1]);
                        }
                        else
                        {
                            attrDict.Add(int.Parse(attrFields[0]), int.Parse(attrFields[1]));
                            val = int.Parse(attrFields[1]);
                        }
                    }
                }
                starDict.Add(i, val);
            }
        }
        return starDict;
    }

    /// <summary>
    /// Accumulates the attributes of every star from 2 up to star; a star below 2 or an id of 0
    /// gives an empty dictionary. With rows 2 = 1:10 and 3 = 1:5,2:7 and star 3, the result is
    /// {1:15, 2:7}.
    /// </summary>
    public Dictionary<int, int> GetEquipStarPropDic(int equipAscendingStarId, int star)
    {
        Dictionary<int, int> attrDict = new Dictionary<int, int>();

        for (int i = 2; i <= 10; i++)
        {
            if (star < i)
            {
                break;
            }
            if (equipAscendingStarId != 0)
            {
                int starId = equipAscendingStarId * 100 + i;
                EquipAscendingStarMeta starMeta = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, starId, false) as EquipAscendingStarMeta;
                if (starMeta != null)
                {
                    string[] attrs = starMeta.AttrList.Split(",");
                    for (int j = 0; j < attrs.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(attrs[j]))
                        {
                            string[] attrFields = attrs[j].Split(":");
                            int key = int.Parse(attrFields[0]);
                            int val = int.Parse(attrFields[1]);
                            if (attrDict.ContainsKey(key))
                            {
                                attrDict[key] += val;
                            }
                            else
                            {
                                attrDict.Add(key, val);
                            }
                        }
                    }
                }
            }
        }
        return attrDict;
    }

    //龙爪强化/升级红点
    public bool IsDragonClawDataHaveRed(ItemPropertyData equipData)
    {
        // Only a dragon-claw-position equipment item can show the point; null and other items
        // return false.
        if (equipData == null)
        {
            return false;
        }
        if (equipData.GetItemKind() != EnumItemKind.EQUIP || equipData.GetEquipPos() != (int)EnumEquipPos.DragonClaw)
        {
            return false;
        }
        
        int itemId = equipData.GetItemId();
        int level = equipData.GetEquipStrengthenLv();
        // The row is chosen by item id and current strengthen level.
        long id = DragonClawDao.ConvertId(itemId, level);
        
        DragonClawMeta dragonClawData = Singleton<DaoManager>.Instance.Query(DBName.DragonClawDB, id) as DragonClawMeta;
        // A row with neither rising nor breakthrough requirements never shows the point.
        if (string.IsNullOrEmpty(dragonClawData.Rising) && string.IsNullOrEmpty(dragonClawData.Breakthrough))
        {
            return false;
        }
        
        // Breakthrough needs enough bag copies of each listed item at the listed level. This claw
        // itself and locked items are not counted.
        if (dragonClawData.BreakthroughList.Count > 0)
        {
            bool enough = true;
            for (int i = 0; i < dragonClawData.BreakthroughList.Count; i++)
            {
                var item = dragonClawData.BreakthroughList[i];
                if (GetItemCount(item.ItemID, item.Level, equipData.ObjId, false) < item.Count)
                {
                    enough = false;
                }
                if(!enough)
                    break;
            }
            if (!enough)
            {
                return false;
            }
        }
        
        // Rising needs every listed item in the required count, and both groups must pass for the
        // point to show.
        if (dragonClawData.RisingItemsList.Count > 0)
        {
            bool enough = true;
            for (int i = 0; i < dragonClawData.RisingItemsList.Count; i++)
            {
                ItemInfo item = dragonClawData.RisingItemsList[i];
                if (!Singleton<ItemModel>.Instance.CheckItemCount(item.itemId,item.itemCount, false))
                {
                    enough = false;
                    break;
                }
            }
            if (!enough)
            {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Checks the claw that EquipModel reports as worn; if no claw is worn, there is no point.
    /// </summary>
    public bool IsDragonClawHaveRed()
    {
        ItemPropertyData equipData = Singleton<EquipModel>.Instance.GetEquipDataByPos((int)EnumEquipPos.DragonClaw);
        if (equipData == null)
        {
            return false;
        }
        return IsDragonClawDataHaveRed(equipData);
    }
    
    /// <summary>
    /// Counts bag equipment with the given item id and strengthen level. A non-zero objId excludes
    /// that one object, and getLock false also skips items on EquipModel's lock list, matched by
    /// unique id.
    /// </summary>
    public int GetItemCount(int itemId, int level, uint objId = 0, bool getLock = true)
    {
        int count = 0;
        List<ItemPropertyData> bagItems = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);
        for (int i = 0; i < bagItems.Count; i++)
        {
            ItemPropertyData itemData = bagItems[i];
            if (objId == 0 || itemData.ObjId != objId)
            {
                if (itemData.GetItemId() == itemId && itemData.GetEquipStrengthenLv() == level)
                {
                    if (getLock || !Singleton<EquipModel>.Instance.IsLockEquiped(itemData.GetUniqueId()))
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }
}
