/*
 * Shows a pet's stage-up panel: its skill slots, current and next stage text, and the pets and
 * items the next stage costs. SetData is the entry point. It clears the chosen pets, stores the
 * pet, fills the skill slots through UpdataSkill, then shows either the max-stage state or the
 * requirements through SetStageMsg and SetStageSel. Chosen pets come back from the selection view
 * through OnPetSelStepCost, which replaces one of the two id lists and redraws the requirements.
 * OnClickStage checks level and pet counts, asks for confirmation, then sends both lists together
 * as the pets consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;

public class PetGrowUpStageCom : GComponent
{
    public const string URL = "ui://Pet/PetGrowUpStageCom";

    PetPropertyData _pet;
    /// <summary>
    /// Object ids of pets chosen for the ConsumeNum requirement; OnPetSelStepCost replaces this
    /// list when its flag is false.
    /// </summary>
    List<uint> _selfPets = new List<uint>();//自选宠物
    /// <summary>
    /// Object ids chosen for the Consume requirement, whose needed count is Consume[2];
    /// OnPetSelStepCost replaces this list when its flag is true.
    /// </summary>
    List<uint> _orderPets = new List<uint>();//指定宠物
    List<PetSkillBtn> _skills = new List<PetSkillBtn>();
    PetSkillBtn2 _skillOwn;
    PetBtn _btnAddSelf;
    PetBtn _btnAddOrder;
    GButton _btnStage;
    GTextField _selfCount;
    GTextField _orderCount;
    GTextField _nowStage;
    GTextField _nextStage;
    GTextField _inSurgeOf;
    GTextField _cost;
    GTextField _needLv;
    GLoader _icon;
    Controller _cStageMax;
    Controller _ctNeedSelf;
    Controller _ctNeedOrder;
    private GButton _btnStep;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _btnAddSelf = new PetBtn(GetChild("btnAddSelf").asButton);
        _btnAddOrder = new PetBtn(GetChild("btnAddOrder").asButton);
        _btnStage = GetChild("btnStage").asButton;
        _selfCount = GetChild("selfCount").asTextField;
        _orderCount = GetChild("orderCount").asTextField;
        _nowStage = GetChild("nowStage").asTextField;
        _nextStage = GetChild("nextStage").asTextField;
        _inSurgeOf = GetChild("inSurgeOf").asTextField;
        _needLv = GetChild("needLv").asTextField;
        _cost = GetChild("cost").asTextField;
        _icon = GetChild("icon").asLoader;
        _cStageMax = GetController("cStageMax");
        _ctNeedSelf = GetController("ctNeedSelf");
        _ctNeedOrder = GetController("ctNeedOrder");
        // The layout must contain children skill0 through skill9, since each of the ten slots is
        // looked up by that name.
        for (int i = 0; i < 10; i++)
            _skills.Add(new PetSkillBtn(GetChild(string.Format("skill{0}", i)).asButton));
        _skillOwn = new PetSkillBtn2(GetChild("skillOwn").asButton);
        // Index 1 of cAdd marks the order button's pet display as the specified-pet slot, unlike
        // the self button, which keeps its default index.
        _btnAddOrder.cAdd.selectedIndex = 1;
        _btnAddSelf.btn.onClick.Add(OnBtnAddSelf);
        // A click toggles a GButton's selected state; the change handlers overwrite it, so the
        // button shows whether the required count is reached rather than the click.
        _btnAddSelf.btn.onChanged.Add(OnBtnAddSelfChange);
        _btnAddOrder.btn.onClick.Add(OnBtnAddOrder);
        _btnAddOrder.btn.onChanged.Add(OnBtnAddOrderChange);
        _btnStage.onClick.Add(OnClickStage);
    }

    //按钮选择的宠物改变
    void OnBtnAddSelfChange(EventContext context)
    {
        // Selected only when exactly ConsumeNum pets are chosen, so with ConsumeNum 2 and one pet
        // chosen it stays unselected.
        var pm = _pet.GetMeta();
        int grade = _pet.GetGrade();
        var meta = Singleton<PetModel>.Instance.GetPetStepUpMeta(pm, grade);
        _btnAddSelf.btn.selected = _selfPets.Count == meta.ConsumeNum;
    }

    //按钮选择的宠物改变
    void OnBtnAddOrderChange(EventContext context)
    {
        var pm = _pet.GetMeta();
        int grade = _pet.GetGrade();
        var meta = Singleton<PetModel>.Instance.GetPetStepUpMeta(pm, grade);
        // When the stage needs no specified pets, the button keeps whatever state the click gave
        // it.
        if (meta.Consume.Count > 0)
        {
            // Consume is read as [element, star grade, count], the same layout SetStageSel uses
            // for the icon, star text and count.
            int count = meta.Consume[2];
            _btnAddOrder.btn.selected = _orderPets.Count == count;
        }
    }

    public void SetData(PetPropertyData pet)
    {
        // Clear also nulls _pet, which is then set again below, so a new pet never inherits the
        // previous pet's chosen lists.
        Clear();
        var petStepUpDao = Singleton<DaoManager>.Instance.GetDao(DBName.PetStepUpDB) as PetStepUpDao;
        var pm = pet.GetMeta();
        int grade = pet.GetGrade();
        var meta = Singleton<PetModel>.Instance.GetPetStepUpMeta(pm, grade);
        // The smallest step for this stage's ConsumeId is shown on the self button's pet display
        // through SetQue.
        int minStep = petStepUpDao.GetMiniStep(meta.ConsumeId);
        // _pet must be set before UpdataSkill and SetStageMsg, since both read it without a null
        // check.
        _pet = pet;
        _btnAddSelf.petCom.SetData(pet);
        _btnAddSelf.petCom.SetQue(minStep);
        _btnAddSelf.petCom.SetService(0);
        _btnAddSelf.petCom.SetLock(0);
        _btnAddSelf.petCom.HideLv(true);
        UpdataSkill();
        SetStageMsg();
    }

    public void Clear()
    {
        _pet = null;
        _selfPets.Clear();
        _orderPets.Clear();
    }

    public void UpdataSkill()
    {
        var meta = _pet.GetMeta();
        // The step-up row at the pet's maximum stage supplies the StepSkill ids used to preview
        // skills in slots that are not yet unlocked.
        var stepMeta = Singleton<DaoManager>.Instance.Query(DBName.PetStepUpDB,
                new GameData()
                {
                    {"Id", _pet.GetPetCfgId()},
                    {"Stage", Singleton<PetModel>.Instance.GetPetMaxStep(_pet.GetPetCfgId())}
                }) as PetStepUpMeta;
        int step = 0;
        // If SkillOpen has no key 1, step stays 0, so the grade check below fails for any
        // non-negative grade and the learned skill at key 0 is shown.
        meta.SkillOpen.TryGetValue(1, out step);
        if (meta.OwnSkill != 0)
        {
            // Grade below the opening stage shows the stage needed and attaches a level 1 preview
            // skill, so a click still opens the skill view.
            if (_pet.GetGrade() < step)
            {
                _skillOwn.SetUnLock(step, meta.OwnSkill);
                var skill = new PetSkillData(meta.OwnSkill, 1);
                _skillOwn.btn.data = skill;
            }
            else
            {
                if (_pet.GetSkill().TryGetValue(0, out PetSkillData skillData))
                {
                    _skillOwn.SetSkill(skillData.SkillId, skillData.SkillLevel);
                    _skillOwn.btn.data = skillData;
                }
                else
                {
                    _skillOwn.SetSkill(0, 0);
                }
            }
        }
        else
        {
            // Null data makes OnClickOwnItem show the PetUI_35 tip instead of opening the skill
            // view.
            _skillOwn.btn.data = null;
            _skillOwn.SetLock();
        }
        _skillOwn.btn.onClick.Add(OnClickOwnItem);
        for (int i = 0; i < _skills.Count; i++)
        {
            var item = _skills[i];
            item.btn.data = null;
            bool isRed = false;
            // Slot i reads its opening stage from SkillOpen key i+2 and its learned skill from the
            // pet's skill key i+1; key 1 and skill key 0 belong to the own-skill slot. For
            // example, slot 0 uses SkillOpen[2] and skill key 1.
            if (meta.SkillOpen.TryGetValue(i + 2, out step))
            {
                if (_pet.GetGrade() < step)
                {
                    // Slots past the end of StepSkill show only the stage needed and keep null
                    // data.
                    if (i < stepMeta.StepSkill.Count)
                    {
                        item.SetUnLock(step, stepMeta.StepSkill[i]);
                        var skill = new PetSkillData(stepMeta.StepSkill[i], 1);
                        skill.index = i + 1;
                        item.btn.data = skill;
                    }
                    else
                    {
                        item.SetUnLock(step, 0);
                    }
                }
                else
                {
                    if (_pet.GetSkill().TryGetValue(i + 1, out PetSkillData skillData))
                    {
                        item.SetSkill(skillData.SkillId, skillData.SkillLevel, _pet.GetPetLevel(), out isRed);
                        item.btn.data = skillData;
                    }
                    else
                    {
                        item.SetSkill(0, 0, 0, out isRed);
                    }
                }
            }
            else
            {
                // A slot with no SkillOpen entry is locked for good, and clicking it shows the
                // PetUI_20 tip.
                item.SetLock();
            }
            item.btn.onClick.Add(OnClickItem);
        }
    }

    void OnClickOwnItem(EventContext context)
    {
        GButton btn = (context.sender as GButton);
        // Data is null for locked slots and for slots with nothing to preview or learn.
        if (btn.data == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_35"));
            return;
        }
        //打开宠物技能升级界面
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetSkillUpView, 0, false, (btn.data as PetSkillData, _pet));
    }

    void OnClickItem(EventContext context)
    {
        GButton btn = (context.sender as GButton);
        if (btn.data == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_20"));
            return;
        }
        //打开宠物技能升级界面
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetSkillUpView, 0, false, (btn.data as PetSkillData, _pet));
    }

    public void SetStageMsg()
    {
        var meta = _pet.GetMeta();
        var grade = _pet.GetGrade();        
        // At or past the maximum stage, controller index 1 is shown and the method returns early,
        // so SetStageSel is not run.
        if (Singleton<PetModel>.Instance.GetPetMaxStep(meta.PetIdx) <= grade)
        {
            _cStageMax.selectedIndex = 1;
            return;
        }
        _cStageMax.selectedIndex = 0;
        _nowStage.text = Singleton<PetModel>.Instance.GetPetQuaStarText(grade);
        _nextStage.text = Singleton<PetModel>.Instance.GetPetQuaStarText(grade + 1);
        SetStageSel();
    }

    public void SetStageSel()
    {
        var meta = _pet.GetMeta();
        int grade = _pet.GetGrade();
        int costOrder = 0;
        int count = 0;
        
        var stepMeta = Singleton<PetModel>.Instance.GetPetStepUpMeta(meta, grade);
        var star = _btnAddOrder.btn.GetChild("star").asTextField;
        var prop = _btnAddOrder.btn.GetChild("prop").asLoader;
        // Index 1 of ctNeedSelf shows the self-chosen requirement only when the stage consumes at
        // least one such pet.
        _ctNeedSelf.selectedIndex = stepMeta.ConsumeNum > 0 ? 1 : 0;
        if (stepMeta.ConsumeNum > 0)
        {
            // The ids already chosen for the specified slot and this pet's own id are passed to
            // the candidate lookup along with its element.
            List<uint> pets = new List<uint>(_orderPets);
            pets.Add(_pet.ObjId);
            var candidates = Singleton<PetModel>.Instance.GetPetByConsume((int)_pet.GetPetElementProperty(), 0,
                pets, null, stepMeta.ConsumeId).Values.ToList().Where(a =>
                {
                    // Pets already above their base grade, or placed in a formation, an assist
                    // formation or a fight, are not counted as candidates.
                    if (a.GetGrade() > a.GetBaseGrade())
                    {
                        return false;
                    }
                    else if (a.IsFormation())//阵法上的不能吃
                    {
                        return false;
                    }
                    else if (a.IsAssistFormation())
                    {
                        return false;
                    }
                    else if (a.IsFight())
                    {
                        return false;
                    }
                    return true;
                }).ToList();
            // The red dot tells the player enough candidates exist. For example, ConsumeNum 2 with
            // 3 candidates lights it, and 1 candidate clears it.
            if (candidates.Count >= stepMeta.ConsumeNum)
            {
                count++;
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnAddSelf.btn, true, 20);
            }
            else
            {
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnAddSelf.btn, false);
            }
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_btnAddSelf.btn, false);
        }
        if (stepMeta.Consume.Count > 0)
        {
            _ctNeedOrder.selectedIndex = 1;
            // costOrder stays 0 when Consume is empty, so the order count label shows 0 needed and
            // the order button counts as complete.
            costOrder = stepMeta.Consume[2];
            star.text = Singleton<PetModel>.Instance.GetPetQuaStarText(stepMeta.Consume[1]);
            prop.url = Singleton<PetModel>.Instance.GetPetEleIcon(stepMeta.Consume[0]);
            star.visible = true;
            prop.visible = true;
            // This mirrors the self branch with the lists swapped. The self-chosen ids and this
            // pet's id are passed, along with this pet's PetIdx and the ConsumeId.
            List<uint> pets = new List<uint>(_selfPets);
            pets.Add(_pet.ObjId);
            List<int> cost = new List<int>(){_pet.GetMeta().PetIdx, stepMeta.ConsumeId};
            var candidates = Singleton<PetModel>.Instance.GetPetByConsume(stepMeta.Consume[0], stepMeta.Consume[1],
                pets, cost).Values.ToList().Where(a =>
                {
                    if (a.IsFormation())//阵法上的不能吃
                    {
                        return false;
                    }
                    else if (a.IsAssistFormation())
                    {
                        return false;
                    }
                    else if (a.IsFight())
                    {
                        return false;
                    }
                    return true;
                }).ToList();
            if (candidates.Count >= stepMeta.Consume[2])
            {
                count++;
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnAddOrder.btn, true, 20);
            }
            else
            {
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnAddOrder.btn, false);
            }
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_btnAddOrder.btn, false);
            _ctNeedOrder.selectedIndex = 0;
        }
        // PetUI_13 is formatted with chosen and needed counts, e.g. 1 and 2 for one of two self
        // pets chosen.
        _selfCount.text = LanguageManager.GetFormat("PetUI_13",_selfPets.Count, stepMeta.ConsumeNum);
        _orderCount.text = LanguageManager.GetFormat("PetUI_13",_orderPets.Count, costOrder);
        // This recomputes the same selected states the change handlers set, after either list is
        // replaced.
        _btnAddSelf.btn.selected = _selfPets.Count == stepMeta.ConsumeNum;
        _btnAddOrder.btn.selected = _orderPets.Count == costOrder;
        
        // The level line appears only when a level is required and not yet met. The cost is then
        // hidden, because the stage cannot proceed.
        if (stepMeta.NeedLevel > 0 && _pet.GetPetLevel() < stepMeta.NeedLevel)
        {
            _needLv.text = LanguageManager.GetFormat("PetUI_46", Singleton<ToolManager>.Instance.GetCostStr(_pet.GetPetLevel(), stepMeta.NeedLevel, false));
            _needLv.visible = true;
        }
        else
        {
            _needLv.visible = false;
        }
        // StepCost is read as [item id, amount]; with fewer than two entries no cost is shown.
        if (stepMeta.StepCost.Count < 2 || _needLv.visible)
        {
            _icon.url = string.Empty;
            _cost.text = string.Empty;
        }
        else
        {
            _icon.url = Singleton<ToolManager>.Instance.GetItemIconById(stepMeta.StepCost[0]);
            _cost.text = stepMeta.StepCost[1].ToString();
        }
        _inSurgeOf.visible = stepMeta.InSurgeOf;
    }

    //选择宠物
    void OnBtnAddSelf(EventContext context)
    {
        Logger.Log("打开选择种类，品质相同宠物");
        var meta = _pet.GetMeta();
        int grade = _pet.GetGrade();
        var stepMeta = Singleton<PetModel>.Instance.GetPetStepUpMeta(meta, grade);
        // The view gets the required count, the Consume row, the other list and then the list
        // being edited.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetStageSelView, 0, false,
        (_pet, stepMeta.ConsumeNum, stepMeta.Consume, _orderPets, _selfPets));
    }

    void OnBtnAddOrder(EventContext context)
    {
        Logger.Log("打开选择指定宠物");
        var meta = _pet.GetMeta();
        int grade = _pet.GetGrade();
        var stepMeta = Singleton<PetModel>.Instance.GetPetStepUpMeta(meta, grade);
        // The order view gets 0 in place of ConsumeNum and the lists in swapped order, so the self
        // list is passed as the other list.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetStageSelView, 0, false,
        (_pet, 0, stepMeta.Consume, _selfPets, _orderPets));
    }

    void OnClickStage(EventContext context)
    {
        var meta = _pet.GetMeta();
        int grade = _pet.GetGrade();
        var stepMeta = Singleton<PetModel>.Instance.GetPetStepUpMeta(meta, grade);
        // iMeta is null when StepCost is empty, so the confirm text is formatted with a null name
        // and an amount of 0.
        ItemMeta iMeta = stepMeta.StepCost.Count > 0 ? Singleton<DaoManager>.Instance.Query(DBName.ItemDB, stepMeta.StepCost[0]) as ItemMeta : null;
        int costOrder = 0;
        // Level is checked before the pet counts, so a pet below NeedLevel gets PetUI_45 even if
        // the pets are also short.
        if (stepMeta.NeedLevel > _pet.GetPetLevel())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_45"));
            return;
        }
        if (stepMeta.Consume.Count > 0)
        {
            costOrder = stepMeta.Consume[2];
        }
        // Having more than enough pets passes; only fewer than needed stops here.
        if (_selfPets.Count < stepMeta.ConsumeNum || _orderPets.Count < costOrder)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_15"));
            return;
        }

        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("PetUI_14",
        iMeta?.Name, stepMeta.StepCost.Count > 1 ? stepMeta.StepCost[1] : 0), () =>
        {
            // The item count is checked only after the player confirms. When StepCost has fewer
            // than two entries, no item is required.
            if (stepMeta.StepCost.Count < 2 || Singleton<ItemModel>.Instance.CheckItemCount(stepMeta.StepCost[0], stepMeta.StepCost[1]))
            {
                // Self-chosen ids come first, then the specified ones, in one list sent with this
                // pet's object id.
                List<uint> ons = new List<uint>(_selfPets);
                ons.AddRange(_orderPets);
                Singleton<PetModule>.Instance.SendPetStageUp(_pet.ObjId, ons);
            }
        });
    }

    public void OnPetSelStepCost(object obj)
    {
        // obj must be a (List<uint>, bool) tuple or the cast throws; true selects the
        // specified-pet list.
        var tuple = ((List<uint>, bool))obj;
        if (tuple.Item2)
        {
            // The passed list object is stored rather than copied, so later changes to it by the
            // sender show up here.
            _orderPets = tuple.Item1;
        }
        else
        {
            _selfPets = tuple.Item1;
        }
        SetStageSel();
    }
    /// <summary>
    /// 初始化按钮
    /// </summary>
    public void InitAddButton(GButton btnStep)
    {
        // The button is only stored; nothing in this class reads it.
        _btnStep = btnStep;

    }
    /// <summary>
    /// Wraps one regular skill slot. The cLock controller shows the skill at index 0, the stage
    /// needed at index 1 and a permanently locked slot at index 2.
    /// </summary>
    class PetSkillBtn
    {
        public GButton btn;
        public GTextField lv;
        public GTextField need;
        public GLoader icon;
        public Controller cQue;
        public Controller cLock;
        public Controller cPet;
        public int petLevel;

        public PetSkillBtn(GButton _btn)
        {
            btn = _btn;
            lv = btn.GetChild("lv").asTextField;
            need = btn.GetChild("need").asTextField;
            icon = btn.GetChild("icon").asLoader;
            cQue = btn.GetController("cQue");
            cLock = btn.GetController("cLock");
            cPet = btn.GetController("cPet");
        }

        public void SetUnLock(int step, int skillId = 0)
        {
            cLock.selectedIndex = 1;
            need.text = Singleton<PetModel>.Instance.GetPetQuaStarText(step);
            cQue.selectedIndex = 0;
            cPet.selectedIndex = 0;
        }


        public void SetSkill(int skillId, int level, int petLevel, out bool isRed)
        {
            cLock.selectedIndex = 0;
            this.petLevel = petLevel;
            isRed = false;
            // Skill id 0 marks an open slot with no learned skill: the icon is hidden and the
            // PetUI_22 text is shown.
            if (skillId == 0)
            {
                icon.visible = false;
                lv.text = LanguageManager.Get("PetUI_22");
                cQue.selectedIndex = 0;
                cPet.selectedIndex = 0;
                Singleton<RedManager>.Instance.SetBtnRedPointState(btn, false, 0);
                return;
            }
            // A stored level of 0 is shown and looked up as level 1.
            level = (int)MathF.Max(level, 1);
            icon.visible = true;
            lv.text = LanguageManager.GetFormat("PetUI_18",level);
            icon.url = Singleton<PetModel>.Instance.GetSkillUrl(skillId, level);
            cQue.selectedIndex = Singleton<PetModel>.Instance.GetSkillQue(skillId, level);
            // cPet index 1 is used when the skill's effect type is None.
            cPet.selectedIndex = Singleton<PetModel>.Instance.GetSkillType(skillId, level) == EnumSkillEffectType.None ? 1 : 0;
            var skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB,
                new GameData() { { "skillId", skillId }, { "level", level } }) as SkillPetMeta;
            // The red dot means the skill can be raised now: it is below max level, the pet meets
            // NeedLv, and the needed materials are listed and owned.
            if (level < skillMeta.MaxLevel && petLevel >= skillMeta.NeedLv &&
            skillMeta.NeedMaterials != null &&
            Singleton<ItemModel>.Instance.CheckItemCount(skillMeta.NeedMaterials))
            {
                isRed = true;
                Singleton<RedManager>.Instance.SetBtnRedPointState(btn, true, 40);
                return;
            }
            Singleton<RedManager>.Instance.SetBtnRedPointState(btn, false, 0);
        }

        public void SetLock()
        {
            cLock.selectedIndex = 2;
            cQue.selectedIndex = 0;
            cPet.selectedIndex = 0;
        }
    }

    /// <summary>
    /// Wraps the own-skill slot, with the same cLock states as PetSkillBtn plus a name field. It
    /// has no red dot or pet-level check.
    /// </summary>
    class PetSkillBtn2
    {
        public GButton btn;
        public GTextField lv;
        public GTextField name;
        public GTextField need;
        public GLoader icon;
        public Controller cQue;
        public Controller cLock;

        public PetSkillBtn2(GButton _btn)
        {
            btn = _btn;
            lv = btn.GetChild("lv").asTextField;
            name = btn.GetChild("name").asTextField;
            need = btn.GetChild("need").asTextField;
            icon = btn.GetChild("icon").asLoader;
            cQue = btn.GetController("cQue");
            cLock = btn.GetController("cLock");
        }

        internal void SetLock()
        {
            cLock.selectedIndex = 2;
            cQue.selectedIndex = 0;
        }

        /// <summary>
        /// Unlike PetSkillBtn, the name text is set and no upgrade check is made; skill id 0 keeps
        /// whatever name was shown before.
        /// </summary>
        internal void SetSkill(int skillId, int level)
        {
            cLock.selectedIndex = 0;
            if (skillId == 0)
            {
                icon.visible = false;
                cQue.selectedIndex = 0;
                lv.text = LanguageManager.Get("PetUI_22");
                return;
            }
            level = (int)MathF.Max(level, 1);
            icon.visible = true;
            lv.text = LanguageManager.GetFormat("PetUI_18",level);
            icon.url = Singleton<PetModel>.Instance.GetSkillUrl(skillId, level);
            name.text = Singleton<PetModel>.Instance.GetSkillName(skillId, level);
            cQue.selectedIndex = Singleton<PetModel>.Instance.GetSkillQue(skillId, level);
        }

        internal void SetUnLock(int step, int skillId)
        {
            cLock.selectedIndex = 1;
            need.text = Singleton<PetModel>.Instance.GetPetQuaStarText(step); 
            cQue.selectedIndex = 0;
        }
    }

    /// <summary>
    /// Wraps an add button whose child named pet must be a CommonPetCom, since cAdd is read from it
    /// without a null check.
    /// </summary>
    class PetBtn//用于升阶的宠物
    {
        public CommonPetCom petCom;
        public Controller cAdd;
        public GButton btn;

        public PetBtn(GButton _btn)
        {
            btn = _btn;
            petCom = btn.GetChild("pet") as CommonPetCom;
            cAdd = petCom.GetController("cAdd");
        }
    }
}
