/*
 * Keeps the player's auto-battle settings in memory and persists each change as a string under a
 * key. `SetData` reads every setting from ClientDataManager into a fresh AutoAttackData, falling
 * back to defaults for missing text. Quick-use items are the exception: they come from GameModule
 * save data. Setters update the in-memory value first and then write it back. HP and MP drug slots
 * are mirrored into sorted lists, and are also used to drive a red-dot check and a prompt when a
 * slotted drug runs out. A queue built from eight auto-skill positions decides which skill is
 * offered next; the caller must report back through `ReleaseSkill` before another one is chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoAttackModel : Singleton<AutoAttackModel>
{
    /// <summary>
    /// `AutoKey` and `DateClear` use these member names as the actual storage keys, so renaming a
    /// member orphans whatever was saved under its old name.
    /// </summary>
    private enum EnumAutoKey
    {
        AttackScope,
        AttackorAutoBeat,
        AttackorAutoAttack,
        AutoBuyDrug,
        AutoPetSkill,
        AutoPetFood,
        ItemSetting,
        ItemRevive,
        PickItemQualityDatas,
        PickItemKindDatas,
        PickEquipQualityDatas,
        QuickItemDatas,
        SkillSetting,
        PVPInterest
    }
    private enum EnumAutoState
    {
        Close,
        Open
    }
    public readonly bool isOpenPick = false;
    public readonly bool isOpenQuick = false;
    /// <summary>
    /// Maps a UI index to a stored item-kind value; the pick methods save the value, not the index,
    /// so `AddItemKindData(1)` stores 2.
    /// </summary>
    public List<int> AutoItemKind = new List<int>() {
        3, 2, 4, 8, 9
    };
    /// <summary>
    /// Maps a UI index to a stored quality value, shared by both the item and the equipment quality
    /// filters.
    /// </summary>
    public List<int> AutoItemQuality = new List<int>() {
        1, 2, 3, 4, 5
    };
    private AutoAttackData datas;

    /// <summary>
    /// Derived copies of the configured HP and MP slots, rebuilt by `UpdateItemSetting`; they hold
    /// only slots with a nonzero itemId and are sorted by value.
    /// </summary>
    public List<AutoAttackData.ItemInfoSetting> hpItemSetting;
    public List<AutoAttackData.ItemInfoSetting> mpItemSetting;

    // 当前将要释放的技能
    private SkillAutoData readyReleaseSkill;
    /// <summary>
    /// Filled in skill-slot order and never dequeued, so a slot's position decides its priority on
    /// every scan.
    /// </summary>
    private Queue<SkillAutoData> queueSkill;

    // 战斗范围设置
    private List<float> _autoFightRang = null;
    // 战斗等待范围设置
    private List<float> _autoFightWaitRang = null;

    public override void Dispose()
    {

    }

    public override void Init()
    {
        // Loading data before registering the listeners means `OnUseDrug` and `IsHaveEmptyDrug`
        // never see a null `datas` once `Init` has returned.
        InitData();
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.UseItem, OnUseDrug);

        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.AutoHasEmptyDrug, IsHaveEmptyDrug, EnumFunctionId.AutoFight);

        // Collects the ids of drugs in the bag at this moment, and hands them to RedManager as the
        // items tied to the empty-drug red dot.
        HashSet<int> autoDrug = new HashSet<int>();
        List<ItemPropertyData> itemlist = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.DRUG);
        for (int i=0;i < itemlist.Count;i++)
        {
            autoDrug.Add(itemlist[i].GetItemId());
        }
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(EnumRedType.AutoHasEmptyDrug, autoDrug);
    }

    /// <summary>
    /// With no slots configured at all, the red dot shows whatever is in the bag; otherwise it
    /// shows when either the HP side or the MP side has an unfilled slot that a bag drug could
    /// fill.
    /// </summary>
    public bool IsHaveEmptyDrug()
    {
        if (datas.item.settings.Count == 0)
        {
            return true;
        }

        bool redHP = IsHpHaveEmptyFit();
        bool redMP = IsMpHaveEmptyFit();
        return redHP || redMP;
    }

    /// <summary>
    /// Returns true only when the bag holds an instant or continuous HP drug, at least one HP slot
    /// exists, and every HP slot has itemId 0. For example, slots Hp(0), Hp(0), Mp(5) with an HP
    /// potion in the bag give true, but one Hp slot holding any id gives false.
    /// </summary>
    public bool IsHpHaveEmptyFit()
    {
        if (Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.HP).Count == 0 && Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.HPContinuous).Count == 0)
        {
            return false;
        }

        int hpEmptySlot = 0; //对应位置未配置
        for (int i = 0; i < datas.item.settings.Count; i++)
        {
            AutoAttackData.ItemInfoSetting setting = datas.item.settings[i];
            if (setting.itemType == AutoAttackItemType.Hp)
            {
                hpEmptySlot++;
                if (setting.itemId != 0)
                {
                    return false;
                }
            }
        }
        return hpEmptySlot > 0;
    }

    public bool IsMpHaveEmptyFit()
    {
        if (Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.MP).Count == 0 && Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.MPContinuous).Count == 0)
        {
            return false;
        }

        int mpEmptySlot = 0; //对应位置未配置
        for (int i = 0; i < datas.item.settings.Count; i++)
        {
            AutoAttackData.ItemInfoSetting setting = datas.item.settings[i];
            if (setting.itemType == AutoAttackItemType.Mp)
            {
                mpEmptySlot++;
                if (setting.itemId != 0)
                {
                    return false;
                }
            }
        }
        return mpEmptySlot > 0;
    }

    /// <summary>
    /// `obj` must be a boxed int item id. Every slot holding that id is checked, so an id placed in
    /// two slots can raise the prompt twice.
    /// </summary>
    private void OnUseDrug(object obj)
    {  //当使用药水时，判断自动药水配置栏是否有药水，如果有配置，且使用了栏位上的药水，判断当前药水包时候有药水
        if (datas.item.settings.Count == 0)
        {
            return;
        }

        int itemId = (int)obj;
        for (int i = 0; i < datas.item.settings.Count; i++)
        {
            AutoAttackData.ItemInfoSetting setting = datas.item.settings[i];

            if (setting.itemId == itemId && setting.itemId != 0)
            {
                // Only reacts when `ItemModel.CheckItemCount(id, 1)` fails for the used item.
                if (!Singleton<ItemModel>.Instance.CheckItemCount(setting.itemId, 1))
                {
                    ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, setting.itemId) as ItemMeta;
                    // The item's `meta.Type` is cast to EnumDrugType, so the choice of prompt
                    // depends on whether other bag drugs of the same drug type exist: if so, the
                    // prompt jumps to the bag, otherwise to the Blot interface.
                    if (Singleton<ItemModel>.Instance.GetBagItemByHpMpType((EnumDrugType)meta.Type).Count > 0)
                    {
                        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("AutoAttack_Drug1"), () =>
                        {
                            Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.Bag);
                        });
                    }
                    else
                    {
                        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("AutoAttack_Drug2"), () =>
                        {
                            Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.Blot);
                        });
                    }
                }
            }
        }
    }

    public void InitData()
    {
        // These are recreated before the `try` block, so they exist even if the lookups below
        // throw.
        hpItemSetting = new List<AutoAttackData.ItemInfoSetting>();
        mpItemSetting = new List<AutoAttackData.ItemInfoSetting>();
        queueSkill = new Queue<SkillAutoData>();
        try
        {
            GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
            var job = Singleton<HeroModel>.Instance.GetJob();
            // Indexed by `(int)job`; an unknown job or a missing entry throws, which drops into
            // the reset path below.
            _autoFightRang = globalMeta.AutoFightRang[(int)job];
            _autoFightWaitRang = globalMeta.AutoFightWaitRang[(int)job];
            SetData();
        }
        catch (System.Exception e)
        {
            // A bad stored value makes `int.Parse` inside `SetData` throw; the handler then erases
            // every key and reloads defaults before rethrowing, so the caller still sees the
            // exception but `datas` is usable.
            Debug.LogError("自动战斗用户数据异常,将初始化全部设置" + e.Message);
            DateClear();
            SetData();
            throw;
        }
    }
    private void SetData()
    {
        // Missing or empty strings get the defaults chosen below: scope 1, auto-beat 0,
        // auto-attack 1, buy-drug 0, pet-skill 0, pet-food 1, PVP mode 1 and revive type 0. Text
        // that is not a number throws.
        datas = new AutoAttackData();

        string scopeval = GetString(AutoKey(EnumAutoKey.AttackScope), "");
        datas.attack.attackScope = string.IsNullOrEmpty(scopeval) ? 1 : int.Parse(scopeval);

        string orAutoBeatval = GetString(AutoKey(EnumAutoKey.AttackorAutoBeat), "");
        datas.attack.orAutoBeat = string.IsNullOrEmpty(orAutoBeatval) ? 0 : int.Parse(orAutoBeatval);

        string orAutoAttackval = GetString(AutoKey(EnumAutoKey.AttackorAutoAttack), "");
        datas.attack.orAutoAttack = string.IsNullOrEmpty(orAutoAttackval) ? 1 : int.Parse(orAutoAttackval);

        string autoBuyDrugval = GetString(AutoKey(EnumAutoKey.AutoBuyDrug), "");
        datas.attack.autoBuyDrug = string.IsNullOrEmpty(autoBuyDrugval) ? 0 : int.Parse(autoBuyDrugval);

        string autoPetSkillval = GetString(AutoKey(EnumAutoKey.AutoPetSkill), "");
        datas.attack.autoPetSkill = string.IsNullOrEmpty(autoPetSkillval) ? 0 : int.Parse(autoPetSkillval);

        string autoPetFood = GetString(AutoKey(EnumAutoKey.AutoPetFood), "");
        datas.attack.autoPetFood = string.IsNullOrEmpty(autoPetFood) ? 1 : int.Parse(autoPetFood);

        string PVPInterest = GetString(AutoKey(EnumAutoKey.PVPInterest), "");
        datas.attack.PVPInterest = (AttackMode)(string.IsNullOrEmpty(PVPInterest) ? 1 : int.Parse(PVPInterest));

        datas.item.InitItemData(GetString(AutoKey(EnumAutoKey.ItemSetting), ""));
        string itemRev = GetString(AutoKey(EnumAutoKey.ItemRevive), "");
        int itemRevDate = string.IsNullOrEmpty(itemRev) ? 0 : int.Parse(itemRev);
        datas.item.reviveType = (AutoAttackReviveType)(itemRevDate);
        datas.pick.InitItemQualityData(GetString(AutoKey(EnumAutoKey.PickItemQualityDatas), ""));
        datas.pick.InitItemKindData(GetString(AutoKey(EnumAutoKey.PickItemKindDatas), ""));
        datas.pick.InitEquipQualityData(GetString(AutoKey(EnumAutoKey.PickEquipQualityDatas), ""));
        // Quick items are read from GameModule's Item save data instead of a ClientDataManager
        // key, so `DateClear` does not reset them.
        datas.quick.InitQuickItemDatas(Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.Item));
        // Must run last, after `datas.item` is parsed, because it builds the HP and MP lists from
        // those slots.
        UpdateItemSetting();
    }

    /// <summary>
    /// Casts the int to EnumAutoKey and returns the raw stored string for that key, or an empty
    /// string if nothing is stored.
    /// </summary>
    public string DateDebug(int autoKey)
    {
        string key = GetString(AutoKey((EnumAutoKey)autoKey), "");
        return key;
    }
    public void DateClear()
    {
        // Writes null under every EnumAutoKey name, which are the same keys `AutoKey` produces.
        string[] enumNames = Enum.GetNames(typeof(EnumAutoKey));
        foreach (string ss in enumNames)
        {
            SetString(ss, null);
        }
    }
    private void UpdateItemSetting()
    {
        hpItemSetting.Clear();
        mpItemSetting.Clear();

        // Unconfigured slots (itemId 0) and slot types other than Hp and Mp are skipped.
        for (int i = 0; i < datas.item.settings.Count; i++)
        {
            AutoAttackData.ItemInfoSetting itemInfo = datas.item.settings[i];

            if (itemInfo.itemId != 0)
            {
                if (itemInfo.itemType == AutoAttackItemType.Hp)
                {
                    hpItemSetting.Add(itemInfo);
                }
                else if (itemInfo.itemType == AutoAttackItemType.Mp)
                {
                    mpItemSetting.Add(itemInfo);
                }
            }
        }

        // Ascending by threshold value, so the lowest value comes first; List.Sort is unstable, so
        // slots with equal values may come out in any order.
        hpItemSetting.Sort((a, b) => a.value.CompareTo(b.value));
        mpItemSetting.Sort((a, b) => a.value.CompareTo(b.value));
    }

    public bool IsNotInitSkillSetting()
    {
        // Reads GameModule's Skill save data rather than the SkillSetting key; it reports "not
        // initialised" for an empty string or for any text containing a comma.
        string savedItemId = Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.Skill);
        if (string.IsNullOrEmpty(savedItemId))
        {
            return true;
        }
        if (savedItemId.Contains(','))
        {
            return true;
        }
        return false;
    }
    public void SetInitSkillSetting()
    {
        SetString(AutoKey(EnumAutoKey.SkillSetting), "1");
    }

    public int GetAttackScope
    {
        get { return datas.attack.attackScope; }
    }
    /// <summary>
    /// On a dungeon map that is not a Stand map, index 2 is used whatever the chosen scope. A Stand
    /// map forces index 0. Otherwise scope 0, 1 or 2 selects the same index, and any other scope
    /// gives 0. For example, scope 1 on an ordinary map returns `_autoFightRang[1]`.
    /// </summary>
    public float AttackScopeRange
    {
        get
        {
            if (Singleton<HeroModel>.Instance.heroData == null)
            {
                return 0;
            }
            float val;
            if (_autoFightRang == null)
            {
                val = 0;
            }
            else
            {
                if (Singleton<MapModel>.Instance.IsDungeonMap() && !Singleton<MapModel>.Instance.mapmeta.Stand)
                {
                    val = _autoFightRang[2];
                }
                else
                {
                    if (GetAttackScope == 0 || Singleton<MapModel>.Instance.mapmeta.Stand)
                    {
                        val = _autoFightRang[0];
                    }
                    else if (GetAttackScope == 1)
                    {
                        val = _autoFightRang[1];
                    }
                    else if (GetAttackScope == 2)
                    {
                        val = _autoFightRang[2];
                    }
                    else
                    {
                        val = 0;
                    }
                }
            }
            return val;
        }
    }
    /// <summary>
    /// Unlike `AttackScopeRange`, dungeons are not special-cased here, and scope 0 or a Stand map
    /// yields 0 instead of reading index 0.
    /// </summary>
    public float AttackScopeWaitRange
    {
        get
        {
            if (Singleton<HeroModel>.Instance.heroData == null)
            {
                return 0;
            }
            float val;
            if (_autoFightWaitRang == null)
            {
                val = 0;
            }
            else
            {
                if (GetAttackScope == 0 || Singleton<MapModel>.Instance.mapmeta.Stand)
                {
                    val = 0;
                }
                else if (GetAttackScope == 1)
                {
                    val = _autoFightWaitRang[1];
                }
                else if (GetAttackScope == 2)
                {
                    val = _autoFightWaitRang[2];
                }
                else
                {
                    val = 0;
                }
            }
            return val;
        }
    }
    public void SetAttackScope(int val)
    {
        datas.attack.attackScope = val;
        SetString(AutoKey(EnumAutoKey.AttackScope), val.ToString());
        // The only setter that broadcasts, so UI watching MainAutoFight refreshes when the scope
        // changes.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MainAutoFight);
    }

    public int GetorAutoAttack
    {
        get { return datas.attack.orAutoAttack; }
    }
    public void SetorAutoAttack(int val)
    {
        datas.attack.orAutoAttack = val;
        SetString(AutoKey(EnumAutoKey.AttackorAutoAttack), val.ToString());
    }

    public int GetorAutoBeat
    {
        get { return datas.attack.orAutoBeat; }
    }
    public void SetorAutoBeat(int val)
    {
        datas.attack.orAutoBeat = val;
        SetString(AutoKey(EnumAutoKey.AttackorAutoBeat), val.ToString());
    }

    public int GetAutoBuyDrug
    {
        get { return datas.attack.autoBuyDrug; }
    }
    public void SetAutoBuyDrug(int val)
    {
        datas.attack.autoBuyDrug = val;
        SetString(AutoKey(EnumAutoKey.AutoBuyDrug), val.ToString());
    }
    public int GetAutoPetSkill
    {
        get { return datas.attack.autoPetSkill; }
    }
    public void SetAutoPetSkill(int val)
    {
        datas.attack.autoPetSkill = val;
        SetString(AutoKey(EnumAutoKey.AutoPetSkill), val.ToString());
    }
    public int GetAutoPetFood
    {
        get { return datas.attack.autoPetFood; }
    }
    public void SetAutoPetFood(int val)
    {
        datas.attack.autoPetFood = val;
        SetString(AutoKey(EnumAutoKey.AutoPetFood), val.ToString());
    }
    public AttackMode GetPVPInterest
    {
        get { return datas.attack.PVPInterest; }
    }
    public void SetPVPInterest(AttackMode val)
    {
        datas.attack.PVPInterest = val;
        // Stored as the enum's integer, matching the `int.Parse` and cast in `SetData`.
        SetString(AutoKey(EnumAutoKey.PVPInterest), ((int)val).ToString());
    }

    /// <summary>
    /// Returns the live list; editing it directly skips `UpdateItemSetting` and saving, so changes
    /// should go through `SetItemSettingByIdx`.
    /// </summary>
    public List<AutoAttackData.ItemInfoSetting> GetItemSetting
    {
        get { return datas.item.settings; }
    }
    public void SetItemSettingByIdx(AutoAttackData.ItemInfoSetting newSetting)
    {
        // Indices outside the slot list are ignored silently.
        if (newSetting.index >= datas.item.settings.Count || newSetting.index < 0)
        {
            return;
        }
        // Picking the item already in the slot works as a toggle and clears the slot to 0.
        if (datas.item.settings[newSetting.index].itemId == newSetting.itemId)
        {
            newSetting.itemId = 0;
        }

        // Runs before the slot is written so an item cannot stay configured in two slots with
        // different thresholds or types.
        SetSameHpOrMpToNull(newSetting);

        // After replacing the slot, the sorted HP and MP lists are rebuilt and the whole slot
        // string is saved.
        datas.item.settings[newSetting.index] = newSetting;
        UpdateItemSetting();
        SaveItemSettingData();
    }

    public void SetSameHpOrMpToNull(AutoAttackData.ItemInfoSetting newSetting)
    {
        if (datas.item.settings.Count == 0)
        {
            return;
        }

        for (int i = 0; i < datas.item.settings.Count; i++)
        {
            AutoAttackData.ItemInfoSetting setting = datas.item.settings[i];

            // Skips the target slot by comparing the stored `index` field rather than the loop
            // position `i`.
            if (setting.index == newSetting.index)
            {
                continue;
            }

            if (setting.itemId == newSetting.itemId)
            {
                // A duplicate is kept only if both value and type match. For example, putting item
                // 7 at Hp/50 clears another slot holding item 7 at Hp/30 or Mp/50.
                if (setting.value != newSetting.value || setting.itemType != newSetting.itemType)
                {
                    setting.itemId = 0;
                    // The changed entry is written back to position `i`.
                    datas.item.settings[i] = setting;
                }
            }
        }
    }

    /// <summary>
    /// Serialises slots in list order as "type,id,value" joined by "|". For example, two slots
    /// become "0,1001,50|1,0,30". The slot index is not written; only the order carries it.
    /// </summary>
    private void SaveItemSettingData()
    {
        string data = "";
        for (int i = 0; i < datas.item.settings.Count; i++)
        {
            AutoAttackData.ItemInfoSetting info = datas.item.settings[i];
            if (i == 0)
            {
                data = string.Format("{0},{1},{2}", (int)info.itemType, info.itemId, info.value);
            }
            else
            {
                data += string.Format("|{0},{1},{2}", (int)info.itemType, info.itemId, info.value);
            }
        }
        Debug.Log(data);
        SetString(AutoKey(EnumAutoKey.ItemSetting), data);
    }

    public AutoAttackReviveType GetReviveType
    {
        get { return datas.item.reviveType; }
    }
    public void SetItemReviveData(AutoAttackReviveType revive)
    {
        datas.item.reviveType = revive;
        SaveItemReviveData();
    }
    private void SaveItemReviveData()
    {
        SetString(AutoKey(EnumAutoKey.ItemRevive), ((int)datas.item.reviveType).ToString());
    }

    public List<int> GetItemQualityData
    {
        get { return datas.pick.itemQualityDatas; }
    }
    /// <summary>
    /// `index` is a position in `AutoItemQuality`, not a quality value; an index past the table
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public bool IsItemQualityDataByIdx(int index)
    {
        return datas.pick.itemQualityDatas.Contains(AutoItemQuality[index]);
    }
    public void AddItemQualityData(int index)
    {
        // Adding a value already present returns early, so the list holds no duplicates and
        // nothing is saved.
        if (datas.pick.itemQualityDatas.Contains(AutoItemQuality[index]))
        {
            return;
        }
        datas.pick.itemQualityDatas.Add(AutoItemQuality[index]);
        SaveItemQualityData();
    }
    public void RemoveItemQualityData(int index)
    {
        // Removing an absent value likewise returns without saving.
        if (!datas.pick.itemQualityDatas.Contains(AutoItemQuality[index]))
        {
            return;
        }
        datas.pick.itemQualityDatas.Remove(AutoItemQuality[index]);
        SaveItemQualityData();
    }
    private void SaveItemQualityData()
    {
        SetString(AutoKey(EnumAutoKey.PickItemQualityDatas), GetStringByListInt(datas.pick.itemQualityDatas));
    }

    public List<int> GetItemKindData
    {
        get { return datas.pick.itemKindDatas; }
    }
    public bool IsItemKindDataByIdx(int index)
    {
        return datas.pick.itemKindDatas.Contains(AutoItemKind[index]);
    }
    public void AddItemKindData(int index)
    {
        if (datas.pick.itemKindDatas.Contains(AutoItemKind[index]))
        {
            return;
        }
        datas.pick.itemKindDatas.Add(AutoItemKind[index]);
        SaveItemKindData();
    }
    public void RemoveItemKindData(int index)
    {
        if (!datas.pick.itemKindDatas.Contains(AutoItemKind[index]))
        {
            return;
        }
        datas.pick.itemKindDatas.Remove(AutoItemKind[index]);
        SaveItemKindData();
    }
    private void SaveItemKindData()
    {
        SetString(AutoKey(EnumAutoKey.PickItemKindDatas), GetStringByListInt(datas.pick.itemKindDatas));
    }

    public List<int> GetEquipQualityData
    {
        get { return datas.pick.equipQualityDatas; }
    }
    public bool IsEquipQualityDataByIdx(int index)
    {
        // Equipment quality uses the same `AutoItemQuality` table as item quality, but keeps its
        // own selected list and key.
        return datas.pick.equipQualityDatas.Contains(AutoItemQuality[index]);
    }
    public void AddEquipQualityData(int index)
    {
        if (datas.pick.equipQualityDatas.Contains(AutoItemQuality[index]))
        {
            return;
        }
        datas.pick.equipQualityDatas.Add(AutoItemQuality[index]);
        SaveEquipQualityData();
    }
    public void RemoveEquipQualityData(int index)
    {
        if (!datas.pick.equipQualityDatas.Contains(AutoItemQuality[index]))
        {
            return;
        }
        datas.pick.equipQualityDatas.Remove(AutoItemQuality[index]);
        SaveEquipQualityData();
    }
    private void SaveEquipQualityData()
    {
        SetString(AutoKey(EnumAutoKey.PickEquipQualityDatas), GetStringByListInt(datas.pick.equipQualityDatas));
    }

    public List<int> GetQuickItemData
    {
        get { return datas.quick.quickItemDatas; }
    }
    public void AddQuickItemData(int index, int uniqueId)
    {
        // Clears any other slot holding this uniqueId, so one item occupies at most one quick
        // slot.
        for (int i = 0; i < datas.quick.quickItemDatas.Count; i++)
        {
            if (datas.quick.quickItemDatas[i] == uniqueId)
            {
                datas.quick.quickItemDatas[i] = 0;
            }
        }
        // `index` must already be inside the list; the list is never grown here.
        datas.quick.quickItemDatas[index] = uniqueId;
        string save = GetStringByListInt(datas.quick.quickItemDatas);
        Debug.Log("========QuickItemDatas===========" + save);
        Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.Item, save);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshAutouseitem);
    }
    /// <summary>
    /// The first flag is true exactly when no item is returned, either because there are no quick
    /// slots or because the slot holds 0. A nonempty list with an out-of-range index throws.
    /// </summary>
    public (bool hasData, ItemPropertyData itemData) GetUseItemData(int index)
    {
        if (datas.quick.quickItemDatas.Count == 0)
        {
            return (true, null);
        }
        int itemData = datas.quick.quickItemDatas[index];
        if (itemData == 0)
        {
            return (true, null);
        }
        return (false, Singleton<ItemModel>.Instance.GetItemDataByUniqueId(itemData));
    }
    private string AutoKey(EnumAutoKey enumAutoKey)
    {
        return Enum.GetName(typeof(EnumAutoKey), enumAutoKey);
    }
    private string GetString(string key, string defaultVal = "")
    {
        return Singleton<ClientDataManager>.Instance.GetString(key, defaultVal);
    }
    private void SetString(string key, string value)
    {
        Singleton<ClientDataManager>.Instance.SetString(key, value);
    }
    private void RefreshPrivilegeAutoBuyDrug()
    {
        var data = GetString(AutoKey(EnumAutoKey.AutoBuyDrug), "");
        if (string.IsNullOrEmpty(data))
            return;
    }
    /// <summary>
    /// Comma-joins the values, so [3, 2, 8] gives "3,2,8" and an empty list gives an empty string.
    /// </summary>
    private string GetStringByListInt(List<int> list)
    {
        string val = "";
        for (int i = 0; i < list.Count; i++)
        {
            if (i == 0)
            {
                val += list[i].ToString();
            }
            else
            {
                val = val + "," + list[i].ToString();
            }
        }
        return val;
    }

    /// <summary>
    /// Resets the pending skill as well, so a choice made from the previous queue cannot survive
    /// the rebuild.
    /// </summary>
    public void UpdataQueueSkill()
    {
        queueSkill.Clear();
        readyReleaseSkill = null;

        var skillDatas = Singleton<SkillModule>.Instance.GetAutoSkillSaveList();
        // Reads exactly positions 0 to 7, so `GetAutoSkillSaveList` must return at least eight
        // entries; positions with a null `skillData` are left out.
        for (int position = 0; position < 8; position++)
        {
            SkillAutoData skillData = skillDatas[position];
            if (skillData.skillData != null)
                queueSkill.Enqueue(skillData);
        }
    }
    /// <summary>
    /// Keeps returning the same pending skill until `ReleaseSkill` clears it. When no skill is
    /// pending, it scans the queue from the front, takes the first entry whose `CanRelease` is
    /// true, and returns null if none qualify.
    /// </summary>
    public SkillData ReadyReleaseAutoSkill()
    {
        if (readyReleaseSkill == null)
        {
            foreach (var skillData in queueSkill)
            {
                if (skillData.CanRelease())
                {
                    readyReleaseSkill = skillData;
                    break;
                }
            }
        }
        return readyReleaseSkill?.skillData;
    }
    /// <summary>
    /// Reports the outcome to the pending entry through `Release` on success or `ReleaseError` on
    /// failure. It then clears that entry, so the next `ReadyReleaseAutoSkill` call rescans from
    /// the highest-priority slot. With nothing pending, the call does nothing.
    /// </summary>
    public void ReleaseSkill(int skillId, bool succeed = true)
    {
        if (readyReleaseSkill == null)
        {
            return;
        }
        if (succeed)
        {
            readyReleaseSkill.Release();
        }
        else
        {
            readyReleaseSkill.ReleaseError();
        }
        readyReleaseSkill = null;
    }
}
