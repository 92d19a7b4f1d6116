/*
 * Wraps one pet's property values, held by the CharPropertyData base, with config lookups and the
 * rules derived from them: level, stage, experience, hunger, formation slot, skills, attributes,
 * power and refund items. Config rows come from DaoManager queries keyed by cfg id, by stage and
 * level, or by skill id and level. _petMeta is loaded by InitData or DoInitMeta, and the methods
 * that dereference it directly need that to have happened first. Skills sit in _dictSkillData
 * keyed by slot, with 0 for the inherent skill and 1..n for server skills. SetSkill rebuilds that
 * map and refreshes mainSkill.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;
using NetCmd;

public class PetPropertyData : CharPropertyData
{
    public PetPropertyData(object data, uint objId) : base(data, objId)
    {
    }

    public PetPropertyData(RepeatedField<PerProperty> properties, uint objId) : base(properties, objId)
    {
    }

    /// <summary>
    /// Loads the config only when the cfg id is non-zero, and fills in the config's default
    /// appearance only while the appearance property is still 0, so an appearance already set by
    /// the server is kept.
    /// </summary>
    protected override void InitData()
    {
        if(GetPetCfgId() != 0) {
            _petMeta = Singleton<DaoManager>.Instance.Query(DBName.PetDB, GetPetCfgId(), true) as PetMeta;
            if (GetAppr() == 0)
            {
                SetIntValue(PropCode.Attr_Appr, _petMeta.Appr);
            }
        }
    }

    /// <summary>
    /// Reloads the config unconditionally, without InitData's cfg-id check and without touching the
    /// appearance.
    /// </summary>
    public void DoInitMeta()
    {
        _petMeta = Singleton<DaoManager>.Instance.Query(DBName.PetDB, GetPetCfgId(), true) as PetMeta;
    }

    // 获得宠物cfg配置Id
    public int GetPetCfgId()
    {
        return (int)GetIntValue(PropCode.Attr_Pet_Idx);
    }

    // 获得宠物服务器Id
    public int GetPetId()
    {
        return (int)GetIntValue(PropCode.Attr_Pet_Id);
    }

    //获得宠物数据库对应的实例
    public PetMeta GetMeta()
    {
        return _petMeta;
    }

    // 获得宠物名
    public string GetName(bool extendGrade = false)
    {
        // Falls back to an empty name while no config is loaded; with extendGrade and a stage
        // above 0, the name and stage go through the "PetUI_1" format, while stage 0 returns the
        // plain name.
        string petName = string.Empty;
        if(_petMeta != null) {
            petName = _petMeta.Name;
        }
        if(extendGrade) {
            int grade = GetGrade();
            if(grade > 0) {
                return LanguageManager.GetZFormat("PetUI_1", petName, grade);
            }
        }
        return petName;
    }

    // 获得宠物cfg名
    public string GetPetCfgName()
    {
        return _petMeta.Name;
    }

    // 获得宠物等级
    public int GetPetLevel()
    {
        return (int)GetIntValue(PropCode.Attr_Pet_Level);
    }

    // 获得宠物阶数
    public int GetGrade()
    {
        return (int)GetIntValue(PropCode.Attr_Pet_Stage);
    }

    /// <summary>
    /// Minimum stage the step-up table gives for this cfg id; IsGrowth compares the current stage
    /// against it.
    /// </summary>
    public int GetBaseGrade()
    {
        PetStepUpDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.PetStepUpDB) as PetStepUpDao;
        return  dao.GetMiniStep(GetPetCfgId());
    }

    //是否解锁
    public bool IsUnLock()
    {
        // Only the exact value 1 means locked; 0 or any other value counts as unlocked.
        return ((int)GetIntValue(PropCode.Attr_Pet_Lock) != 1);
    }

    // 获得宠物当前经验
    public int GetCurExp()
    {
        return (int)GetIntValue(PropCode.Attr_Pet_Exp);
    }

    // 获得宠物BaseLevel
    public PetBaselevelMeta GetPetBaselevelMeta(int level = 0, int stage = 0,bool isLogErr = true)
    {
        // A 0 argument means "use the pet's current value", so level 0 or stage 0 can never be
        // queried explicitly.
        if (level == 0)
        {
            level = GetPetLevel();
        }

        if (stage == 0)
        {
            stage = GetGrade();
        }

        GameData gameData = new GameData();
        gameData["level"] = level;
        gameData["stage"] = stage;
        return Singleton<DaoManager>.Instance.Query(DBName.PetBaselevelDB, gameData, isLogErr) as PetBaselevelMeta;
    }

    // 获得宠物最大经验
    public int GetMaxExp(int level = 0, int stage = 0, bool isLogErr = true)
    {
        // Returns 0 when no base-level row exists for the pair, e.g. a level past the table's end
        // queried with isLogErr false.
        PetBaselevelMeta baseLevelMeta = GetPetBaselevelMeta(level, stage, isLogErr);
        if (baseLevelMeta == null)
        {
            return 0;
        }

        return baseLevelMeta.ExpMax;
    }

    // 是否出战
    public bool IsFight()
    {
        return ((int)GetIntValue(PropCode.Attr_Pet_Fight)) == 1;
    }

    /// <summary>
    /// The same property also holds assist positions; only the value 1 means the main formation,
    /// and every other value is reported as 0.
    /// </summary>
    public int GetFormationPos() {
        var posIndex = (int)GetIntValue(PropCode.Attr_Pet_FormationPos);
        if(posIndex != 1) {
            posIndex = 0;
        }
        return posIndex;
    }

    //是否是正式阵法
    public bool IsFormation()
    {
        return GetFormationPos() == 1;
    }

    /// <summary>
    /// Values 2..9 are assist positions and pass through unchanged; 1 (the main formation) and
    /// anything above 9 become 0, e.g. 4 stays 4 and 12 becomes 0.
    /// </summary>
    public int GetAssistFormationPos() {
        var posIndex = (int)GetIntValue(PropCode.Attr_Pet_FormationPos);
        if(posIndex == 1 || posIndex > 9) {
            posIndex = 0;
        }
        return posIndex;
    }

    //是否是援助阵法
    public bool IsAssistFormation()
    {
        return GetAssistFormationPos() > 0;
    }

    // 是否满血
    public bool IsFullHp()
    {
        // Exact equality, so any missing HP, even 1 point, counts as not full.
        return GetCurHp() == GetMaxHp();
    }

	//获得宠物固有技能的等级
	public int GetOwnSkillLevel()
	{
        return (int)GetIntValue(PropCode.Attr_Pet_OwnSkillLevel);
	}

    // 获得宠物当前饱食度
    public int GetCurFood()
    {
        return (int)GetIntValue(PropCode.Attr_Pet_Hunger);
    }

    // 获得宠物最大饱食度
    public int GetMaxFood()
    {
        return _petMeta.Hunger;
    }

    /// <summary>
    /// The shared pet cooldown is checked first and shows no tip. Otherwise only the inherent skill
    /// in slot 0 is tested: both its cooldown and its hunger cost are checked, so both tips can
    /// appear together. Without a slot 0 skill the result is true. A hunger shortfall also clears
    /// AIManager.isAddPetFood.
    /// </summary>
    public bool CanRelease(bool isShowTips = true)
    {
        bool res = true;
        if (Singleton<PetModel>.Instance.IsInCommonSkillCD())
        {
            res = false;
        }
        else
        {
            var dictSkill = GetSkill();
            if(dictSkill.ContainsKey(0))
            {
                var skillData = dictSkill[0];
                if(skillData.IsInCd())
                {
                    if (isShowTips)
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_38"));
                    }

                    res = false;
                }

                if(GetCurFood() < (skillData.Meta as SkillPetMeta).NeedHunger)
                {
                    if (isShowTips)
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_37"));
                    }

                    AIManager.Instance.isAddPetFood = false;
                    res = false;
                }
            }

        }

        return res;
    }

    public bool GetAutoRelease()
    {
        return ((int)GetIntValue(PropCode.Attr_Pet_AutoSkill) == 1);
    }

    /// <summary>
    /// 用于弹框界面
    /// </summary>
    public int GetQuality() {
        // Takes the first element of the quality/star array for the current stage and adds one;
        // GetTipsQuality adds one more, e.g. element 2 gives quality 3 and tips quality 4.
        return Singleton<PetModel>.Instance.GetPetQuaStar(GetGrade())[0] + 1;
    }

    public int GetTipsQuality()
    {
        return GetQuality() + 1;
    }

    /// <summary>
    /// Replacing a skill in an occupied slot carries over the old remaining cooldown only when the
    /// incoming SkillCd is non-zero; otherwise the new entry keeps the constructor's default
    /// cooldown. mainSkill is not refreshed here, so callers that change slot 0 must call
    /// UpdatePetSkill. noNty suppresses both broadcasts, and the pad-skill event fires only for a
    /// pet that is fighting.
    /// </summary>
    public void AddSkill(int pos, NetCmd.OneSkillData skill,bool noNty = false)
	{
        PetSkillData petSkill = new PetSkillData(skill.SkillId, skill.SkillLevel);
        petSkill.index = pos;
        PetSkillData oldSkill;
        if(_dictSkillData.TryGetValue(pos, out oldSkill)) {
            if(skill.SkillCd != 0) {
                petSkill.SetRemainCD(oldSkill.GetRemainCD());
            }
            _dictSkillData[pos] = petSkill;
        } else {
            _dictSkillData.Add(pos, petSkill);
        }
        if(!noNty) {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshPetSkillData, this);
            if(IsFight()) {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillUpdata);
            }
        }

	}

    /// <summary>
    /// mainSkill becomes null when slot 0 is empty.
    /// </summary>
    public void UpdatePetSkill()
    {
        PetSkillData mainSkill;
        _dictSkillData.TryGetValue(0, out mainSkill);
        this.mainSkill = mainSkill;
    }

    /// <summary>
    /// The map is cleared first, so no cooldowns carry over from old entries. Server skills take
    /// slots 1..Count in order, e.g. three skills fill slots 1, 2 and 3. Each AddSkill call
    /// broadcasts on its own before the final broadcast. The config must already be loaded, because
    /// GetMeta is dereferenced.
    /// </summary>
    public void SetSkill(RepeatedField<OneSkillData> skills)
    {
  
        _dictSkillData.Clear();      
        for (int i = 0; i < skills.Count; ++i)
        {
            AddSkill(i + 1, skills[i]);
        }

        //固有技能单独出来
        NetCmd.OneSkillData skill = new NetCmd.OneSkillData();
        skill.SkillId = GetMeta().OwnSkill;
        skill.SkillLevel = (int)GetIntValue(PropCode.Attr_Pet_OwnSkillLevel);
        // The inherent skill is added only when the config names one; its level comes from the
        // property, not from the server list.
        if (GetMeta().OwnSkill != 0)
        {
            AddSkill(0, skill);
        }
        UpdatePetSkill();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshPetSkillData, this);     //发送事件    
    }


    /// <summary>
    /// Returns the live map, so changes made by callers alter this pet's skills.
    /// </summary>
    public Dictionary<int, PetSkillData> GetSkill()
    {
        return _dictSkillData;
    }

    /// <summary>
    /// Only the inherent skill's FixCombat counts toward power; without a slot 0 skill the result
    /// is 0.
    /// </summary>
    public int GetFightSkillPower()
    {
        int power = 0;
        var skillDatas = GetSkill();
        if(skillDatas.ContainsKey(0)) {
            power = (skillDatas[0].Meta as SkillPetMeta).FixCombat;
        }
        return power;
    }

    /// <summary>
    /// Sums the levels of every slot except 0, e.g. slots 1 and 2 at levels 3 and 2 give 5.
    /// </summary>
    public int GetSetpSkillLevelSum() {
        int levelSum = 0;
        foreach (var kv in GetSkill()) {
            if(kv.Key != 0) {
                levelSum += kv.Value.SkillLevel;
            }
        }
        return levelSum;
    }

    // 是否解锁阶数
    public bool UnLockSkill(int pos)
    {
        // Position pos is unlocked once the stage reaches it, e.g. stage 2 unlocks positions 1 and
        // 2.
        return GetGrade() >= pos;
    }

    public string GetPetHead()
    {
        return Singleton<ToolManager>.Instance.Format(Constant.PetIcon, _petMeta.Apprname);
    }

    public string GetPetEleIcon()
    {
        // The icon name is "Pet" followed by the element enum's string form.
        return Singleton<ToolManager>.Instance.Format(Constant.PetIcon, $"Pet{_petMeta.ElementProperty}");
    }

    public EnumElementProperty GetPetElementProperty()
    {
        return _petMeta.ElementProperty;
    }

    // 获得宠物伙伴属性
    public Dictionary<int, int> GetBaseAttrs(bool isPreview = false)
    {
        // In preview mode the result is the base-track passive attributes plus the AttrList row
        // values. Otherwise it holds the pet's current property values for each AttrList key,
        // which treats those keys as PropCode values. Both modes use the current level and stage.
        var baseLevelMeta = GetPetBaselevelMeta();
        Dictionary<int, int> baseAttrs;
        if(isPreview) {
            baseAttrs = GetPassiveProperty(true);
            foreach(var kv in baseLevelMeta.AttrList) {
                if(baseAttrs.ContainsKey(kv.Key)) {
                    baseAttrs[kv.Key] += kv.Value;
                } else {
                    baseAttrs.Add(kv.Key, kv.Value);
                }
            }
        } else {
            baseAttrs = new Dictionary<int, int>();
            foreach(var key in baseLevelMeta.AttrList.Keys) {
                baseAttrs.Add(key, (int)GetIntValue((PropCode)key));
            }
        }
        return baseAttrs;
    }

    // 获得宠物阵法属性
    public Dictionary<int, int> GetBattleAttrs()
    {
        // Formation-track passive attributes plus the FormationAttrList row for the current level
        // and stage, merged by key.
        var formationAttr = GetPassiveProperty(false);
        foreach(var kv in GetPetBaselevelMeta().FormationAttrList) {
            if(formationAttr.ContainsKey(kv.Key)) {
                formationAttr[kv.Key] += kv.Value;
            } else {
                formationAttr.Add(kv.Key, kv.Value);
            }
        }
        return formationAttr;
    }

    // 侍魂战力（非评分）
    public int GetBattlePower()
    {
        // Scores the battle attributes at factor 1, then adds the inherent skill's fixed combat
        // value.
        return GetHelpPower(1) + GetFightSkillPower();
    }

    // 侍魂战力（辅助阵法）只计算8属
    public int GetHelpPower(float per = 1)
    {
        return Singleton<EquipModel>.Instance.GetScore(GetBattleAttrs(), 0, per);
    }

    // 获得宠物被动技能基础属性
    public Dictionary<int, int> GetPassiveProperty(bool isBass)
    {
        // With isBass true, skills whose effect type is Assist are skipped; with it false, those
        // of type None are skipped, so any other effect type counts in both. Values for the same
        // key are added together.
        var baseAttrs = new Dictionary<int, int>();
        // 各技能形成的属性
        foreach(var skill in GetSkill().Values) {
            var meta = skill.Meta as SkillPetMeta;
            foreach(var kv in meta.PassiveProperty) {
                if(isBass && meta.EffectType == EnumSkillEffectType.Assist) continue;
                if(!isBass && meta.EffectType == EnumSkillEffectType.None) continue;
                if(baseAttrs.ContainsKey(kv.Key)) {
                    baseAttrs[kv.Key] += kv.Value;
                } else {
                    baseAttrs.Add(kv.Key, kv.Value);
                }
            }
        }
        // 取出BaseLevel元素加成属性
        if(isBass) {
            GameData gameData = new GameData() { { "stage", GetGrade() }, { "level", GetPetLevel() } };
            var baseLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.PetBaselevelDB, gameData, true) as PetBaselevelMeta;
            foreach(var kv in baseLevelMeta.ElementProperty) {
                if(kv.Value[0] == (int)GetPetElementProperty()) {
                    int propKey = kv.Value[1];
                    int propValue = kv.Value[2];
                    if(baseAttrs.ContainsKey(propKey)) {
                        baseAttrs[propKey] += propValue;
                    } else {
                        baseAttrs.Add(propKey, propValue);
                    }
                    break;
                }
            }
        }
        return baseAttrs;
    }

    /// <summary>
    /// opt is a PetReturnItemOpt bit mask, and each set flag adds that table row's ReturnItem list
    /// to the totals, merged by item id. For example, item 5 x10 from the level row and item 5 x3
    /// from the stage row give a single ItemInfo(5, 13). Output order follows dictionary
    /// enumeration.
    /// </summary>
    public List<ItemInfo> GetReturnItem(uint opt)
    {
        List<ItemInfo> itemInfos = new List<ItemInfo>();
        Dictionary<int, int> totalItem = new Dictionary<int, int>();
        int miniGrade = GetBaseGrade();
        int grade = GetGrade();
        GameData gameData = new GameData();
        if((opt & (uint)PetReturnItemOpt.Level) > 0)
        {
            gameData["stage"] = grade;
            gameData["level"] = GetPetLevel();
            var baseLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.PetBaselevelDB, gameData, true) as PetBaselevelMeta;
            for (int i = 0; i < baseLevelMeta.ReturnItem.Count; ++i)
            {
                ItemInfo itemInfo = baseLevelMeta.ReturnItem[i];
                int value;
                if(!totalItem.TryGetValue(itemInfo.itemId, out value)) {
                    totalItem.Add(itemInfo.itemId, itemInfo.itemCount);
                } else {
                    totalItem[itemInfo.itemId] = value + itemInfo.itemCount;
                }
            }
        }
        if((opt & (uint)PetReturnItemOpt.Skill) > 0)
        {
            var dictSkillData = GetSkill();
            // Clearing stops the "stage" and "level" keys from the level branch from leaking into
            // the skill query.
            gameData.Clear();
            foreach (PetSkillData skillData in dictSkillData.Values)
            {
                gameData["skillId"] = skillData.SkillId;
                gameData["level"] = skillData.SkillLevel;
                var skillPetMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData, true) as SkillPetMeta;
                for (int i = 0; i < skillPetMeta.ReturnItem.Count; ++i)
                {
                    ItemInfo itemInfo = skillPetMeta.ReturnItem[i];
                    int value;
                    if(!totalItem.TryGetValue(itemInfo.itemId, out value)) {
                        totalItem.Add(itemInfo.itemId, itemInfo.itemCount);
                    } else {
                        totalItem[itemInfo.itemId] = value + itemInfo.itemCount;
                    }
                }
            }
        }
        if((opt & (uint)PetReturnItemOpt.Stage) > 0)
        {
            gameData.Clear();
            // This table is keyed with capitalised "Id" and "Stage", unlike the base-level table.
            gameData["Id"] = GetPetCfgId();
            gameData["Stage"] = grade;
            var petStepUpMeta = Singleton<DaoManager>.Instance.Query(DBName.PetStepUpDB, gameData, true) as PetStepUpMeta;
            for (int i = 0; i < petStepUpMeta.ReturnItem.Count; ++i)
            {
                ItemInfo itemInfo = petStepUpMeta.ReturnItem[i];
                int value;
                if(!totalItem.TryGetValue(itemInfo.itemId, out value)) {
                    totalItem.Add(itemInfo.itemId, itemInfo.itemCount);
                } else {
                    totalItem[itemInfo.itemId] = value + itemInfo.itemCount;
                }
            }
        }
        foreach(var kv in totalItem) {
            itemInfos.Add(new ItemInfo(kv.Key, kv.Value));
        }
        return itemInfos;
    }

    // 是否有成长性，有成长性的宠物不能出售
    public bool IsGrowth()
    {
        // A pet counts as grown if any of these hold: level above 1, stage above the config
        // minimum, or any skill (slot 0 included) above level 1.
        if(GetLevel() > 1) return true;
        if(GetGrade() > GetBaseGrade()) return true;
        foreach(var skill in _dictSkillData.Values) {
            if(skill.SkillLevel > 1) return true;
        }
        return false;
    }

    /// <summary>
    /// Checks run in this order, and only the first failure shows its tip: at the stage's max
    /// level, no pet exp points held, or a target level above the hero's level (e.g. pet 30 with
    /// lvUpCount 2 against hero 31 fails, since 32 &gt; 31). The checkExp failure shows no tip.
    /// </summary>
    public bool GetCanLevelUp(int lvUpCount = 1, bool showTips = false, bool checkExp = false)
    {
        int curExp = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PetExpPoint);
        int heroLevel = Singleton<HeroModel>.Instance.GetLevel();
        var petLevel = GetPetLevel();
        PetBaselevelDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.PetBaselevelDB) as PetBaselevelDao;
        if(dao.GetGradeMaxLevel(GetGrade()) == petLevel) {
            if(showTips) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_44"));
            }
            return false;
        }
        if(curExp == 0) {
            if(showTips) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_3"));
            }
            return false;
        }
        if(lvUpCount + petLevel > heroLevel) {
            if(showTips) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_2"));
            }
            return false;
        }
        if(checkExp) {
            GameData gameData = new GameData();
            gameData["stage"] = GetGrade();
            int upExp = 0;
            // The first step costs only the remaining experience (ExpMax minus current), later
            // steps cost a full ExpMax, and levels with no row add nothing.
            for(int i = 0; i < lvUpCount; i++) {
                gameData["level"] = petLevel + i;
                var baseLevelMeta = dao.Query(gameData) as PetBaselevelMeta;
                if(baseLevelMeta != null) {
                    if(i == 0) {
                        upExp += baseLevelMeta.ExpMax - GetCurExp();
                    } else {
                        upExp += baseLevelMeta.ExpMax;
                    }
                }
            }
            if(!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.PetExp, upExp, false)) {
                // 升级所需经验不足
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Null until InitData or DoInitMeta finds a config.
    /// </summary>
    private PetMeta _petMeta;
    /// <summary>
    /// Keyed by slot: 0 for the inherent skill, 1..n for server skills.
    /// </summary>
    private Dictionary<int, PetSkillData> _dictSkillData = new Dictionary<int, PetSkillData>();
    /// <summary>
    /// Set only by UpdatePetSkill, from slot 0.
    /// </summary>
    public PetSkillData mainSkill {
        get; private set;
    }
}
//技能的类，
public class PetSkillData : SkillData
{
    public PetSkillData(int skillId, int skillLevel, int remainCd = 0) : base(skillId, skillLevel,remainCd)
    {

    }

	/// <summary>
	/// Slot key assigned by AddSkill.
	/// </summary>
	public int index;
}
