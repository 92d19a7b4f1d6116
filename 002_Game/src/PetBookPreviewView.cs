/*
 * Shows a read-only preview of one pet for the pet book. Given a PetMeta, it builds a standalone
 * PetPropertyData at the book preview level and stage. It fills that data's skills from the
 * stage's step skills plus the pet's own skill, then draws the level, grade, skill slots and
 * battle attributes. OnInitUIMid must run before OnCreate and OnShow, because it creates the view
 * wrapper and the eleven skill-slot wrappers and hooks the list renderers. OnShow is the entry
 * point, and any argument that is not a PetMeta closes the panel.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PetBookPreviewView : UIPanelBase
{
    /// <summary>
    /// Set in OnShow; UpdataSkill reads its SkillOpen table and OwnSkill id from here.
    /// </summary>
    private PetMeta _petMeta;
    /// <summary>
    /// Built in OnShow from an empty property list, so every grade, level, skill and attribute read
    /// reflects the preview values set there.
    /// </summary>
    private PetPropertyData _petPropertyData;
    /// <summary>
    /// Attribute codes in the key order of GetBattleAttrs; OnFormationAttrRenderer turns a row
    /// index into a code through this list.
    /// </summary>
    private List<int> _formationProp;
    /// <summary>
    /// One PropItem per rendered list object, so items the GList recycles reuse their wrapper
    /// instead of looking up children again.
    /// </summary>
    private Dictionary<GObject, PropItem> _propItems = new Dictionary<GObject, PropItem>();
    private MidPetBookPreviewView _uiMid;

    private PetSkillBtn2 _skillOwn;

    /// <summary>
    /// Ten step-skill slots: slot i shows the skill stored at key i+1 and is gated by SkillOpen key
    /// i+2.
    /// </summary>
    List<PetSkillBtn> _skills = new List<PetSkillBtn>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidPetBookPreviewView(view);
        _skills.Add(new PetSkillBtn(_uiMid.skill0));
        _skills.Add(new PetSkillBtn(_uiMid.skill1));
        _skills.Add(new PetSkillBtn(_uiMid.skill2));
        _skills.Add(new PetSkillBtn(_uiMid.skill3));
        _skills.Add(new PetSkillBtn(_uiMid.skill4));
        _skills.Add(new PetSkillBtn(_uiMid.skill5));
        _skills.Add(new PetSkillBtn(_uiMid.skill6));
        _skills.Add(new PetSkillBtn(_uiMid.skill7));
        _skills.Add(new PetSkillBtn(_uiMid.skill8));
        _skills.Add(new PetSkillBtn(_uiMid.skill9));

        _skillOwn = new PetSkillBtn2(_uiMid.skillOwn);

        // Setting numItems in UpdateAttr makes FairyGUI call these renderers once per row.
        _uiMid.formationAttrList.itemRenderer = OnFormationAttrRenderer;
        _uiMid.formationBg.itemRenderer = OnFormationBgItemRenderer;
        // Only the background list's scroll is watched; OnFormationScroll copies its container
        // offset to the attribute list so each row stays on its stripe.
        _uiMid.formationBg.scrollPane.onScroll.Add(OnFormationScroll);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.imgBg.GetChild("btnClose").asButton);
    }

    public override void OnEnable() { }
    public override void OnShow(int pageType, object obj)
    {
        if (obj is PetMeta)
        {
            _petMeta = obj as PetMeta;
            // The index is set before DoInitMeta, and level and stage after it, in the same order
            // PetBookSubView uses when it builds these objects.
            _petPropertyData = new PetPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>(), 0);
            _petPropertyData.SetIntValue(PropCode.Attr_Pet_Idx, _petMeta.PetIdx);
            _petPropertyData.DoInitMeta();
            _petPropertyData.SetIntValue(PropCode.Attr_Pet_Level, _petMeta.BookPreviewLevel);
            _petPropertyData.SetIntValue(PropCode.Attr_Pet_Stage, _petMeta.BookPreviewStage);
            // Step skills come from the step-up data at the preview stage. Each goes in at key i+1
            // with the shared preview step-skill level, which leaves key 0 for the own skill.
            List<int> stepSkills = Singleton<PetModel>.Instance.GetPetStepUpMeta(_petMeta, _petMeta.BookPreviewStage).StepSkill;
            for (int i = 0; i < stepSkills.Count; i++)
            {
                NetCmd.OneSkillData skillDto = new NetCmd.OneSkillData();
                skillDto.SkillId = stepSkills[i];
                skillDto.SkillLevel = _petMeta.BookPreviewStepSkillLv;
                _petPropertyData.AddSkill(i + 1, skillDto, false);
            }

            // An OwnSkill of 0 means the pet has none; only otherwise is key 0 filled and
            // UpdatePetSkill called.
            if (_petMeta.OwnSkill != 0)
            {
                NetCmd.OneSkillData skillDto = new NetCmd.OneSkillData();
                skillDto.SkillId = _petMeta.OwnSkill;
                skillDto.SkillLevel = _petMeta.BookPreviewSkillLv;
                _petPropertyData.AddSkill(0, skillDto, false);

                _petPropertyData.UpdatePetSkill();
            }

          
            IntiView();
        }
        else
        {
            Hide();
        }
    }

    public override void OnAddUIListener() { }
    public override void OnRemoveUIListener() { }

    public override void OnHide() { }
    public override void OnDisable() { }

    #region  监听事件

    /// <summary>
    /// Click on the own-skill slot. With no skill data on the button, a localized tip is shown.
    /// Otherwise the skill row is queried by id and level, and its text, built by GetSkillDes, is
    /// shown as a description anchored to the button.
    /// </summary>
    private void OnClickOwnItem(EventContext context)
    {
        GButton btn = context.sender as GButton;
        if (btn.data == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_35"));
            return;
        }
        PetSkillData skillData = btn.data as PetSkillData;
        SkillPetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, new GameData() { { "skillId", skillData.SkillId }, { "level", skillData.SkillLevel } }) as SkillPetMeta;

        string des = GetSkillDes(meta);
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_1"), des, btn, 500);
    }

    /// <summary>
    /// Same flow as OnClickOwnItem for the step-skill slots, with a different tip key when the slot
    /// carries no data, as locked slots and open slots without a stored skill do.
    /// </summary>
    private void OnClickItem(EventContext context)
    {
        GButton btn = context.sender as GButton;
        if (btn.data == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_20"));
            return;
        }
        PetSkillData skillData = btn.data as PetSkillData;
        SkillPetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, new GameData() { { "skillId", skillData.SkillId }, { "level", skillData.SkillLevel } }) as SkillPetMeta;

        string des = GetSkillDes(meta);
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_1"), des, btn, 500);
    }

    /// <summary>
    /// All three read _petPropertyData, so this must follow the setup in OnShow.
    /// </summary>
    void IntiView()
    {
        UpdateInfo();
        UpdataSkill();
        UpdateAttr();
    }

    void UpdateInfo()
    {
        _uiMid.level.text = _petPropertyData.GetPetLevel().ToString();
        _uiMid.textQuaStar.text = Singleton<PetModel>.Instance.GetPetQuaStarText(_petPropertyData.GetGrade());
    }

    void UpdateAttr()
    {
        // The dictionary is bound as the list's data so that SetAttr can read values through
        // item.parent.
        Dictionary<int, int> attrs = _petPropertyData.GetBattleAttrs();
        _formationProp = attrs.Keys.ToList();
        _uiMid.formationAttrList.data = attrs;
        _uiMid.formationAttrList.numItems = attrs.Count;

        // One stripe row sits behind two attribute rows; for example, 7 attributes give Ceil(7 /
        // 2) = 4 stripe rows. Scrolling back to 0 also realigns the attribute list through the
        // scroll handler.
        _uiMid.formationBg.numItems = (int)Mathf.Ceil(attrs.Count * 1f / 2);
        _uiMid.formationBg.ScrollToView(0);
    }

    public void UpdataSkill()
    {
        // Gated slots preview the skills of this pet config's highest stage, not the preview
        // stage.
        PetStepUpMeta masterMeta = Singleton<DaoManager>.Instance.Query(DBName.PetStepUpDB, new GameData() { { "Id", _petPropertyData.GetPetCfgId() }, { "Stage", Singleton<PetModel>.Instance.GetPetMaxStep(_petPropertyData.GetPetCfgId()) } }) as PetStepUpMeta;

        // SkillOpen maps a slot key to the grade it needs, and key 1 is the own skill. If the key
        // is missing, TryGetValue writes 0, so any grade counts as open.
        int needStep = 0;
        _petMeta.SkillOpen.TryGetValue(1, out needStep);

        if (_petMeta.OwnSkill != 0)
        {
            // Below the needed grade the slot shows the requirement, but it still gets level-1
            // data so a click can show the description.
            if (_petPropertyData.GetGrade() < needStep)
            {
                _skillOwn.SetUnLock(needStep, _petMeta.OwnSkill);
                PetSkillData data = new PetSkillData(_petMeta.OwnSkill, 1);
                _skillOwn.btn.data = data;
            }
            else
            {
                // Open slot: key 0 holds the own skill added in OnShow; without it the slot is
                // drawn empty.
                if (_petPropertyData.GetSkill().TryGetValue(0, out PetSkillData skill))
                {
                    _skillOwn.SetSkill(skill.SkillId, skill.SkillLevel);
                    _skillOwn.btn.data = skill;
                }
                else
                {
                    _skillOwn.SetSkill(0, 0);
                }
            }
        }
        else
        {
            _skillOwn.btn.data = null;
            _skillOwn.SetLock();
        }
        _skillOwn.btn.onClick.Add(OnClickOwnItem);

        for (int i = 0; i < _skills.Count; i++)
        {
            PetSkillBtn skill = _skills[i];
            // Cleared on each pass so a slot that ends up locked or empty has nothing to describe
            // when clicked.
            skill.btn.data = null;
            bool isRed = false;
            // A slot with no SkillOpen key at all is drawn fully locked.
            if (_petMeta.SkillOpen.TryGetValue(i + 2, out needStep))
            {

                if (_petPropertyData.GetGrade() < needStep)
                {
                    // masterMeta can list fewer step skills than there are slots; extra gated
                    // slots show only the needed grade and keep null data.
                    if (i < masterMeta.StepSkill.Count)
                    {
                        skill.SetUnLock(needStep, masterMeta.StepSkill[i]);
                        PetSkillData data = new PetSkillData(masterMeta.StepSkill[i], 1);
                        data.index = i + 1;
                        skill.btn.data = data;
                    }
                    else
                    {
                        skill.SetUnLock(needStep);
                    }
                }
                else
                {
                    // Open step slot: it reads the skill stored at key i+1 in OnShow.
                    if (_petPropertyData.GetSkill().TryGetValue(i + 1, out PetSkillData skillData))
                    {
                        skill.SetSkill(skillData.SkillId, skillData.SkillLevel, _petPropertyData.GetPetLevel(), out isRed);
                        skill.btn.data = skillData;
                    }
                    else
                    {
                        skill.SetSkill(0, 0, 0, out isRed);
                    }
                }
            }
            else
            {
                skill.SetLock();
            }
            skill.btn.onClick.Add(OnClickItem);
        }
    }

    void OnFormationAttrRenderer(int index, GObject item)
    {
        SetAttr(index, item, _formationProp[index]);
    }

    void SetAttr(int index, GObject item, int propCode)
    {
        // Values come from the owning GList's data set in UpdateAttr, not from _petPropertyData.
        Dictionary<int, int> attrs = ((item.parent as GList).data as Dictionary<int, int>);
        AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propCode) as AttributeDisplayMeta;

        if (!_propItems.TryGetValue(item, out PropItem cell))
        {
            cell = new PropItem(item);
            _propItems.Add(item, cell);
        }

        // An attribute code with no display row gets an empty line instead of a label.
        if (attrMeta == null)
        {
            cell.des.text = "";
            return;
        }

        string des = LanguageManager.GetFormat("PetUI_4", attrMeta.Display);
        string attrValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)propCode, attrs[propCode]);
        cell.des.text = des + attrValue;
    }

    private void OnFormationBgItemRenderer(int index, GObject item)
    {
        // Alpha alternates 1, 0, 1, 0 by row index (index 0 gives 1 % 2 = 1, index 1 gives 2 % 2 =
        // 0), which draws stripes.
        item.alpha = (index + 1) % 2;
    }

    private void OnFormationScroll(EventContext context)
    {
        _uiMid.formationAttrList.container.y = _uiMid.formationBg.container.y;
    }

    /// <summary>
    /// Active skills show SkillText as it is. Other trigger types use SkillText as a format string
    /// with the display name and the formatted value of the first PassiveProperty entry only. With
    /// no entries the result stays empty.
    /// </summary>
    private string GetSkillDes(SkillPetMeta meta)
    {
        string desStr = string.Empty;
        if (meta.TriggerType == SkillTriggerType.Active)
        {
            desStr = meta.SkillText;
        }
        else
        {
            foreach (var item in meta.PassiveProperty)
            {
                AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, item.Key) as AttributeDisplayMeta;
                desStr = string.Format(meta.SkillText, attrMeta.Display, Singleton<ToolManager>.Instance.GetPropValueById((PropCode)item.Key, item.Value));

                break;
            }
        }
        return desStr;
    }

    /// <summary>
    /// Wrapper for one step-skill slot. cLock page 0 is open, 1 is gated by grade and 2 is locked.
    /// cQue and cPet go back to page 0 whenever no skill is shown.
    /// </summary>
    private class PetSkillBtn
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
            // Shows the grade needed to open the slot, in the same star text used for pet grades.
            need.text = Singleton<PetModel>.Instance.GetPetQuaStarText(step);
            cQue.selectedIndex = 0;
            cPet.selectedIndex = 0;
        }

        /// <summary>
        /// petLevel is stored on the wrapper. A skillId of 0 draws an empty open slot with no icon.
        /// </summary>
        public void SetSkill(int skillId, int level, int petLevel, out bool isRed)
        {
            cLock.selectedIndex = 0;
            this.petLevel = petLevel;
            isRed = false;
            if (skillId == 0)
            {
                icon.visible = false;
                lv.text = LanguageManager.Get("PetUI_22");
                cQue.selectedIndex = 0;
                cPet.selectedIndex = 0;
                Singleton<RedManager>.Instance.SetBtnRedPointState(btn, false, 0, 0);
                return;
            }

            // A stored level of 0 is shown and looked up as level 1.
            level = Mathf.Max(level, 1);
            icon.visible = true;
            lv.text = LanguageManager.GetFormat("PetUI_18", level);
            icon.url = Singleton<PetModel>.Instance.GetSkillUrl(skillId, level);
            cQue.selectedIndex = Singleton<PetModel>.Instance.GetSkillQue(skillId, level);
            // cPet shows page 0 for skills with an effect type and page 1 when the type is None.
            cPet.selectedIndex = Singleton<PetModel>.Instance.GetSkillType(skillId, level) != EnumSkillEffectType.None ? 0 : 1;

            SkillPetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, new GameData() { { "skillId", skillId }, { "level", level } }) as SkillPetMeta;
            Singleton<RedManager>.Instance.SetBtnRedPointState(btn, false, 0, 0);
        }

        public void SetLock()
        {
            cLock.selectedIndex = 2;
            cQue.selectedIndex = 0;
            cPet.selectedIndex = 0;
        }
    }

    /// <summary>
    /// Wrapper for the own-skill slot; unlike PetSkillBtn it also shows the skill name and has no
    /// cPet controller.
    /// </summary>
    private class PetSkillBtn2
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

            // Same clamp to at least level 1 as in PetSkillBtn.SetSkill.
            level = Mathf.Max(level, 1);
            icon.visible = true;
            lv.text = LanguageManager.GetFormat("PetUI_18", level);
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
    #endregion
}
