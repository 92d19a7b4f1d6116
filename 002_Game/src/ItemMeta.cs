/*
 * Holds one row of the item table, which Init fills field by field from a LitJson object, and
 * offers small queries that classify the item. Init turns stored integers into scaled floats and
 * enums and parses the ShowValue string into a dictionary. When DeveloperMode.isEnable is set, it
 * also replaces any description that contains one of several listed words with a warning text. The
 * disassembly list stays a raw string until Disassemble is first read; ToolManager then parses it
 * and the result is cached. GetHpMpType builds on GetEnumDrugType, and GetSuitId looks up the
 * equipment table through DaoManager for the three equipment kinds.
 */
using System;
using System.Collections.Generic;
using LitJson;

// 道具
public class ItemMeta : IMeta
{
    //道具编号
    public int ItemIdx { get; private set; }    
    //道具名称
    public string Name { get; private set; }
    //使用等级 是 通用类型
    public int NeedLv { get; private set; }
    /// <summary>
    /// 道具类型
    /// </summary>
    public EnumItemKind Kind { get; private set; }
    //装备类型 是 通用类型
    public int Type { get; private set; }
    /// <summary>
    /// 背包类型（暂时无用）
    /// </summary>
    //背包类型 是 通用类型
    public EnumPackbagType PackbagType { get; private set; }
    /// <summary>
    /// 快捷使用（暂时无用）
    /// </summary>
    public EnumFastUse FastUse { get; private set; }
    /// <summary>
    /// 快捷使用类型
    /// </summary>
    public EnumQuickUseType QuickUseType { get; private set; }
    //质量
    public int Quality { get; private set; }
    //图标资源id
    public string IconId { get; private set; }
    //掉落道具模型id
    public string DropID { get; private set; }
    //掉落道具的缩放
    public float DropScale { get; private set; }
    //掉落道具播放的音效
    public string DropAudio { get; private set; }
    //掉落道具播放的特效
    public int DropEffect { get; private set; }
    //使用道具音效
    public string putAudio { get; private set; }
    //描述
    public string Description { get; private set; }
    //CD
    public float Cd { get; private set; }
    //排序
    public int Sort { get; private set; }
    /// <summary>
    /// 分解产出(暂时无用)
    /// </summary>
    private List<ItemInfo> _disassemble;
    /// <summary>
    /// Raw disassembly string copied from the row in Init and read only by the lazy Disassemble
    /// getter.
    /// </summary>
    private string DisassembleStr { get; set; }
    public List<ItemInfo> Disassemble {
        get {
            // Parsed on first access and then cached in _disassemble, so Init must run before the
            // first read; entries are split on ';' and fields on ','.
            if (_disassemble == null)
            {
                this._disassemble = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(DisassembleStr, ";", ",", false);
            }
            return _disassemble;
        }
        private set { }
    }
    //是否自动分解 0为进行自动分解  其它则不进行分解
    /// <summary>
    /// 自动分解(暂时无用)
    /// </summary>
    public bool AutoResolve { get; private set; }
    /// <summary>
    /// Raw string that GetPackItems parses into gift-bag contents.
    /// </summary>
    public string TypeValue { get; private set; }
    /// <summary>
    /// 获取方式(暂时无用)
    /// </summary>
    public string ItemSource { get; private set; }
    /// <summary>
    /// 绑定类型 (0)绑定 (1)绑定不可交易 (2)不绑定
    /// </summary>
    public int Bound { get; private set; }
    public int AddLimit { get; private set; }
    /// <summary>
    /// 弹窗(暂时无用)
    /// </summary>
    public int Popup { get; private set; }
    //1回血药水，2回魔药水，3回血和魔药水
    public int PropCode { get; private set; }
    /// <summary>
    /// (暂时无用)
    /// </summary>
    public int DisassembleList { get; private set; }
    //道具在寄售时需要进行质押的金额
    public int Storage { get; private set; }
    //道具倍率上限
    public int SafetyCap { get; private set; }
    /// <summary>
    /// 物品展示
    /// </summary>
    public Dictionary<int, int> ShowValue { get; private set; }
    /// <summary>
    /// 图标等级特效显示
    /// </summary>
    public int IconLv { get; private set; }
    /// <summary>
    /// 技能精通道具的最大等级
    /// </summary>
    public int MaxLevel { get; private set; }

