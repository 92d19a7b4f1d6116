/*
 * Keeps the client-side state of the player's pets: a dictionary of pets keyed by object id,
 * formation and formation-eye levels, the pet skill-combo schemes, and pet-book progress read from
 * hero properties. Server data comes in through AddPet and DelPet, AddFormationEye, and the combo
 * property listener, which rebuilds the combo schemes in UpdataAttackPets. Query methods then
 * filter the pet dictionary by formation state, element, grade, config id or mutex group. Bag
 * events and RefashRedPoint recompute red-point flags from the formation open table, the hero
 * level and item counts. Skill and formation actions check local state, then send requests through
 * PetModule; formation swaps send their leave requests first and the join requests 0.3 seconds
 * later.
 */
using System.Collections.Generic;
using System.Linq;
using NetCmd;
using UnityEngine;


/// <summary>
/// Singleton model. Init subscribes to the combo property and sets up red points, so it has to run
/// before combo data or bag events are expected to update this model.
/// </summary>
public class PetModel : Singleton<PetModel> {
    public override void Init() {
        base.Init();
        // Every change to the hero's pet-skill-combo property rebuilds the combo schemes through
        // OnPetSkillComboChange.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_PetSkillCombo,
            OnPetSkillComboChange);
        InitRedPoint();
    }

    private void InitRedPoint() {
        // All three bag and item events lead to the same recalculation of which formation eyes can
        // be upgraded.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagItemAdd, OnBagItemChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.UseItem, OnBagItemChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, OnBagItemChange);

        // The three pet red types are registered with a null check function, so their state only
        // changes when this class calls SetRedState.
        Singleton<RedManager>.Instance.AddRedPointFun(RedType.PetLevelUp, null, EnumFunctionId.Pet);
        Singleton<RedManager>.Instance.AddRedPointFun(RedType.PetNoneFormations, null, EnumFunctionId.Pet);
        Singleton<RedManager>.Instance.AddRedPointFun(RedType.PetUpFormation, null, EnumFunctionId.Pet);
    }

    private void OnBagItemChange(object obj) {
        UpdateFormationLvUp();
    }

    /// <summary>
    /// Recomputes all three pet red points: PetUpFormation through UpdateFormationLvUp, and
    /// PetLevelUp and PetNoneFormations from the loop below.
    /// </summary>
    public void RefashRedPoint() {
        UpdateFormationLvUp();

        bool canLevelUp = false;
        bool noneFormation = false;

        // Both values are fixed before the loop, so noneFormation depends only on whether any pet
        // exists. It is true when there is an idle pet and a free unlocked formation slot. With an
        // empty pet dictionary the loop never runs and both flags stay false.
        int noneCount = GetNonePets().Count;
        bool noneFo = GetNoneFormations();
        foreach (PetPropertyData pet in pets.Values) {
            if (!noneFormation && noneCount > 0 && noneFo) {
                noneFormation = true;
            }

            // Only main-formation and assist pets count. The first one that GetCanLevelUp(1)
            // accepts makes the flag true, and later pets are not checked.
            if (!canLevelUp) {
                canLevelUp = (pet.IsAssistFormation() || pet.IsFormation())
                             && pet.GetCanLevelUp(1);
            }
        }

        Singleton<RedManager>.Instance.SetRedState(RedType.PetLevelUp, canLevelUp);
        Singleton<RedManager>.Instance.SetRedState(RedType.PetNoneFormations, noneFormation);
    }

    /// <summary>
    /// Real time at which the common skill is usable again. It is measured against
    /// realtimeSinceStartup, so Time.timeScale does not affect it.
    /// </summary>
    private float _commonSkillCanUseTime;
    private const float CommonSkillCD = 1f;
    private const float SCommonSkillCD = 3f;

    /// <summary>
    /// A successful use blocks the common skill for 3 seconds and a failed one for 1 second,
    /// counted from the current real time. For example, success at t=10.0 gives a ready time of
    /// 13.0.
    /// </summary>
    public void SetCommonSkillCD(bool isSucceed) {
        if (isSucceed) {
            _commonSkillCanUseTime = Time.realtimeSinceStartup + SCommonSkillCD;
        } else {
            _commonSkillCanUseTime = Time.realtimeSinceStartup + CommonSkillCD;
        }
    }

    public bool IsInCommonSkillCD() {
        return Time.realtimeSinceStartup < _commonSkillCanUseTime;
    }

    public override void Dispose() { }

    public PetPropertyData GetPetByObjID(uint objId) {
        // Returns null when the object id is not present.
        pets.TryGetValue(objId, out PetPropertyData pet);
        return pet;
    }

    /// <summary>
    /// Scans every pet and keeps overwriting the result, so when several pets share the id, the
    /// last one in dictionary order is returned. Null if none match.
    /// </summary>
    public PetPropertyData GetPetByUID(int uId) {
        PetPropertyData pet = null;
        foreach (PetPropertyData pe in pets.Values) {
            if (pe.GetPetId() == uId) pet = pe;
        }

        return pet;
    }

    /// <summary>
    /// Returns the model's own dictionary, so any change a caller makes to it changes this model's
    /// state.
    /// </summary>
    public Dictionary<uint, PetPropertyData> GetAllPets() {
        return pets;
    }

    /// <summary>
    /// Returns the first pet in dictionary order that reports IsFight, or null.
    /// </summary>
    public PetPropertyData GetFight() {
        foreach (PetPropertyData pet in pets.Values) {
            if (pet.IsFight()) {
                return pet;
            }
        }

        return null;
    }

    /// <summary>
    /// Goes through slots 1 to 5 of the current combo scheme in order and collects the slotted pets
    /// that have a main skill. Slot 1 is the fighting pet, because UpdataAttackPets writes it
    /// there. Returns an empty list when no scheme is loaded.
    /// </summary>
    public List<PetPropertyData> GetFightCombos() {
        List<PetPropertyData> petPropertyDatas = new List<PetPropertyData>();
        OnePetSkillCombo nowPetSkillCombo = GetNowPetSkillCombo();
        if (nowPetSkillCombo != null) {
            for (int i = 1; i <= 5; i++) {
                PetSkillComboSlot petSkillComboSlot;
                if (nowPetSkillCombo.slotMap.TryGetValue(i, out petSkillComboSlot)) {
                    if (petSkillComboSlot.pet != null) {
                        if (petSkillComboSlot.pet.mainSkill != null) {
                            petPropertyDatas.Add(petSkillComboSlot.pet);
                        }
                    }
                }
            }
        }

        return petPropertyDatas;
    }

    /// <summary>
    /// Returns the first pet in dictionary order that reports IsFormation, or null when no pet is
    /// in the main formation.
    /// </summary>
    public PetPropertyData GetFormation() {
        foreach (PetPropertyData pet in pets.Values) {
            if (pet.IsFormation()) {
                return pet;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a new dictionary each call, keyed like pets, that holds only assist-formation pets.
    /// </summary>
    public Dictionary<uint, PetPropertyData> GetAssistFormationPets() {
        Dictionary<uint, PetPropertyData> dic = new Dictionary<uint, PetPropertyData>();
        foreach (KeyValuePair<uint, PetPropertyData> pet in pets) {
            if (pet.Value.IsAssistFormation()) {
                dic.Add(pet.Key, pet.Value);
            }
        }

        return dic;
    }

    /// 空闲宠物，即没出战和助战的
    public Dictionary<uint, PetPropertyData> GetNonePets() {
        Dictionary<uint, PetPropertyData> dic = new Dictionary<uint, PetPropertyData>();
        foreach (PetPropertyData pet in pets.Values) {
            if (!pet.IsAssistFormation() && !pet.IsFormation()) {
                dic.Add(pet.ObjId, pet);
            }
        }

        return dic;
    }

    /// <summary>
    /// Candidates are taken only from idle pets. step 0 accepts any grade and idx 0 accepts any
    /// config index. The element must match exactly. excludeId is read without a null check, while
    /// excludeIdx may be null. Example: ele=2, step=0, idx=0 returns every idle element-2 pet whose
    /// object id and PetIdx are not excluded.
    /// </summary>
    public Dictionary<uint, PetPropertyData> GetPetByConsume(int ele, int step, List<uint> excludeId,
        List<int> excludeIdx, int idx = 0) {
        Dictionary<uint, PetPropertyData> pets = GetNonePets();
        Dictionary<uint, PetPropertyData> dic = new Dictionary<uint, PetPropertyData>();
        foreach (PetPropertyData pet in pets.Values) {
            if (!excludeId.Contains(pet.ObjId)) {
                if (pet.GetGrade() == step || step == 0) {
                    if ((int)pet.GetPetElementProperty() == ele) {
                        if (excludeIdx == null || !excludeIdx.Contains(pet.GetMeta().PetIdx)) {
                            if (pet.GetMeta().PetIdx == idx || idx == 0) {
                                dic.Add(pet.ObjId, pet);
                            }
                        }
                    }
                }
            }
        }

        return dic;
    }

    //增加宠物
    public void AddPet(ObjProperty objProp, bool noNty = false, EnumPetOpt opt = EnumPetOpt.Update) {
        PetPropertyData pet;
        // A known pet only has its properties merged and, unless noNty is set, a state-refresh
        // event is broadcast.
        if (pets.TryGetValue(objProp.ObjID, out pet)) {
            pet.UpdateProperties(objProp.Objprops);
            if (!noNty) {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshPetData,
                    (pet, EnumRefreshPropType.state));
            }
        } else {
            // An unknown pet is created only for non-Update operations. With opt Update and an
            // unknown id, pet stays null and the method returns at the next check.
            if (opt != EnumPetOpt.Update) {
                pet = new PetPropertyData(objProp.Objprops, objProp.ObjID);
                pets.Add(objProp.ObjID, pet);
                if (!noNty)
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshPetData, (pet, EnumRefreshPropType.add));
            }
        }

        if (pet == null) return;
        // Looks only at the skill-CD and hunger codes present in this update. The later CD and
        // hunger checks read the pet's values after UpdateProperties has merged them.
        for (int i = 0; i < objProp.Objprops.Count; i++) {
            if (objProp.Objprops[i].ProperCode == (int)PropCode.Attr_PetSkillCD ||
                objProp.Objprops[i].ProperCode == (int)PropCode.Attr_PetHunger) {
                if (pet.GetIntValue(PropCode.Attr_Pet_Fight) == 1) {
                    if (objProp.Objprops[i].ProperCode == (int)PropCode.Attr_PetSkillCD) {
                        // A skill-CD change on a pet whose Attr_Pet_Fight is 1 resets its own
                        // main-skill CD and then the CDs of every pet in slots 1 to 5 of the
                        // current combo. After that the skill pad is told to refresh.
                        pet?.mainSkill?.ResetCD();
                        OnePetSkillCombo nowPetSkillCombo = GetNowPetSkillCombo();
                        if (nowPetSkillCombo != null) {
                            for (int j = 1; j <= 5; j++) {
                                PetSkillComboSlot petSkillComboSlot;
                                if (nowPetSkillCombo.slotMap.TryGetValue(j, out petSkillComboSlot)) {
                                    if (petSkillComboSlot.pet != null) {
                                        petSkillComboSlot.pet?.mainSkill?.ResetCD();
                                    }
                                }
                            }
                        }

                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillUpdata, null);
                    }
                }

                if (pet.IsFight() && objProp.Objprops[i].ProperCode == (int)PropCode.Attr_PetHunger) {
                    // Sets the AI feeding flag only when hunger went up compared with the pet's
                    // previous value. CanAutoReleasePetSkill reads this flag and clears it.
                    if (pet.GetIntValue(PropCode.Attr_Pet_Hunger) > pet.GetPreIntValue(PropCode.Attr_Pet_Hunger)) {
                        MonoSingleton<AIManager>.Instance.isAddPetFood = true;
                    }
                }
            }
        }

        // Marks the pet as newly obtained for its badge. This check does not depend on whether the
        // pet was created or updated above, and the Contains check keeps the id from being added
        // twice.
        if (opt == EnumPetOpt.Add && !NewGetPets.Contains(objProp.ObjID)) {
            NewGetPets.Add(objProp.ObjID);
        }
    }

    //删除宠物
    public void DelPet(uint objId) {
        // Unknown ids are ignored, with no broadcast. The pet is removed before the del event goes
        // out, so listeners no longer find it in the dictionary.
        if (pets.ContainsKey(objId)) {
            PetPropertyData pet = pets[objId];
            pets.Remove(objId);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshPetData, (pet, EnumRefreshPropType.del));
        }
    }

    //清除新的宠物角标
    public void RemoveNewPet(uint objId) {
        NewGetPets.Remove(objId);
    }

    public void CheckUpGradePets() { }

    //阵形
    public void AddFormation(int _id, int _level) {
        // Inserts the formation or overwrites its level.
        if (_formationDataList.ContainsKey(_id)) {
            _formationDataList[_id].lv = _level;
        } else {
            _formationDataList.Add(_id, new FormationData(_id, _level));
        }
    }

    /// <summary>
    /// The first call takes the FormationData object from _formationDataList and keeps it. Later
    /// calls write the new id and level into that same object, so the dictionary entry under its
    /// original key changes too, and no new entry is added for the new id.
    /// </summary>
    public void SetFormation(int _id, int _level) {
        if (_formation == null) {
            AddFormation(_id, _level);
            _formation = _formationDataList[_id];
        } else {
            _formation.id = _id;
            _formation.lv = _level;
        }
    }

    /// <summary>
    /// Adds addLv to an existing formation's level. An unknown id is created with addLv as its
    /// starting level, so UpdateFormationData(5, 2) on an empty list gives formation 5 at level 2.
    /// </summary>
    public void UpdateFormationData(int id, int addLv) {
        if (_formationDataList.ContainsKey(id)) {
            _formationDataList[id].lv += addLv;
        } else {
            AddFormation(id, addLv);
        }
    }

    // 提升阵眼消耗是否满足
    public Dictionary<int, bool> formationLvUp = new Dictionary<int, bool>();

    public void UpdateFormationLvUp() {
        formationLvUp.Clear();
        bool upLv = false;
        FormationOpenDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.FormationOpenDB) as FormationOpenDao;
        // Checks positions 1 to 9. A position with no stored eye level counts as level 1. A
        // position already at its table maximum is marked false without any query.
        for (int i = 1; i < 10; i++) {
            int maxLv = dao.GetMaxLvByPos(i);
            int thisLv = 1;
            if (_formationEyeLevel.ContainsKey(i)) {
                thisLv = _formationEyeLevel[i];
            }

            if (thisLv == maxLv) {
                formationLvUp.Add(i, false);
            } else {
                // The meta row is looked up by position and current level, so the costs and level
                // limits checked are those of the next upgrade. The hero level must be strictly
                // above AssistNeedLv, at least UpgradeNeedLv, and the cost items must be in stock.
                long formationOpenId = FormationOpenDao.ConvertId(i, thisLv);
                FormationOpenMeta meta =
                    Singleton<DaoManager>.Instance.Query(DBName.FormationOpenDB, formationOpenId) as
                        FormationOpenMeta;
                if (meta.AssistNeedLv < Singleton<HeroModel>.Instance.GetLevel() &&
                    meta.UpgradeNeedLv <= Singleton<HeroModel>.Instance.GetLevel() &&
                    Singleton<ItemModel>.Instance.CheckItemCount(meta.PosCostItems)) {
                    formationLvUp.Add(i, true);
                    upLv = true;
                } else {
                    formationLvUp.Add(i, false);
                }
            }
        }

        // The red point is on when at least one position is upgradable. The broadcast runs even
        // when nothing changed, so formation views refresh after every bag event.
        Singleton<RedManager>.Instance.SetRedState(RedType.PetUpFormation, upLv);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.PetChangeFormation, null);
    }

    //阵眼
    public void AddFormationEye(int _pos, int _level) {
        // Inserts or overwrites the stored eye level for a position.
        if (_formationEyeLevel.ContainsKey(_pos)) {
            _formationEyeLevel[_pos] = _level;
        } else {
            _formationEyeLevel.Add(_pos, _level);
        }
    }

    public int GetFormationEyeLevel(int _pos) {
        // Positions never set report level 1, which is the same default UpdateFormationLvUp uses.
        if (!_formationEyeLevel.TryGetValue(_pos, out int value)) {
            value = 1;
        }

        return value;
    }


    /// <summary>
    /// The non-short-circuit | still means that isAll true includes every pet whatever its element.
    /// Otherwise only pets whose meta element equals prop are included.
    /// </summary>
    public List<PetPropertyData> GetPetPropertyDatasByProp(EnumElementProperty prop = EnumElementProperty.Ele_1,
        bool isAll = false) {
        List<PetPropertyData> petPropertyDatas = new List<PetPropertyData>();
        foreach (PetPropertyData pet in pets.Values) {
            if (pet.GetMeta().ElementProperty == prop | isAll) petPropertyDatas.Add(pet);
        }

        return petPropertyDatas;
    }

    /// <summary>
    /// Adds up the step counts of all qualities below color. For example, with PetColot {3,4,5},
    /// color 2 gives 3+4=7 and color 0 gives 0.
    /// </summary>
    public int GetPetCostStep(int color) {
        int step = 0;
        for (int i = 0; i < color; i++) {
            step += Constant.PetColot[i];
        }

        return step;
    }

    /// <summary>
    /// 根据阶层数，计算品质星级
    /// </summary>
    public int GetQuaStarByStep(int step) {
        // Subtracts each quality's step count in turn and returns the first quality at which the
        // step budget is used up. With PetColot {3,4,5}: step 5 returns 1 because 5-3=2 and then
        // 2-4<=0; step 3 returns 0; step 0 returns 0.
        for (int quality = 0; quality < Constant.PetColot.Count; quality++) {
            step -= Constant.PetColot[quality];
            if (step <= 0) {
                return quality;
            }
        }

        // Steps beyond the sum of all qualities clamp to the last quality. With {3,4,5}, step 20
        // returns 2.
        return Constant.PetColot.Count - 1;
    }

    /// <summary>
    /// Builds one digit per slot of the current quality. Filled slots show quality+1 and empty
    /// slots show 0. With PetColot {3,4,5}: step 5 gives quality 1 with 2 steps left, so "2200".
    /// Step 3 gives "111".
    /// </summary>
    public string GetPetQuaStarText(int step) {
        int[] petQuaStar = GetPetQuaStar(step);
        int quality = petQuaStar[0];
        int stepsLeft = petQuaStar[1];
        int total = Constant.PetColot[petQuaStar[0]];
        int[] digits = new int[total];
        for (int i = 0; i < total; i++) {
            if (stepsLeft > 0) {
                stepsLeft--;
                digits[i] = quality + 1;
            } else {
                digits[i] = 0;
            }
        }

        return string.Join("", digits);
    }

    /// <summary>
    /// Returns {quality, steps into that quality}. With {3,4,5}, step 5 gives {1, 2}. For steps
    /// past the last quality the remainder can be larger than that quality's slot count;
    /// GetPetQuaStarText then fills every slot.
    /// </summary>
    public int[] GetPetQuaStar(int step) {
        int quality = GetQuaStarByStep(step);
        int costStep = GetPetCostStep(quality);
        int remainder = step - costStep;
        return new[] { quality, remainder };
    }

    /// <summary>
    /// Looks up the step-up row by the pet's PetIdx together with the step. The result is null when
    /// no row matches or the row is not a PetStepUpMeta.
    /// </summary>
    public PetStepUpMeta GetPetStepUpMeta(PetMeta petMeta, int step) {
        return (Singleton<DaoManager>.Instance.Query(DBName.PetStepUpDB,
            new GameData { { "Id", petMeta.PetIdx }, { "Stage", step } }) as PetStepUpMeta);
    }

    public int GetPetMaxStep(int Id) {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.PetStepUpDB) as
                PetStepUpDao).GetMaxStep(Id);
    }

    private float _petFightTime = 0;
    private float _petFightCd = 0;

    public float GetPetFightCd() {
        return Mathf.Max(0, _petFightTime - Time.deltaTime);
    }


    //获取阵形总战力
    public int GetFormationAllScoring() {
        int worth = 0;
        foreach (PetPropertyData pet in pets.Values) {
            if (pet.IsFormation()) {
                worth += pet.GetBattlePower();
            } else {
                if (pet.IsAssistFormation()) {
                    int pos = pet.GetAssistFormationPos();
                    int eyeLv = GetFormationEyeLevel(pos);
                    long id = FormationOpenDao.ConvertId(pos, eyeLv);
                    FormationOpenMeta openData =
                        Singleton<DaoManager>.Instance.Query(DBName.FormationOpenDB, id) as FormationOpenMeta;

                    worth += pet.GetHelpPower(openData.PostPercentPer);
                }
            }
        }

        return worth;
    }

    //重置宠物出战cd
    public void ReSetFightCd() {
        _petFightTime = Time.deltaTime + _petFightCd;
    }

    /// <summary>
    /// All four skill lookups query SkillDB by skill id and level, and fall back to an empty
    /// string, 0 or None when no row is found. This one builds "UI/SkillsPet/&lt;Icon&gt;.png".
    /// </summary>
    public string GetSkillUrl(int skillId, int skillLv = 1) {
        SkillPetMeta skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB,
            new GameData { { "skillId", skillId }, { "level", skillLv } }) as SkillPetMeta;
        if (skillMeta == null) return "";
        return "UI/SkillsPet/" + skillMeta.Icon + ".png";
    }

    public string GetSkillName(int skillId, int skillLv = 1) {
        SkillPetMeta skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB,
            new GameData { { "skillId", skillId }, { "level", skillLv } }) as SkillPetMeta;
        if (skillMeta == null) return "";
        return skillMeta.Name;
    }

    /// <summary>
    /// 获取技能品质
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="skillLv"></param>
    /// <returns></returns>
    public int GetSkillQue(int skillId, int skillLv = 1) {
        SkillPetMeta skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB,
            new GameData { { "skillId", skillId }, { "level", skillLv } }) as SkillPetMeta;
        if (skillMeta == null) return 0;
        return skillMeta.Quality;
    }

    /// <summary>
    /// 获取技能类型
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="skillLv"></param>
    /// <returns></returns>
    public EnumSkillEffectType GetSkillType(int skillId, int skillLv = 1) {
        SkillPetMeta skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB,
            new GameData { { "skillId", skillId }, { "level", skillLv } }) as SkillPetMeta;
        if (skillMeta == null) return EnumSkillEffectType.None;
        return skillMeta.EffectType;
    }

    /// <summary>
    /// 阵形里，是否有此类型（配置）的宠物
    /// </summary>
    /// <param name="idx">需要检查的宠物(配置)</param>
    /// <param name="pos">宠物位置</param>
    /// <param name="obj">宠物Id</param>
    /// <returns></returns>
    public bool GetFormationHavePetIdx(int idx, int pos, int obj) {
        PetPropertyData pet = GetFormation();
        if (pet != null) {
            PetMeta checkMeta = Singleton<DaoManager>.Instance.Query(DBName.PetDB, idx) as PetMeta;
            PetMeta petMeta = pet.GetMeta();
            if (checkMeta.MutexPetID == 0 || petMeta.MutexPetID == 0) {
                if (petMeta.PetIdx == idx) {
                    return pet.ObjId != obj && pos != 1;
                }
            } else {
                if (checkMeta.MutexPetID == petMeta.MutexPetID) {
                    return pet.ObjId != obj && pos != 1;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 助战阵形里，是否有此类型（配置）的宠物
    /// </summary>
    /// <param name="idx">需要检查的宠物(配置)</param>
    /// <param name="pos">宠物位置</param>
    /// <param name="obj">宠物Id</param>
    /// <returns></returns>
    public bool GetAssistHavePetIdx(int idx, int pos, int obj) {
        PetMeta checkMeta = Singleton<DaoManager>.Instance.Query(DBName.PetDB, idx) as PetMeta;
        foreach (PetPropertyData pet in GetAssistFormationPets().Values) {
            PetMeta petMeta = pet.GetMeta();
            if (petMeta.MutexPetID == 0 || checkMeta.MutexPetID == 0) {
                if (pet.GetPetCfgId() == idx && pet.GetAssistFormationPos() != pos && pos != 1) {
                    return true;
                }

                if (obj != pet.ObjId && pet.GetPetCfgId() == idx && pos == 1) {
                    return true;
                }
            } else {
                if (checkMeta.MutexPetID == petMeta.MutexPetID) {
                    if (pet.GetAssistFormationPos() != pos && pos != 1) {
                        return true;
                    }

                    if (obj != pet.ObjId && pos == 1) {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 助战/阵型里，是否有此类型（配置）的宠物
    /// </summary>
    /// <param name="idx">需要检查的宠物(配置)</param>
    /// <param name="pos">宠物位置</param>
    /// <returns></returns>
    public bool GetHavePetIdxInAssistOrFormation(int idx, int pos, int objId) {
        if (GetAssistHavePetIdx(idx, pos, objId)) return true;
        if (GetFormationHavePetIdx(idx, pos, objId) && pos != 0) return true;
        return false;
    }

    public string GetPetHead(string name) {
        return Singleton<ToolManager>.Instance.Format(Constant.PetIcon, name);
    }

    public string GetPetEleIcon(int ele) {
        // The element number is written into the icon name, so ele 3 formats Constant.PetIcon with
        // "PetEle_3".
        return Singleton<ToolManager>.Instance.Format(Constant.PetIcon, $"PetEle_{ele}");
    }

    /// <summary>
    /// Only the pet dictionary is emptied. Formation, eye levels, new-pet badges and combo schemes
    /// are kept.
    /// </summary>
    public void Clear() {
        pets.Clear();
    }

    /// <summary>
    /// Gives up silently on a null pet, a pet with no main skill or a release refused by
    /// CanRelease. A tip is shown only while the shared combo cooldown, compared with server time,
    /// is still running.
    /// </summary>
    public void PetUseSkill(PetPropertyData skillPet, bool isFindTarget = true, bool isShowTips = true) {
        if (skillPet == null) {
            return;
        }

        if (skillPet.mainSkill == null) {
            return;
        }

        if (!skillPet.CanRelease(isShowTips)) {
            return;
        }

        if (Singleton<HeroModel>.Instance.GetPetComboCd() - Singleton<TimeManager>.Instance.ServerTimeSecDouble > 0) {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PetUI_61");
            return;
        }

        PetPropertyData fightPet = GetFight();
        // The attack is sent as the fighting pet's scene entity, so the skill source is the
        // fighting pet even when skillPet is another combo pet. Nothing is sent until that entity
        // exists and has finished initialising.
        Entity pet = MonoSingleton<CharManager>.Instance.GetAgentByObjId(fightPet.ObjId);
        if (pet == null || !pet.isInitFinish) {
            return;
        }

        SkillData skillData = skillPet.mainSkill;
        Singleton<AISearchTargetModel>.Instance.GetSkillTarget(pet, skillData, isFindTarget, UseSkillFindPathAfter,
            out Entity target, out var targetType);
        // Continues only when target search returns None as the target type. Any other result
        // stops here without a request.
        if (targetType != EnunSkillTargetType.None) {
            return;
        }

        // Without a target, the request carries position (0,0,0) and target id 0. The entity's Y
        // angle is rounded to a whole degree.
        Vector3 targetPos = target == null ? Vector3.zero : target.GetPos();
        uint targetId = (target?.objId) ?? 0;
        MonoSingleton<AIManager>.Instance.isGotoRelPetSkill = false;
        Singleton<PetModule>.Instance.SendPetAttack(Singleton<CharModule>.Instance.GetProtoIndex(),
            skillData.Meta.SkillID, targetPos, targetId, (int)Mathf.Round(pet.GetAngleY()));
    }

    public void UseSkillFindPathAfter() {
    }

    /// <summary>
    /// Checks run in this order: null pet or skill, shared combo cooldown, the skill's own CD,
    /// auto-release switch (AddOpt overrides it), then hunger. The cooldown tip shows the remaining
    /// whole seconds, so 4.7 seconds left prints 4.
    /// </summary>
    public bool CanAutoReleasePetSkill(PetPropertyData pet, bool AddOpt = false,
        bool showTips = false) {
        if (pet == null) {
            return false;
        }

        PetSkillData skill = pet.mainSkill;
        if (skill == null) {
            return false;
        }

        if (Singleton<HeroModel>.Instance.GetPetComboCd() - Singleton<TimeManager>.Instance.ServerTimeSecDouble > 0) {
            if (showTips) {
                Singleton<ToolManager>.Instance.ShowLineTip(
                    LanguageManager.GetFormat("PetUI_62",
                        (int)(Singleton<HeroModel>.Instance.GetPetComboCd() -
                              Singleton<TimeManager>.Instance.ServerTimeSecDouble)));
            }

            return false;
        }

        if (skill.IsInCd()) {
            return false;
        }

        if (!pet.GetAutoRelease() && !AddOpt) {
            return false;
        }

        // Too little food, with the pet not yet at max food. If auto-feed is on (setting 1) and a
        // feed is pending or forced, a feed request is sent when the hero has pet food stock;
        // otherwise the pending flag is cleared. Either way this call returns false.
        if (pet.GetCurFood() < (skill.Meta as SkillPetMeta).NeedHunger
            && pet.GetCurFood() != pet.GetMaxFood()) {
            if (Singleton<AutoAttackModel>.Instance.GetAutoPetFood == 1) {
                if (MonoSingleton<AIManager>.Instance.isAddPetFood || AddOpt) {
                    if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PetHunger) > 0) {
                        Singleton<PetModule>.Instance.SendPetFood(pet.ObjId);
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_37"));
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_41"));
                    } else {
                        MonoSingleton<AIManager>.Instance.isAddPetFood = false;
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_37"));
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_42"));
                    }
                }

                return false;
            }

            // With auto-feed off, a pending or forced feed only clears the flag and shows a tip
            // before returning false.
            if (MonoSingleton<AIManager>.Instance.isAddPetFood || AddOpt) {
                MonoSingleton<AIManager>.Instance.isAddPetFood = false;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_37"));
            }

            return false;
        }

        // Reached when food is below the need but already equals max food. A hero with no food
        // stock gets the tips and the flag is cleared, yet the method still returns true.
        if (pet.GetCurFood() < (skill.Meta as SkillPetMeta).NeedHunger
            && Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PetHunger) <= 0) {
            MonoSingleton<AIManager>.Instance.isAddPetFood = false;
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_37"));
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_42"));
        }

        return true;
    }


    /// <summary>
    /// True when there is no main-formation pet, or when an unlocked assist position 2 to 9 is
    /// still empty. A position counts as unlocked when its level-1 open row has AssistNeedLv
    /// strictly below the hero level.
    /// </summary>
    public bool GetNoneFormations() {
        if (GetFormation() == null) {
            return true;
        }

        List<int> assists = new List<int>();
        for (int i = 0; i < 8; i++) {
            int pos = i + 2;
            long roomUnLockId = FormationOpenDao.ConvertId(pos, 1);
            FormationOpenMeta meta = (Singleton<DaoManager>.Instance.Query(DBName.FormationOpenDB, roomUnLockId) as
                FormationOpenMeta);
            if (meta.AssistNeedLv < Singleton<HeroModel>.Instance.GetLevel()) {
                assists.Add(pos);
            }
        }

        foreach (PetPropertyData pet in GetAssistFormationPets().Values) {
            assists.Remove(pet.GetAssistFormationPos());
        }

        return assists.Count > 0;
    }

    /// <summary>
    /// Moves an assist pet into the main formation. Position 0 means it is not in the assist
    /// formation, so it is sent straight to the main formation. With no current main pet, it leaves
    /// its assist slot first. Otherwise the two pets swap: the old main pet takes over the freed
    /// assist position.
    /// </summary>
    public void SetFormationChangeToBattle(PetPropertyData formationPet) {
        int pos = formationPet.GetAssistFormationPos();
        if (pos == 0) {
            Singleton<PetModule>.Instance.SendPetFormation(formationPet.ObjId);
            return;
        }

        var fightPet = GetFormation();
        if (fightPet == null) {
            Singleton<PetModule>.Instance.SendPetLeaveAssistFormation(formationPet.ObjId, pos);
            Singleton<TimeManager>.Instance.DelayDoByTime(0.3f,
                () => { Singleton<PetModule>.Instance.SendPetFormation(formationPet.ObjId); });
            return;
        }

        Singleton<PetModule>.Instance.SendPetLeaveFormation(fightPet.ObjId);
        Singleton<PetModule>.Instance.SendPetLeaveAssistFormation(formationPet.ObjId, pos);
        // The join requests are delayed 0.3 seconds so they go out after the leave requests above.
        // The lambda captures formationPet, fightPet and pos, which are read when it runs.
        Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () => {
            Singleton<PetModule>.Instance.SendPetFormation(formationPet.ObjId);
            Singleton<PetModule>.Instance.SendPetAssistFormation(fightPet.ObjId, pos);
        });
    }

    /// <summary>
    /// Moves the main pet into assist position toPos. If that position is empty, the main pet only
    /// leaves and then rejoins as an assist. If it is occupied, the occupant is promoted to main in
    /// the same delayed step.
    /// </summary>
    public void SetBattleChangeToFormation(PetPropertyData fightPet, int toPos) {
        Dictionary<uint, PetPropertyData> dic = GetAssistFormationPets();
        PetPropertyData formationPet = null;
        foreach (PetPropertyData pet in dic.Values) {
            if (pet.GetAssistFormationPos() == toPos) {
                formationPet = pet;
                break;
            }
        }

        if (formationPet == null) {
            Singleton<PetModule>.Instance.SendPetLeaveFormation(fightPet.ObjId);
            Singleton<TimeManager>.Instance.DelayDoByTime(0.3f,
                () => { Singleton<PetModule>.Instance.SendPetAssistFormation(fightPet.ObjId, toPos); });
        } else {
            Singleton<PetModule>.Instance.SendPetLeaveFormation(fightPet.ObjId);
            Singleton<PetModule>.Instance.SendPetLeaveAssistFormation(formationPet.ObjId, toPos);
            Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () => {
                Singleton<PetModule>.Instance.SendPetFormation(formationPet.ObjId);
                Singleton<PetModule>.Instance.SendPetAssistFormation(fightPet.ObjId, toPos);
            });
        }
    }

    /// <summary>
    /// 获取当前配置的图鉴中所有宠物
    /// </summary>
    /// <returns></returns>
    public List<PetMeta> GetPetMetaInBook() {
        List<PetMeta> metas = new List<PetMeta>();
        List<IMeta> petMetas = Singleton<DaoManager>.Instance.GetDao<PetDao>(DBName.PetDB).QueryAll();
        for (int i = 0; i < petMetas.Count; i++) {
            PetMeta e = petMetas[i] as PetMeta;
            if (e.IsBook == 1) {
                metas.Add(e);
            }
        }

        return metas;
    }


    /// <summary>
    /// 获取图鉴数据
    /// </summary>
    /// <param name="Level"></param>
    /// <returns></returns>
    public PetBookMeta GetPetBookMeta(int Level) {
        IMeta meta = Singleton<DaoManager>.Instance.GetDao<PetBookDao>(DBName.PetBookDB).Query(Level);
        return meta as PetBookMeta;
    }


    /// <summary>
    /// 获取图鉴等级
    /// </summary>
    /// <returns></returns>
    public int GetBookLevel() {
        // The book data is a serialized PetBook message stored as bytes on the hero. Empty bytes
        // mean level 0, and no parsing is attempted.
        int BookLevel = 0;
        byte[] data = Singleton<HeroModel>.Instance.heroData.GetBytesValue(PropCode.Attr_PetBook);
        if (data.Length > 0) {
            PetBook petbook = PetBook.Parser.ParseFrom(data);
            BookLevel = petbook.BookLevel;
        }

        return BookLevel;
    }


    /// <summary>
    /// 获取类型阶层
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public uint GetBookMaxStage(int id) {
        uint Stage = 0;
        byte[] data = Singleton<HeroModel>.Instance.heroData.GetBytesValue(PropCode.Attr_PetBook);
        if (data.Length > 0) {
            PetBook petbook = PetBook.Parser.ParseFrom(data);
            if (petbook.MaxStageMap.ContainsKey((uint)id)) {
                Stage = petbook.MaxStageMap[(uint)id];
            }
        }

        return Stage;
    }

    public int GetBookCurExp() {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PetBookExp);
    }

    /// <summary>
    /// The experience needed for the current level comes from the next level's row. If that row
    /// does not exist, which is the case at max level, the result is 0.
    /// </summary>
    public int GetBookCurLevelMaxExp() {
        int bookLevel = GetBookLevel();
        int maxExp = 0;
        int nextLevel = bookLevel + 1;
        PetBookMeta meta = GetPetBookMeta(nextLevel);
        if (meta != null) {
            maxExp = meta.ExpMax;
        }

        return maxExp;
    }

    public bool IsBookMaxLevel() {
        if (GetBookLevel() >= GetBookMaxLevel()) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scans every book row and returns the highest Level, or 0 for an empty table.
    /// </summary>
    public int GetBookMaxLevel() {
        int maxLevel = 0;
        List<IMeta> bookMetas = Singleton<DaoManager>.Instance.GetDao<PetBookDao>(DBName.PetBookDB).QueryAll();
        for (int i = 0; i < bookMetas.Count; i++) {
            PetBookMeta meta = bookMetas[i] as PetBookMeta;
            if (maxLevel < meta.Level) {
                maxLevel = meta.Level;
            }
        }

        return maxLevel;
    }

    /// <summary>
    /// 获取当前所有图鉴属性
    /// </summary>
    public List<string> GetBookAttrList(int level) {
        List<string> atts = new List<string>();
        PetBookMeta meta = GetPetBookMeta(level);
        if (meta == null) return atts;
        string str = meta.AttrList;
        if (!string.IsNullOrEmpty(str)) {
            string[] keys = str.Split(",");
            for (int i = 0; i < keys.Length; i++) {
                atts.Add(keys[i]);
            }
        }

        return atts;
    }

    /// <summary>
    /// At max level this is always false. Otherwise it compares the current experience with the
    /// next level's ExpMax.
    /// </summary>
    public bool CheckBookLevelCanUp() {
        bool canUp = false;
        if (IsBookMaxLevel()) {
            return canUp;
        }

        int curExp = GetBookCurExp();
        int maxExp = GetBookCurLevelMaxExp();
        if (curExp >= maxExp) {
            canUp = true;
        }

        return canUp;
    }

    /// <summary>
    /// Main pet store, keyed by server object id and filled by AddPet.
    /// </summary>
    private Dictionary<uint, PetPropertyData> pets = new Dictionary<uint, PetPropertyData>();

    private List<uint> UpGradePets = new List<uint>();
    /// <summary>
    /// Object ids of pets added with EnumPetOpt.Add, kept until RemoveNewPet clears them.
    /// </summary>
    private List<uint> NewGetPets = new List<uint>();
    /// <summary>
    /// Formation records keyed by formation id; _formation refers into this dictionary once
    /// SetFormation has run.
    /// </summary>
    private Dictionary<int, FormationData> _formationDataList = new Dictionary<int, FormationData>();

    /// <summary>
    /// Eye level per formation position. Missing positions are treated as level 1.
    /// </summary>
    private Dictionary<int, int> _formationEyeLevel = new Dictionary<int, int>();

    private FormationData _formation;

    /// <summary>
    /// Set by UpdataAttackPets to the fighting pet and by UpdataComboPet to the combo pet whose
    /// skill is ready.
    /// </summary>
    public PetPropertyData NowMainSkillPet {
        get { return _nowMainSkillPet; }
    }

    #region 宠物连招

    /// <summary>
    /// 宠物连招属性变更
    /// </summary>
    private void OnPetSkillComboChange(PropertyData.Property property) {
        Logger.Log("宠物连招数据刷新");
        UpdataAttackPets();
    }

    /// <summary>
    /// 刷新当前的攻击宠物
    /// </summary>
    public void UpdataAttackPets() {
        var temp = Singleton<HeroModel>.Instance.GetPetSkillCombo();
        NetCmd.AllPetSkillCombo proto = null;
        //解析获取基础数据
        try {
            proto = NetCmd.AllPetSkillCombo.Parser.ParseFrom(temp);
            Logger.LogDebug($"收到属性协议(AllPetSkillCombo):{HallConnector.ConvertJsonString(proto.ToString())}");
        } catch (System.Exception) {
            proto = new NetCmd.AllPetSkillCombo();
            Logger.LogDebug($"收到属性协议(AllPetSkillCombo) 但解析错误，生成初始化信息");
        }

        Dictionary<int, NetCmd.OnePetSkillCombo> schemeDict = new Dictionary<int, NetCmd.OnePetSkillCombo>();
        // Scheme 0 is treated as unset and replaced by scheme 1.
        if (proto.CurSchemeID == 0) {
            proto.CurSchemeID = 1;
        }

        for (int i = 0; i < proto.SchemeList.Count; i++) {
            schemeDict.Add(proto.SchemeList[i].SchemeId, proto.SchemeList[i]);
        }

        // Missing unlock entries are filled so that slot 1 is unlocked and slots 2 to 5 are
        // locked. Entries the server already sent are kept as they are.
        for (int i = 1; i <= 5; i++) {
            if (!proto.SlotUnlockMap.ContainsKey(i)) {
                proto.SlotUnlockMap.Add(i, i == 1);
            }
        }

        // Makes sure schemes 1 to 3 exist, removes slot key 0, and fills every missing slot 1 to 5
        // with 0, meaning empty.
        for (int i = 1; i <= 3; i++) {
            NetCmd.OnePetSkillCombo schemeData;
            if (!schemeDict.TryGetValue(i, out schemeData)) {
                schemeData = new NetCmd.OnePetSkillCombo();
                schemeData.SchemeId = i;
                proto.SchemeList.Add(schemeData);
                schemeDict.Add(i, schemeData);
            }

            schemeData.SlotMap.Remove(0);
            for (int j = 1; j <= 5; j++) {
                long v;
                if (!schemeData.SlotMap.TryGetValue(j, out v)) {
                    schemeData.SlotMap.Add(j, 0);
                }
            }

            // Slot 1 of every scheme is always set to the current fighting pet's id, or 0 without
            // one, whatever the server stored there.
            PetPropertyData fightPet = GetFight();
            if (fightPet == null) {
                schemeData.SlotMap[1] = 0;
            } else {
                schemeData.SlotMap[1] = fightPet.GetPetId();
            }
        }

        // The patched message is wrapped only once all schemes are complete, so readers of
        // _attackPets see slots 1 to 5 in schemes 1 to 3.
        _attackPets = new AllPetSkillCombo(proto);

        _nowMainSkillPet = GetFight();

        // 广播改变连招
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPetAttackChange, null);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillUpdata, null);
    }

    /// <summary>
    /// 刷新单一宠物发生改变
    /// </summary>
    /// <param name="proto"></param>
    public void UpdataOneAttackPet(PetSkillDeployment proto) {
        // Applies one scheme's slot changes in place. An unknown scheme, or schemes not loaded
        // yet, is ignored without a broadcast.
        OnePetSkillCombo comboScheme = GetOnePetSkillComboBySchemeId(proto.SchemeId);
        if (comboScheme == null) return;

        foreach (var slotPair in proto.SlotMap) {
            comboScheme.slotMap[slotPair.Key].SetPetObjId(slotPair.Value);
        }

        // 广播改变连招
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPetAttackChange, null);
    }


    /// <summary>
    /// 获取一套连招
    /// </summary>
    /// <param name="schemeId">方案ID</param>
    /// <returns></returns>
    public OnePetSkillCombo GetOnePetSkillComboBySchemeId(int schemeId) {
        OnePetSkillCombo onePetSkillCombo = null;
        if (_attackPets != null) {
            for (int i = 0; i < _attackPets.schemeList.Count; i++) {
                if (_attackPets.schemeList[i].schemeId == schemeId) {
                    onePetSkillCombo = _attackPets.schemeList[i];
                    break;
                }
            }
        }

        return onePetSkillCombo;
    }

    /// <summary>
    /// 获取当前的连招
    /// </summary>
    /// <returns></returns>
    public OnePetSkillCombo GetNowPetSkillCombo() {
        if (_attackPets == null) return null;
        return GetOnePetSkillComboBySchemeId(_attackPets.curSchemeID);
    }

    /// <summary>
    /// Reports scheme 1 while no combo data has been loaded.
    /// </summary>
    public int GetPetSkillComboSchemeID() {
        return _attackPets == null ? 1 : _attackPets.curSchemeID;
    }

    /// <summary>
    /// 获取配置
    /// </summary>
    /// <returns></returns>
    public AllPetSkillCombo GetAttackPets() {
        return _attackPets;
    }

    /// <summary>
    /// 获取卡槽解锁状态
    /// </summary>
    /// <param name="slotId"></param>
    /// <returns></returns>
    public bool GetSoltIsUnLock(int slotId) {
        _attackPets.slotUnlockMap.TryGetValue(slotId, out bool value);
        return value;
    }

    /// <summary>
    /// 获取可用的宠物列表
    /// </summary>
    /// <param name="removeSlotId">需要移除出队列的宠物</param>
    /// <returns></returns>
    public List<PetPropertyData> GetCanAttackList(int removeSlotId) {
        List<PetPropertyData> retList = new List<PetPropertyData>();
        //添加过滤
        OnePetSkillCombo nowPetSkillCombo = GetNowPetSkillCombo();
        List<PetPropertyData> pets = GetAllPets().Values.ToList();
        foreach (var itemPair in nowPetSkillCombo.slotMap) {
            int soltId = itemPair.Key;
            PetSkillComboSlot slot = itemPair.Value;
            if (slot.pet != null) {
                // Every slotted pet, including the ones in slot 1 and removeSlotId, still removes
                // its config and mutex group from the candidate pool.
                if (soltId != 1 && soltId != removeSlotId) {
                    retList.Add(slot.pet);
                }

                //移除互斥
                if (slot.pet.GetMeta().MutexPetID == 0) {
                    pets.RemoveAll((PetPropertyData pet) => {
                        return pet.GetPetCfgId() == slot.pet.GetPetCfgId();
                    });
                } else {
                    pets.RemoveAll((PetPropertyData pet) => {
                        return pet.GetPetCfgId() == slot.pet.GetPetCfgId() ||
                               pet.GetMeta().MutexPetID == slot.pet.GetMeta().MutexPetID;
                    });
                }
            }
        }

        //互斥处理
        Dictionary<long, PetPropertyData> mutexPet = new Dictionary<long, PetPropertyData>();
        //过滤出重复技能
        for (int i = 0; i < pets.Count; i++) {
            PetPropertyData _pet = pets[i];
            if (_pet.mainSkill != null) {
                long _mutexKey = 0;
                if (_pet.GetMeta().MutexPetID != 0) {
                    // Pets in a mutex group share one key, the group id times 1000000000. Other
                    // pets are keyed by their main-skill id. Both kinds of key share one
                    // dictionary.
                    _mutexKey = _pet.GetMeta().MutexPetID * 1000000000;
                } else {
                    _mutexKey = _pet.mainSkill.SkillId;
                }

                //获取连击冷却时间
                if ((_pet.mainSkill.Meta as SkillPetMeta).ComboCD != 0) {
                    PetPropertyData oldPet;
                    if (mutexPet.TryGetValue(_mutexKey, out oldPet)) {
                        if (oldPet.mainSkill.SkillLevel < _pet.mainSkill.SkillLevel) {
                            mutexPet[_mutexKey] = _pet;
                        }
                    } else {
                        if (oldPet == null) mutexPet.Add(_mutexKey, _pet);
                    }
                }
            }
        }

        // Candidates follow the slotted pets in dictionary order.
        foreach (var item in mutexPet.Values) {
            retList.Add(item);
        }


        return retList;
    }

    #endregion

    #region 宠物连招逻辑

    /// <summary>
    /// 当前主要出战的宠物
    /// </summary>
    PetPropertyData _nowMainSkillPet;

    /// <summary>
    /// 所有出战的宠物数据
    /// </summary>
    AllPetSkillCombo _attackPets;
    
    /// <summary>
    /// 更新连招显示
    /// </summary>
    public void UpdataComboPet() {
        PetPropertyData fightPet = Singleton<PetModel>.Instance.GetFight();
        
        if (fightPet == null)
        {
            _nowMainSkillPet = null;
            return;
        }
        // 出战宠物没有连招，不显示头像
        if ((fightPet.mainSkill.Meta as SkillPetMeta).ComboCD == 0) {
            _nowMainSkillPet = fightPet;
            return;
        }
        
        PetPropertyData tempPet = null;
        var comPetList = GetFightCombos();
        for (int i = 0; i < comPetList.Count; i++) {
            PetPropertyData pet = comPetList[i];
            if (pet.mainSkill == null) continue;
            if ((pet.mainSkill.Meta as SkillPetMeta).ComboCD == 0) continue;
            // Any remaining cooldown, however small, skips the pet. Because slot 1 holds the
            // fighting pet, a ready fighting pet is picked before the others.
            if (pet.mainSkill.GetRemainCDPercent() > 0) continue;

            tempPet = pet;
            break;
        }

        if (tempPet == null) {
            _nowMainSkillPet = fightPet;
            return;
        }

        _nowMainSkillPet = tempPet;
    }

    #endregion
}
