/*
 * Keeps the player's rune tabs in memory and answers the rune screen's questions about them: which
 * bag runes fit a slot, what an upgrade costs, whether a tab is unlocked, and what stats a tab
 * gives. Init caches the RuneUpLvDB rows by rune id and level and precomputes how many
 * lowest-level runes one rune at each level equals; the cost and shortfall methods read these
 * caches. InitRuneTabData loads the tab slots from the server list, and UpdateRuneTabData applies
 * later changes; both rebuild the per-tab summary that CheckRuneTabIsLock reads. Bag contents come
 * from ItemModel each time a method is called and are never stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using UnityEngine;

public class RuneModel : Singleton<RuneModel>
{
    //符文栏数据
    private Dictionary<int, RepeatedField<NetCmd.RuneUnit>> mRuneDataDict = new Dictionary<int, RepeatedField<NetCmd.RuneUnit>>();
    /// <summary>
    /// Summary per tab id (lowest slot level, lowest filled-slot quality, unlock flag), rebuilt by
    /// UpdateRuneTabInfo. CheckRuneTabIsLock reads it for other tabs' unlock conditions, so its
    /// contents affect unlock results.
    /// </summary>
    private Dictionary<int, RuneTabInfo> mRuneTabInfo = new Dictionary<int, RuneTabInfo>();

    //符文升级数据
    private Dictionary<int, Dictionary<int, RuneUpLvMeta>> dicRuneUpLvMetas = new Dictionary<int, Dictionary<int, RuneUpLvMeta>>();
    /// <summary>
    /// Rune id, then level, to the number of lowest-level runes that one rune at that level equals,
    /// as computed by CalculateOneLevelRuneCount.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> dicConvertOneLevelRune = new Dictionary<int, Dictionary<int, int>>();

    /// <summary>
    /// Adding a duplicate (id, level) row to either dictionary throws. The count is worked out
    /// while the rows are still being loaded, so a row whose lower levels for the same id have not
    /// been added yet gets a count of 0.
    /// </summary>
    public override void Init()
    {
         List<IMeta> upLvMetas = DaoManager.Instance.GetDao<RuneUpLvDao>(DBName.RuneUpLvDB).QueryAll();
        for (int i = 0; i < upLvMetas.Count; i++)
        {
            RuneUpLvMeta meta = (RuneUpLvMeta)upLvMetas[i];
            int id = meta.Id;
            int lv = meta.Level;
            if (!dicRuneUpLvMetas.TryGetValue(id, out Dictionary<int, RuneUpLvMeta> metaDict))
            {
                metaDict = new Dictionary<int, RuneUpLvMeta>();
                dicRuneUpLvMetas.Add(id, metaDict);
            }
            metaDict.Add(lv, meta);

            if (!dicConvertOneLevelRune.TryGetValue(id, out Dictionary<int, int> convertDict))
            {
                convertDict = new Dictionary<int, int>();
                dicConvertOneLevelRune.Add(id, convertDict);
            }
            // Runs after the current row is stored, but the walk only reads lower levels, which
            // must already be present.
            int count = CalculateOneLevelRuneCount(meta);
            convertDict.Add(lv, count);
        }
    }

    /// <summary>
    /// Walks down one level at a time from meta.Level to the lowest level in GetRuneLvRange,
    /// multiplying by Num + 1 of each level it leaves. Example: levels 1 to 3, Num 2 at level 2 and
    /// Num 3 at level 3: n = 1 * 4 = 4, then 4 * 3 = 12, then the lowest level is reached and 12 is
    /// returned. A rune already at the lowest level returns num unchanged, and a missing lower
    /// level returns 0.
    /// </summary>
    public int CalculateOneLevelRuneCount(RuneUpLvMeta meta, int num = 1)
    {
        if (meta == null)
        {
            return 0;
        }
        var runeUpLv = Singleton<DaoManager>.Instance.GetDao(DBName.RuneUpLvDB) as RuneUpLvDao;
        // Element 0 of the range is used as the lowest level; the walk stops there.
        int level = runeUpLv.GetRuneLvRange(meta.Id)[0];
        int n = num;
        while (meta.Level > level)
        {
            int prevLevel = meta.Level - 1;
            if (!dicRuneUpLvMetas.TryGetValue(meta.Id, out Dictionary<int, RuneUpLvMeta> metaDict) || !metaDict.TryGetValue(prevLevel, out RuneUpLvMeta preMeta))
            {
                return 0;
            }

            n = n * (meta.Num + 1);
            meta = preMeta;
        }
        return n;
    }

    /// <summary>
    /// Reads the count cached by Init and multiplies it by num; for example, a cached 12 and num 3
    /// give 36. Returns 0 for null and for any id or level not cached.
    /// </summary>
    public int GetOneLevelRuneCount(RuneUpLvMeta meta, int num = 1)
    {
        if (meta == null)
        {
            return 0;
        }
        int count = 0;
        if (dicConvertOneLevelRune.TryGetValue(meta.Id, out Dictionary<int, int> convertDict) && convertDict.TryGetValue(meta.Level, out int perRuneCount))
        {
            count = num * perRuneCount;
        }
        return count;
    }

    /// <summary>
    /// Returns null when the id or level is not in the cache.
    /// </summary>
    public RuneUpLvMeta GetRuneUpLvMeta(int id, int level)
    {
        RuneUpLvMeta meta = null;
        if (dicRuneUpLvMetas.TryGetValue(id, out Dictionary<int, RuneUpLvMeta> metaDict) && metaDict.TryGetValue(level, out RuneUpLvMeta found))
        {
            meta = found;
        }
        return meta;
    }


    public string GetRuneDescById(GameData key)
    {
        RuneUpLvMeta config = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, key) as RuneUpLvMeta;
        return config.PropDes;
    }

    /// <summary>
    /// Parses vibrationLevel as "level:quality" and vibration as ";"-separated "propId:value"
    /// pairs, for example "3:2" and "101:50;102:20" give level 3, quality 2 and two description
    /// lines. Each line is the attribute's display name and its formatted value; a non-empty
    /// special string is added as a final line. Malformed numbers make int.Parse throw.
    /// </summary>
    public RunTabVirationData GetRuneViration(string vibrationLevel, string vibration, string special)
    {
        string[] levelInfo = vibrationLevel.Split(":");
        int level = int.Parse(levelInfo[0]);
        string quality = levelInfo[1];
        string[] pairs = vibration.Split(";");
        List<string> descList = new List<string>();

        for (int i = 0; i < pairs.Length; i++)
        {
            string[] pair = pairs[i].Split(":");
            int propId = int.Parse(pair[0]);
            int propValue = int.Parse(pair[1]);
            AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propId) as AttributeDisplayMeta;
            string desc = meta.Display + ": " + Singleton<ToolManager>.Instance.GetPropValueByMeta(meta, propValue);
            descList.Add(desc);
        }
        if (special != "")
            descList.Add(special);
        string tip = string.Format(LanguageManager.Get("RuneResonceTip"), level, quality);
        RunTabVirationData vData = new RunTabVirationData(level, tip, descList, vibration); //0.   tip  1.描述列表  2.0当前激活状态  1.激活状态 
        vData.level = level;
        vData.quality = int.Parse(quality);
        // The special line is the last entry of descList when this flag is set.
        vData.isHaveSpecial = special != "";

        return vData;
    }

    public List<RunTabVirationData> GetRuneVirationDescByRunTab(int runeTab)
    {
        RuneTabMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, runeTab) as RuneTabMeta;

        return meta.RuneDescList;
    }

    /// <summary>
    /// 根据品质获取符文背包数据
    /// </summary>
    /// <returns></returns>
    public List<ItemPropertyData> GetRuneDataByQuality(int quality)
    {
        List<ItemPropertyData> vList = new List<ItemPropertyData>();

        Dictionary<int, int> itemIDExist = new Dictionary<int, int>();
        var list = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);
        if (quality == 0)
        {
            return list;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].GetItemMeta().Quality == quality)
            {
                int id = list[i].GetItemMeta().ItemIdx;
                if (!itemIDExist.ContainsKey(id))
                {
                    vList.Add(list[i]);
                    itemIDExist.Add(list[i].GetItemMeta().ItemIdx, list[i].GetRuneLevel());
                }
                else if (itemIDExist.ContainsKey(id) && itemIDExist[id] != list[i].GetRuneLevel())
                {
                    vList.Add(list[i]);
                }
            }
        }

        // Highest rune level first; equal levels are ordered by item id, ascending.
        vList.Sort((ItemPropertyData propA, ItemPropertyData propB) =>
        {
            var a = propA.GetRuneLevel();
            var b = propB.GetRuneLevel();
            if (a != b)
            {
                return a > b ? -1 : 1;
            }
            else
            {
                return propA.GetItemId().CompareTo(propB.GetItemId());
            }
        });
        return vList;
    }

    /// <summary>
    /// 根据符文栏ID展示符文数据
    /// </summary>
    /// <returns></returns>
    public List<ItemPropertyData> GetRuneDataByTabAndQuality(int runeTab, int quality, int runePos)
    {
        List<ItemPropertyData> vList = new List<ItemPropertyData>();
        Dictionary<int, int> itemIDExist = new Dictionary<int, int>();
        var list = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);

        RuneTabMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, runeTab) as RuneTabMeta;

        foreach (var item in list)
        {
            var i = item.GetItemMeta();
            if (i.Type == 3 || i.Type == meta.Type)
            {
                if (quality == 0 || quality == i.Quality)
                {
                    int id = i.ItemIdx;
                    if (!itemIDExist.ContainsKey(id))
                    {
                        vList.Add(item);
                        itemIDExist.Add(i.ItemIdx, item.GetRuneLevel());
                    }
                    else if (itemIDExist.ContainsKey(id) && item.GetRuneLevel() != itemIDExist[id])
                    {
                        vList.Add(item);
                    }
                }
            }
        }

        // Ends up holding the item id in slot runePos, or 0 when that slot is empty or out of
        // range. The loop is the same as reading runeList[runePos].Idx.
        int posRuneItemId = 0;
        var runeList = GetRuneDataByTab(runeTab);
        if (runeList.Count > 0)
        {
            for (int i = 0; i < runeList.Count; i++)
            {
                if (runeList[i].Idx > 0)
                {
                    if (i == runePos)
                    {
                        posRuneItemId = runeList[i].Idx;
                        break;
                    }
                }
            }
        }

        vList.Sort((ItemPropertyData propA, ItemPropertyData propB) =>
        {
            var a = propA.GetRuneLevel();
            var b = propB.GetRuneLevel();

            var posA = 0;
            var posB = 0;

            // The slot's ItemMeta is looked up again on every comparison. Runes that match it get
            // -1, so they sort ahead of runes that get 0.
            if (posRuneItemId != 0)
            {
                ItemMeta posMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, posRuneItemId) as ItemMeta;
                if (posRuneItemId == propA.GetItemId() || propA.GetItemMeta().TypeValue == posMeta.TypeValue)
                {
                    posA = -1;
                }
                if (posRuneItemId == propB.GetItemId() || propB.GetItemMeta().TypeValue == posMeta.TypeValue)
                {
                    posB = -1;
                }
            }

            if (posA != posB)
            {
                return posA.CompareTo(posB);
            }
            else
            {
                // Ties are broken by level, highest first, then by item id, ascending.
                if (a != b)
                {
                    return a > b ? -1 : 1;
                }
                else
                {
                    return propA.GetItemId().CompareTo(propB.GetItemId());
                }
            }
        });
        return vList;
    }

    /// <summary>
    /// 获取背包中等级为Level  的ID为ID 的符文数量
    /// </summary>
    /// <returns></returns>
    public int GetRuneCountWithLevel(int runeId, int runeLevel)
    {
        int count = 0;
        ItemMeta propMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, runeId) as ItemMeta;
        var list = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);
        for (int i = 0; i < list.Count; i++)
        {
            if (propMeta.Quality == list[i].GetItemMeta().Quality && list[i].GetItemId() == runeId
                && list[i].GetRuneLevel() == runeLevel)
            {
                count += list[i].GetItemCount();
            }
        }
        return count;
    }



    /// <summary>
    /// 获取与runeId同品质、等级小于runeLevel的符文
    /// </summary>
    /// <param name="runeId"></param>
    /// <param name="runeLevel"></param>
    public List<ItemPropertyData> GetHasRuneData(int runeId, int runeLevel)
    {
        List<ItemPropertyData> vList = new List<ItemPropertyData>();
        ItemMeta propMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, runeId) as ItemMeta;
        var list = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);
        for (int i = 0; i < list.Count; i++)
        {
            if (propMeta.Quality == list[i].GetItemMeta().Quality && list[i].GetRuneLevel() <= runeLevel - 1)
            {
                if (runeId == list[i].GetItemId())
                {
                    vList.Add(list[i]);
                }
                else
                {
                    if (list[i].GetItemMeta().Type == 4)
                    {
                        vList.Add(list[i]);
                    }
                }
            }
        }
        return vList;
    }


    /// <summary>
    /// 是否可以进行升级
    /// </summary>
    /// <param name="runeId"></param>
    /// <param name="runeLevel"></param>
    /// <returns></returns>
    public bool CheckRuneCanLvup(int runeId, int runeLevel, NetCmd.RuneUnit runeUnit = null)
    {
        GameData key = new GameData();
        key["Id"] = runeId;
        key["Level"] = runeLevel;

        RuneUpLvMeta runeMeta = (Singleton<DaoManager>.Instance.GetDao<RuneUpLvDao>(DBName.RuneUpLvDB).Query(key)) as RuneUpLvMeta;
        if (runeMeta == null)
        {
            return false;
        }

        int[] otherLackMaterial = GetLackMaterial(runeId, runeLevel, runeUnit);
        int[] ints = ((Singleton<DaoManager>.Instance.GetDao(DBName.RuneUpLvDB)) as RuneUpLvDao).GetRuneLvRange(runeId);
        bool stoneEnough = false;
        if (ints != null)
        {
            // The level is clamped into the rune's level range before the cost is worked out. The
            // fee's item id is the first ":" field of Cost.
            int num = GetCostMaterialNum(runeId, Mathf.Clamp(runeLevel, ints[0], ints[1]), 1, runeUnit);

            if (!string.IsNullOrEmpty(runeMeta.Cost))
            {
                int itemid = int.Parse((runeMeta.Cost).Split(":")[0]);
                stoneEnough = Singleton<ItemModel>.Instance.CheckItemCount(itemid, num, false);
            }
        }
        else
        {
            Logger.LogError("");
        }

        return otherLackMaterial[1] <= 0 && stoneEnough;
    }

    /// <summary>
    /// Returns the second ":" field of a cost string as costNum, for example "2001:30" gives 30.
    /// Returns false, with costNum 0, for an empty string, a string with fewer than two fields, or
    /// a non-numeric second field.
    /// </summary>
    private bool TryParseCost(string costStr, out int costNum)
    {
        costNum = 0;
        if (string.IsNullOrEmpty(costStr))
        {
            return false;
        }

        string[] info = costStr.Split(':');
        if (info.Length < 2 || !int.TryParse(info[1], out costNum))
        {
            return false;
        }

        return true;
    }



    /// <summary>
    /// 从runeLevel级开始，计算num个符文runeId所需要花费的金币数量
    /// </summary>
    public int GetCostMaterialNum(int runeId, int runeLevel, int num = 1, NetCmd.RuneUnit runeUnit = null)
    {
        if (runeLevel < 1 || num <= 0)
        {
            return 0;
        }

        int cost = 0;

        List<ItemPropertyData> itemList = GetHasRuneData(runeId, runeLevel);
        // Holds the total held count per level, summed across stacks, including other-id Type 4
        // stacks returned by GetHasRuneData.
        Dictionary<int, int> numDict = new Dictionary<int, int>();
        for (int i = 0; i < itemList.Count; i++)
        {
            int itemLv = itemList[i].GetRuneLevel();
            int itemCount = itemList[i].GetItemCount();
            if (numDict.TryGetValue(itemLv, out int cntBefore))
            {
                cntBefore += itemCount;
                numDict[itemLv] = cntBefore;
            }
            else
            {
                numDict.Add(itemLv, itemCount);
            }
        }

        int levelNumTotal = num;
        int curLv = runeLevel;
        while (curLv >= 1)
        {
            var key = new GameData();
            key["Id"] = runeId;
            key["Level"] = curLv;
            var runeMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, key) as RuneUpLvMeta;
            if (runeMeta == null)
            {
                break;
            }

            if (!TryParseCost(runeMeta.Cost, out int value))
            {
                break;
            }

            if (curLv < runeLevel)
            {
                if (runeUnit != null)
                {
                    if (curLv == runeUnit.Level)
                    {
                        //脱符文后, 再拆装同等级符文, 消耗会多一个
                        levelNumTotal--;
                    }
                }

                if (numDict.TryGetValue(curLv, out int levelNum))
                {
                    levelNumTotal -= levelNum;
                    levelNumTotal = Math.Max(levelNumTotal, 0);
                }
                cost += value * levelNumTotal;
            }
            else
            {
                cost += value;
            }

            if (levelNumTotal == 0)
            {
                break;
            }

            // Turns the count still needed at this level into the count needed one level below,
            // using this level's Num + 1.
            levelNumTotal = (runeMeta.Num + 1) * levelNumTotal;
            curLv -= 1;
        }

        return cost;
    }



    /// <summary>
    ///  获取升级材料 num个符文runeLevel级所需的下级符文总数量
    /// </summary>
    public int GetCostMaterials(int runeId, int runeLevel, int num = 1)
    {
        if (runeLevel < 1 || num <= 0)
        {
            return 0;
        }

        int cost = 0;
        while (runeLevel >= 1)
        {
            var key = new GameData();
            key["Id"] = runeId;
            key["Level"] = runeLevel;

            //  升级所需符文数量比较
            var runeMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, key) as RuneUpLvMeta;
            if (runeMeta == null)
            {
                break;
            }

            if (!TryParseCost(runeMeta.Cost, out int value))
            {
                break;
            }
            cost += num * value;
            // checked makes an overflowing multiplication throw OverflowException instead of
            // wrapping around.
            num = checked((runeMeta.Num + 1) * num);

            runeLevel--;
        }
        return cost;
    }

    /// <summary>
    /// 获取符文缺少量
    /// </summary>
    /// <param name="runeId"></param>
    /// <param name="runeLevel"></param>
    /// <returns></returns>
    public int[] GetLackMaterial(int runeId, int runeLevel, NetCmd.RuneUnit runeUnit = null)
    {
        GameData key = new GameData();
        key["Id"] = runeId;
        key["Level"] = runeLevel;

        //  升级所需符文数量比较
        RuneUpLvMeta runeMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, key) as RuneUpLvMeta;
        //n个当前符文升级所需的次级符文数量
        int willCostNum = GetOneLevelRuneCount(runeMeta);
        //拆卸已装备的符文
        var fittedCount = 0;
        if (runeUnit != null)
        {
            //需要减去当前符文栏的符文数量
            var fittedKey = new GameData
            {
                ["Id"] = runeUnit.Idx,
                ["Level"] = runeUnit.Level
            };

            // The fitted rune's level-up row is found by its own Idx and Level. If no row is
            // found, it counts as 0.
            var fittedMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, fittedKey) as RuneUpLvMeta;
            if (fittedMeta != null)
            {
                fittedCount = GetOneLevelRuneCount(fittedMeta);
            }
        }
        //需要升级的符文数量 = MAX(0, 升级所需 - (已持有 + 符文栏))
        willCostNum -= fittedCount;
        // n个当前符文升级所需的次级符文数量 - n个持有量的次级量
        int haveNum = 0;
        var runeList = GetHasRuneData(runeId, runeLevel);

        for (int i = 0; i < runeList.Count; i++)
        {
            int heldLevel = runeList[i].GetRuneLevel();
            int heldCount = runeList[i].GetItemCount();
            var meta = GetRuneUpLvMeta(runeId, heldLevel);
            if (meta != null)
            {
                //单个符文兑换该符文级量
                int perRuneCount = GetOneLevelRuneCount(meta);
                //持有符文转换次级量
                haveNum += perRuneCount * heldCount;
            }
        }

        /// n个当前符文升级所需的次级符文数量 - n个持有量的次级量
        int otherLackNum = willCostNum - haveNum;
        return new int[] { runeId, otherLackNum };
    }


    /// <summary>
    /// 检查符文栏是否解锁，阶级满足：如果阶级满足, 再判断符文栏符文是否全部激活; 返回true 表示已解锁， false: 未解锁
    /// </summary>
    /// <returns></returns>
    public bool CheckRuneTabIsLock(RuneTabMeta runeTabMeta, bool isShowTips = false)
    {
        var lv = Singleton<HeroModel>.Instance.GetLevel();
        if (lv < runeTabMeta.UnlockLv)
        {
            if (isShowTips) Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("ClickRuneTab_1"), runeTabMeta.UnlockLv));
            return false;
        }

        string value = runeTabMeta.UnlockVibration;
        if (value != "")
        {
            string[] vibration = value.Split(",");
            bool ret = true;
            for (int i = 0; i < vibration.Length; i++)
            {
                string[] parts = vibration[i].Split(":");
                // A tab with no summary yet fails the entry the same way as an unlocked tab that
                // is too low.
                if (mRuneTabInfo.ContainsKey(int.Parse(parts[0])) && mRuneTabInfo[int.Parse(parts[0])].unLock == false)
                {
                    ret = false;
                    if (isShowTips)
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ClickRuneTab_2"));
                    }
                    break;
                }
                else if (!mRuneTabInfo.ContainsKey(int.Parse(parts[0])))
                {
                    ret = false;
                    if (isShowTips)
                    {
                        var runeStr = GetForwardRuneName(value);
                        Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("ClickRuneTab_3"), runeStr, parts[1]));
                    }
                    break;
                }
                else
                {
                    // parts[2] is read here, so each entry needs three fields once its tab has a
                    // summary.
                    if (mRuneTabInfo[int.Parse(parts[0])].level < int.Parse(parts[1]) || mRuneTabInfo[int.Parse(parts[0])].quality < int.Parse(parts[2]))
                    {
                        ret = false;
                        if (isShowTips)
                        {
                            var runeStr = GetForwardRuneName(value);
                            Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("ClickRuneTab_3"), runeStr, parts[1]));
                        }
                        break;
                    }
                }
            }
            return ret;
        }
        return true;
    }

    /// <summary>
    /// Joins the names of every tab listed in UnlockVibration with ", ", not only the tab that
    /// failed.
    /// </summary>
    private string GetForwardRuneName(string unlockVibration)
    {
        string str = string.Empty;
        string[] vibration = unlockVibration.Split(",");
        for (int i = 0; i < vibration.Length; i++)
        {
            if (!string.IsNullOrEmpty(str))
            {
                str += ", ";
            }
            string tabId = vibration[i].Split(":")[0];
            var rune = Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, int.Parse(tabId)) as RuneTabMeta;
            str += rune.Name;

        }

        return str;
    }

    /// <summary>
    /// 获取背包中可以替换的符文
    /// </summary>
    public Dictionary<int, ItemPropertyData> GetAutoAddRunesData(int tabId)
    {
        RepeatedField<NetCmd.RuneUnit> mRuneUnits = GetRuneDataByTab(tabId).Clone();
        RuneTabMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, tabId) as RuneTabMeta;
        var list = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);

        //存放优先使用的符文列表
        List<ItemPropertyData> mSortRunes = new List<ItemPropertyData>();
        for (int j = 0; j < list.Count; j++)
        {
            var type = list[j].GetItemMeta().Type;
            if (type == 3 || type == meta.Type)
            {
                mSortRunes.Add(list[j]);
            }
        }
        //优先级：等级降序, 品质降序, ObjId升序
        mSortRunes.Sort(delegate (ItemPropertyData a, ItemPropertyData b)
        {
            if (a.GetRuneLevel() != b.GetRuneLevel())
            {
                return a.GetRuneLevel() > b.GetRuneLevel() ? -1 : 1;
            }
            else
            {
                if (a.GetItemMeta().Quality != b.GetItemMeta().Quality)
                {
                    return a.GetItemMeta().Quality > b.GetItemMeta().Quality ? -1 : 1;
                }
                else
                {
                    return a.ObjId.CompareTo(b.ObjId);
                }
            }
        });

        //自动添加符文
        Dictionary<int, ItemPropertyData> resList = new Dictionary<int, ItemPropertyData>();

        for (int i = 0; i < mSortRunes.Count; i++)
        {
            int posValue = -1;

            // Assumes five slots. An empty tab gets five empty units the first time, so the
            // indexing below stays in range.
            for (int k = 0; k < 5; k++)
            {
                if (mRuneUnits.Count == 0)
                {
                    for (int y = 0; y < 5; y++)
                    {
                        NetCmd.RuneUnit rune = new NetCmd.RuneUnit();
                        mRuneUnits.Add(rune);
                    }
                }
                posValue = k;
                if (mRuneUnits[k].Idx == 0)
                {
                    //如果符文背包道具与其他位置道具相同或相同位置不能放根据配置检测的道具时跳过
                    if (CheckTabRuneListByItemId(mRuneUnits, mSortRunes[i].GetItemId(), posValue)) continue;

                    NetCmd.RuneUnit rune = new NetCmd.RuneUnit();
                    rune.Idx = mSortRunes[i].GetItemId();
                    rune.Level = mSortRunes[i].GetRuneLevel();
                    rune.Bind = (uint)mSortRunes[i].GetBound();
                    mRuneUnits[posValue] = rune;
                    if (!resList.ContainsKey(posValue))
                    {
                        resList.Add(posValue, mSortRunes[i]);
                    }
                }
                //符文栏已经有符文了
                else
                {
                    //检查是相同的符文,然后相同的符文如果不同等级则检测符文栏符文是否更高等级
                    if (!CheckWearRuneLv(mRuneUnits, mSortRunes[i].GetItemId(), posValue, mSortRunes[i].GetRuneLevel())) continue;

                    NetCmd.RuneUnit rune = new NetCmd.RuneUnit();
                    rune.Idx = mSortRunes[i].GetItemId();
                    rune.Level = mSortRunes[i].GetRuneLevel();
                    rune.Bind = (uint)mSortRunes[i].GetBound();
                    mRuneUnits[posValue] = rune;
                    if (!resList.ContainsKey(posValue))
                    {
                        resList.Add(posValue, mSortRunes[i]);
                    }
                    else
                    {
                        resList[posValue] = mSortRunes[i];
                    }
                }
            }
        }

        return resList;

    }


    /// <summary>
    /// 检测符文栏是否可以镶嵌符文
    /// </summary>
    public bool CheckHaveRuneEnq(int tabId, int pos = 0)
    {
        RuneTabMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, tabId) as RuneTabMeta;
        RepeatedField<NetCmd.RuneUnit> mRuneUnits = GetRuneDataByTab(tabId);
        var list = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);
        if (list.Count <= 0) return false;
        for (int j = 0; j < list.Count; j++)
        {
            var type = list[j].GetItemMeta().Type;
            if (type == 3 || type == meta.Type)
            {
                if (mRuneUnits.Count == 0)
                {
                    return true;
                }

                bool isInTab = Singleton<RuneModel>.Instance.CheckTabRuneByItemId(tabId, list[j].GetItemId(), pos);
                bool isRePlace = Singleton<RuneModel>.Instance.CheckBagIsReplace(tabId, list[j].GetItemId(), pos, list[j].GetRuneLevel());
                if (!isInTab || isRePlace)
                {
                    // Uses the live slot list, so pos must be below its count.
                    if (mRuneUnits[pos].Idx == 0)
                    {
                        //检测该符文是否能装配到符文栏中
                        if (!CheckTabRuneListByItemId(mRuneUnits, list[j].GetItemId(), pos)) return true;

                    }
                    else
                    {// 检查符文栏是否可以替换
                        if (CheckWearRuneLv(mRuneUnits, list[j].GetItemId(), pos, list[j].GetRuneLevel()))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获取符文 因为需要更新符文栏红点
    /// </summary>
    public ItemPropertyData GetHaveRuneData(int tabId, int pos = 0)
    {
        RuneTabMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, tabId) as RuneTabMeta;
        RepeatedField<NetCmd.RuneUnit> mRuneUnits = GetRuneDataByTab(tabId);
        var list = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);
        for (int j = 0; j < list.Count; j++)
        {
            var type = list[j].GetItemMeta().Type;
            if (type == 3 || type == meta.Type)
            {
                if (mRuneUnits.Count == 0)
                {
                    return list[j];
                }

                if (mRuneUnits[pos].Idx == 0)
                {
                    //检测该符文是否能装配到符文栏中
                    if (!CheckTabRuneListByItemId(mRuneUnits, list[j].GetItemId(), pos)) return list[j];

                }
                else
                {// 检查符文栏是否可以替换
                    if (CheckWearRuneLv(mRuneUnits, list[j].GetItemId(), pos, list[j].GetRuneLevel()))
                    {
                        return list[j];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true when the tab passes CheckRuneTabIsLock and any of positions 0 to 4 can take a
    /// bag rune. When the tab is locked, the slot checks are skipped.
    /// </summary>
    public bool CheckRuneTabRed(int tabId)
    {
        RuneTabMeta runeTabMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, tabId) as RuneTabMeta;
        //符文栏是否解锁
        var isUnLock = CheckRuneTabIsLock(runeTabMeta);
        //获取符文栏的所有符文
        var runeList = GetRuneDataByTab(tabId);

        //检测道具是否可以替换和添加
        for (int i = 0; i < 5; i++)
        {
            if (isUnLock && CheckHaveRuneEnq(tabId, i))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 检测背包中符文是否可以替换和添加符文栏
    /// Id  符文栏ID
    /// ItemId 检测符文ID
    /// pos 检测位置
    /// </summary>
    public bool CheckTabRuneByItemId(int tabId, int itemId, int pos)
    {
        RepeatedField<NetCmd.RuneUnit> mRuneUnits = GetRuneDataByTab(tabId);
        ItemMeta inputId = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (mRuneUnits.Count > 0)
        {
            for (int i = 0; i < mRuneUnits.Count; i++)
            {
                if (mRuneUnits[i].Idx > 0)
                {
                    ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, mRuneUnits[i].Idx) as ItemMeta;
                    if (i != pos)
                    {
                        if (mRuneUnits[i].Idx == itemId || meta.TypeValue == inputId.TypeValue)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    //符文栏是否能放符文
    public bool CheckBagIsReplace(int tabId, int itemId, int pos, int Lv)
    {
        RepeatedField<NetCmd.RuneUnit> mRuneUnits = GetRuneDataByTab(tabId);
        ItemMeta inputId = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (mRuneUnits.Count > 0)
        {
            for (int i = 0; i < mRuneUnits.Count; i++)
            {
                if (mRuneUnits[i].Idx > 0)
                {
                    ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, mRuneUnits[i].Idx) as ItemMeta;
                    if (i == pos)
                    {
                        if (mRuneUnits[i].Idx == itemId || meta.TypeValue == inputId.TypeValue)
                        {
                            if (Lv > mRuneUnits[i].Level)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Scans the whole bag and returns true when any rune with the same item id or TypeValue as
    /// itemId has a level above the rune in slot pos. An empty slot list gives false.
    /// </summary>
    public bool CheckTabRuneIsReplace(int tabId, int itemId, int pos)
    {
        RepeatedField<NetCmd.RuneUnit> mRuneUnits = GetRuneDataByTab(tabId);
        ItemMeta inputId = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (mRuneUnits.Count > 0)
        {
            var allRunes = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.RUNE);
            for (int i = 0; i < allRunes.Count; i++)
            {
                if (itemId == allRunes[i].GetItemId() || inputId.TypeValue == allRunes[i].GetItemMeta().TypeValue)
                {
                    if (allRunes[i].GetRuneLevel() > mRuneUnits[pos].Level)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same test as CheckTabRuneByItemId, but on a slot list passed in by the caller, such as the
    /// working copy in GetAutoAddRunesData.
    /// </summary>
    public bool CheckTabRuneListByItemId(RepeatedField<NetCmd.RuneUnit> runeUnits, int itemId, int pos)
    {
        ItemMeta inputId = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        for (int i = 0; i < runeUnits.Count; i++)
        {
            if (runeUnits[i].Idx > 0)
            {
                ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, runeUnits[i].Idx) as ItemMeta;
                if (i != pos)
                {
                    if (runeUnits[i].Idx == itemId || meta.TypeValue == inputId.TypeValue)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //符文栏是否同一时类型比配置符文等级高
    public bool CheckWearRuneLv(RepeatedField<NetCmd.RuneUnit> runeUnits, int itemId, int pos, int Lv)
    {
        ItemMeta inputId = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        for (int i = 0; i < runeUnits.Count; i++)
        {
            if (runeUnits[i].Idx > 0)
            {
                ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, runeUnits[i].Idx) as ItemMeta;
                if (i == pos)
                {
                    if (runeUnits[i].Idx == itemId || meta.TypeValue == inputId.TypeValue)
                    {
                        if (runeUnits[i].Level < Lv)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    //检测符文列表中道具变化
    public bool CheckTabRunelistChange(int tabId, int runeLevel, int runeQuality, bool isUnEngrave = false)
    {
        RuneTabInfo runeTab = GetRuneTabInfoByTab(tabId);
        RepeatedField<NetCmd.RuneUnit> mRuneUnits = GetRuneDataByTab(tabId);

        bool isUnlock = false;
        if (tabId == 1)
        {
            isUnlock = CheckRuneTabIsLock(Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, Math.Clamp(tabId + 1, 2, 10)) as RuneTabMeta)
            || CheckRuneTabIsLock(Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, Math.Clamp(tabId + 2, 2, 10)) as RuneTabMeta)
            || CheckRuneTabIsLock(Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, Math.Clamp(tabId + 3, 2, 10)) as RuneTabMeta);
        }
        else
        {
            isUnlock = CheckRuneTabIsLock(Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, Math.Clamp(tabId + 1, 2, 10)) as RuneTabMeta)
            || CheckRuneTabIsLock(Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, Math.Clamp(tabId + 2, 2, 10)) as RuneTabMeta);
        }

        // An empty slot list never enters the loop, so it counts as full.
        bool isFull = true;
        for (int i = 0; i < mRuneUnits.Count; i++)
        {
            if (mRuneUnits[i].Idx == 0)
            {
                isFull = false;
                break;
            }
        }

        //满阶并且阶级下降
        //随便选择符文栏置入符文 返回true
        if (runeTab.quality != 0 && (runeLevel < runeTab.level || runeQuality < runeTab.quality) && isFull && isUnlock)
        {
            return true;
        }

        if (runeTab.quality != 0 && isFull && isUnEngrave && isUnlock)
        {
            return true;
        }

        return false;
    }

    //根据符文栏id获取符文栏详细信息
    public RepeatedField<NetCmd.RuneUnit> GetRuneDataByTab(int tab)
    {
        if (mRuneDataDict.ContainsKey(tab))
        {
            return mRuneDataDict[tab];
        }

        return new RepeatedField<NetCmd.RuneUnit>();
    }

    //根据符文栏id获取符文栏信息
    public RuneTabInfo GetRuneTabInfoByTab(int tab)
    {
        if (mRuneTabInfo.ContainsKey(tab))
        {
            return mRuneTabInfo[tab];
        }

        return new RuneTabInfo();
    }


    /// <summary>
    /// Adds up the attribute values of every filled slot's level-up row, keyed by attribute id. An
    /// unknown tab gives an empty dictionary.
    /// </summary>
    public Dictionary<int, int> GetRuneTabAttrs(int runeTabId)
    {
        Dictionary<int, int> attrs = new Dictionary<int, int>();

        if (mRuneDataDict.ContainsKey(runeTabId))
        {
            RepeatedField<NetCmd.RuneUnit> mRunes = mRuneDataDict[runeTabId];

            foreach (NetCmd.RuneUnit mRune in mRunes)
            {
                if (mRune.Idx > 0)
                {
                    GameData key = new GameData();
                    key["Id"] = mRune.Idx;
                    key["Level"] = mRune.Level;
                    RuneUpLvMeta runeMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, key) as RuneUpLvMeta;
                    for (int j = 0; j < runeMeta.Prop.Count; j++)
                    {
                        AttrInfo attInfo = runeMeta.Prop[j];
                        if (attrs.ContainsKey(attInfo.id))
                        {
                            attrs[attInfo.id] += attInfo.value;
                        }
                        else
                        {
                            attrs.Add(attInfo.id, attInfo.value);
                        }
                    }
                }
            }

        }

        return attrs;
    }

    /// <summary>
    /// Scores the summed attributes from GetRuneTabAttrs with the equipment scoring in EquipModel.
    /// </summary>
    public double GetRuneTabScore(int runeTabId)
    {
        return Singleton<EquipModel>.Instance.GetScore(GetRuneTabAttrs(runeTabId));
    }

    /// <summary>
    /// 初始化符文栏信息 
    /// </summary>
    /// <param name="proto"></param>
    public void InitRuneTabData(NetCmd.RuneTabList proto)
    {
        mRuneDataDict.Clear();
        mRuneTabInfo.Clear();
        for (int i = 0; i < proto.List.Count; i++)
        {
            NetCmd.RuneTab mRuneData = proto.List[i];
            RepeatedField<NetCmd.RuneUnit> mUnits = new RepeatedField<NetCmd.RuneUnit>();
            for (int k = 0; k < mRuneData.List.Count; k++)
            {
                mUnits.Add(mRuneData.List[k]);
            }
            mRuneDataDict.Add(mRuneData.Tabid, mUnits);
            // Each call also refreshes the unlock flag of every tab summarised so far, so a tab
            // whose prerequisite comes later in the list is corrected on later calls.
            UpdateRuneTabInfo(mRuneData.Tabid, mUnits);
        }

        //查询符文栏配置表 
        List<IMeta> mRunePageMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.RuneTabDB);
        for (int i = 0; i < mRunePageMetas.Count; i++)
        {
            RuneTabMeta data = (RuneTabMeta)mRunePageMetas[i];
            if (data.Id > proto.List.Count)
            {
                RepeatedField<NetCmd.RuneUnit> mUnits = new RepeatedField<NetCmd.RuneUnit>();
                UpdateRuneTabInfo(data.Id, mUnits);
            }
        }
    }

    /// <summary>
    /// The summary level is the lowest slot Level, and the summary quality is the lowest ItemDB
    /// quality among filled slots. Both start at 999 only when there are exactly five slots;
    /// otherwise they start at 0 and stay 0 unless a value is negative. Example: five filled slots
    /// with levels 3, 5, 4, 4, 6 and qualities 2, 3, 2, 4, 3 give level 3 and quality 2. Empty
    /// slots still count towards the level minimum, and five empty slots leave the quality at 999.
    /// </summary>
    public void UpdateRuneTabInfo(int tabId, RepeatedField<NetCmd.RuneUnit> mRuneUnits)
    {
        RuneTabInfo mRuneTabDto = new RuneTabInfo();
        int level = 0;
        int quality = 0;

        if (mRuneUnits.Count == 5)
        {
            level = 999;
            quality = 999;
        }

        for (int i = 0; i < mRuneUnits.Count; i++)
        {
            if (mRuneUnits[i].Level < level)
            {
                level = mRuneUnits[i].Level;
            }

            //1表示未开启栏位 0 则是表示空白栏位
            if (mRuneUnits[i].Idx > 0)
            {
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, mRuneUnits[i].Idx) as ItemMeta;
                int itemQuality = itemMeta.Quality;
                if (itemQuality < quality)
                {
                    quality = itemQuality;
                }
            }
        }

        mRuneTabDto.level = level;
        mRuneTabDto.quality = quality;
        mRuneTabDto.unLock = CheckRuneTabIsLock(Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, tabId) as RuneTabMeta);

        if (mRuneTabInfo.ContainsKey(tabId))
        {
            mRuneTabInfo[tabId] = mRuneTabDto;
        }
        else
        {
            mRuneTabInfo.Add(tabId, mRuneTabDto);
        }

        //更新符文栏是否解锁变化
        foreach (var item in mRuneTabInfo)
        {
            item.Value.unLock = CheckRuneTabIsLock(Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, item.Key) as RuneTabMeta);
        }
    }

    /// <summary>
    /// op picks how obj is cast. Engrave expects a RepeatedField of RuneEngraveUnit, UnEngrave a
    /// RuneUnEngrave, and LevelUp a RuneUpLv. Each path writes the server's unit into the slot and
    /// re-summarises that tab.
    /// </summary>
    public void UpdateRuneTabData(int op, object obj)
    {
        if (op == (int)RuneOp.Engrave)
        {
            RepeatedField<NetCmd.RuneEngraveUnit> result = (RepeatedField<NetCmd.RuneEngraveUnit>)obj;
            for (int k = 0; k < result.Count; k++)
            {
                NetCmd.RuneEngraveUnit engraveUnit = result[k];
                if (mRuneDataDict.ContainsKey(engraveUnit.Id))
                {
                    mRuneDataDict[engraveUnit.Id][engraveUnit.Pos] = engraveUnit.Ackdata;
                }
                else
                {
                    // A tab seen for the first time gets five empty slots before the engraved
                    // position is written.
                    RepeatedField<NetCmd.RuneUnit> units = new RepeatedField<NetCmd.RuneUnit>();
                    for (int i = 0; i < 5; i++)
                    {
                        NetCmd.RuneUnit rune = new NetCmd.RuneUnit();
                        units.Add(rune);
                    }

                    units[engraveUnit.Pos] = engraveUnit.Ackdata;
                    mRuneDataDict[engraveUnit.Id] = units;
                }
                UpdateRuneTabInfo(engraveUnit.Id, mRuneDataDict[engraveUnit.Id]);
            }
        }
        if (op == (int)RuneOp.UnEngrave)
        {
            NetCmd.RuneUnEngrave result = (NetCmd.RuneUnEngrave)obj;
            // The indexer throws KeyNotFoundException if the tab was never loaded.
            var units = mRuneDataDict[result.Id];
            units[result.Pos] = new NetCmd.RuneUnit();
            UpdateRuneTabInfo(result.Id, units);
        }
        if (op == (int)RuneOp.LevelUp)
        {
            NetCmd.RuneUpLv result = (NetCmd.RuneUpLv)obj;
            // Only a LevelUp result with Type 2 changes tab data; other types leave the slots
            // unchanged.
            if (result.Type == 2)
            {
                var units = mRuneDataDict[result.Tab];
                units[result.Pos] = result.Ackdata;
                UpdateRuneTabInfo(result.Tab, units);
            }

        }
    }

    //获取合成符文数据
    public List<RuneCompositeMeta> GetFragmentCompositeMetas(bool needLv = false)
    {
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.RuneCompositeDB).OfType<RuneCompositeMeta>();
        if (needLv)
        {
            var heroLevel = Singleton<HeroModel>.Instance.GetLevel();
            list = list.Where(meta => heroLevel >= meta.NeedLv);
        }

        return list.OrderByDescending(meta => meta.Level).ToList();
    }

    //层级判定
    public List<ItemPropertyData> GetItemPropertyDatas(int level = 0)
    {
        List<ItemPropertyData> vList = new List<ItemPropertyData>();
        List<ItemPropertyData> all = Singleton<ItemModel>.Instance.GetTotalBagItems();
        for (int i = 0; i < all.Count; i++)
        {
            ItemPropertyData itemData = all[i];
            if (level == 0 || level == itemData.GetRuneLevel())
            {
                vList.Add(itemData);
            }
        }

        return vList;
    }

    /// <summary>
    /// The numeric values are the op codes that UpdateRuneTabData compares against.
    /// </summary>
    public enum RuneOp
    {
        Engrave = 1,
        UnEngrave = 2,
        LevelUp = 3
    }
}