    /// <summary>
    /// Each field is cast straight from jsonData, so a value stored with a different JSON type
    /// makes the cast throw and the row fails to load.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        this.ItemIdx = (int)jsonData["ItemIdx"];
        this.Name = (string)jsonData["Name"];
        this.NeedLv = (int)jsonData["NeedLv"];
        this.Kind = (EnumItemKind)(int)jsonData["Kind"];
        this.Type = (int)jsonData["Type"];
        this.PackbagType = (EnumPackbagType)((int)jsonData["PackbagType"]);
        this.FastUse = (EnumFastUse)(int)jsonData["FastUse"];
        this.QuickUseType = (EnumQuickUseType)(int)jsonData["QuickUseType"];
        this.Quality = (int)jsonData["Quality"];
        this.IconId = (string)jsonData["IconId"];
        this.DropID = (string)jsonData["DropID"];
        // Stored as a whole-number percentage: 150 becomes a scale of 1.5.
        this.DropScale = (int)jsonData["DropScale"] * 0.01f;
        this.DropAudio = (string)jsonData["DropAudio"];
        this.DropEffect = (int)jsonData["DropEffect"];
        this.putAudio = (string)jsonData["putAudio"];
        this.Description = (string)jsonData["Description"];
        // Developer-only check that tests the words in this order and stops at the first one
        // found. A match logs the item id and replaces the whole description with a warning, so
        // the problem shows in game.
        if (DeveloperMode.isEnable)
        {
            if (this.Description.Contains("血量"))
            {
                Logger.LogError($"道具{this.ItemIdx}描述使用了不规范词语“血量”，请改为“生命值”");
                this.Description = "描述使用了不规范词语“血量”，请改为“生命值”";
            }
            else if (this.Description.Contains("蓝量"))
            {
                Logger.LogError($"道具{this.ItemIdx}描述使用了不规范词语“蓝量”，请改为“魔法值”");
                this.Description = "描述使用了不规范词语“蓝量”，请改为“魔法值”";
            }
            else if (this.Description.Contains("双攻"))
            {
                Logger.LogError($"道具{this.ItemIdx}描述使用了不规范词语“双攻”，请改为“攻击”");
                this.Description = "描述使用了不规范词语“双攻”，请改为“攻击”";
            }
            else if (this.Description.Contains("双防"))
            {
                Logger.LogError($"道具{this.ItemIdx}描述使用了不规范词语“双防”，请改为“防御”");
                this.Description = "描述使用了不规范词语“双防”，请改为“防御”";
            }
            else if (this.Description.Contains("闪避"))
            {
                Logger.LogError($"道具{this.ItemIdx}描述使用了不规范词语“闪避”，请改为“防御成功”");
                this.Description = "描述使用了不规范词语“闪避”，请改为“防御成功”";
            }
        }
        // Stored in thousandths: 1500 becomes 1.5.
        this.Cd = (int)jsonData["Cd"] * 0.001f;
        this.Sort = (int)jsonData["Sort"];
        this.DisassembleStr = (string)jsonData["Disassemble"];
        int _autoResolve = (int)jsonData["AutoResolve"];
        // The stored flag is read inverted: 0 turns auto resolve on, and any other value turns it
        // off.
        this.AutoResolve = _autoResolve == 0;
        this.TypeValue = (string)jsonData["TypeValue"];
        this.ItemSource = (string)jsonData["ItemSource"];
        this.Bound = (int)jsonData["Bound"];
        this.AddLimit = (int)jsonData["AddLimit"];
        this.Popup = (int)jsonData["Popup"];
        this.PropCode = (int)jsonData["PropCode"];
        this.DisassembleList = (int)jsonData["DisassembleList"];
        this.Storage = (int)jsonData["Storage"];
        this.SafetyCap = (int)jsonData["SafetyCap"];
        string _ShowValue = (string)jsonData["ShowValue"];
        // Always created, so ShowValue is empty rather than null when the column is blank.
        ShowValue = new Dictionary<int, int>();
        if (!string.IsNullOrEmpty(_ShowValue))
        {
            // Format is key:value pairs joined by '|'; for example "3:10|5:2" gives {3:10, 5:2}. A
            // repeated key keeps the last value, and an entry without ':' or with a non-integer
            // part throws.
            string[] ShowValueArray = _ShowValue.Split("|");
            for (int i = 0, _len = ShowValueArray.Length; i < _len; i++)
            {
                string[] kv = ShowValueArray[i].Split(":");
                ShowValue[int.Parse(kv[0])] = int.Parse(kv[1]);
            }
        }
        IconLv = (int)jsonData["IconLv"];
        MaxLevel = (int)jsonData["MaxLevel"];
    }

    //自定义

    //是否可以使用的道具
    public bool GetUseable()
    {
        // Only DRUG and GIFTBAG items count as usable; every other kind returns false.
        switch (Kind)
        {
            case EnumItemKind.DRUG:
            case EnumItemKind.GIFTBAG:
                return true;
            default:
                return false;
        }
    }

    //是否能销毁
    public bool IsCanDestroy()
    {
        // Tests bit 0x2 of Bound: Bound 2 or 3 returns true, and 0 or 1 returns false.
        return (Bound & 0x2) == 0x2;
    }
    /// <summary>
    /// 获取使用的套装id
    /// </summary>
    /// <returns></returns>
    public int GetSuitId()
    {
        // Only the three equipment kinds query the equipment table; every other kind returns 0
        // without a lookup.
        if (Kind == EnumItemKind.EQUIP || Kind == EnumItemKind.GOLD_EQUIP|| Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            ItemEquipMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, ItemIdx, true) as ItemEquipMeta;
            // An empty suit id means no suit. A non-numeric id also yields 0, because TryParse
            // sets suitId to 0 when it fails.
            if (string.IsNullOrEmpty(meta.SuitId) || meta.SuitId == "")
            {
                return 0;
            }
            int suitId = 0;
            int.TryParse(meta.SuitId, out suitId);
            return suitId;
        }
        return 0;
    }
    /// <summary>
    /// 道具包使用的道使
    /// </summary>
    /// <returns></returns>
    public List<ItemInfo> GetPackItems()
    {
        // Parses TypeValue with '|' between items and ':' inside each item; this method keeps no
        // cached copy, so every call parses again.
        return Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(TypeValue, "|", ":", true);
    }
    /// <summary>
    /// 获取药品类型
    /// </summary>
    /// <returns></returns>
    public EnumDrugType GetEnumDrugType()
    {
        // Reuses the numeric Type column as the drug type, but only for DRUG items; any other kind
        // gives None.
        return Kind == EnumItemKind.DRUG ? (EnumDrugType)Type : EnumDrugType.None;
    }

    /// <summary>
    /// Folds the instant and continuous drug types into HP, MP or both; non-drug items and unlisted
    /// drug types give None.
    /// </summary>
    public EnumHpMpType GetHpMpType()
    {
        EnumDrugType drugType = GetEnumDrugType();
        switch (drugType)
        {
            case EnumDrugType.None:
                return EnumHpMpType.None;
            case EnumDrugType.HP:
            case EnumDrugType.HPContinuous:
                return EnumHpMpType.HP;
            case EnumDrugType.MP:
            case EnumDrugType.MPContinuous:
                return EnumHpMpType.MP;
            case EnumDrugType.HPMP:
            case EnumDrugType.HPMPContinuous:
                return EnumHpMpType.HpMp;
            default:
                return EnumHpMpType.None;
        }
    }

}
