/*
 * Binds the auto-attack toggle buttons to integer flags held by the AutoAttackModel singleton and
 * mirrors those flags back into the buttons. OnCreate finds each child button by name and attaches
 * one click handler per button. OnShow redraws through UpdateUI, which reads each flag (1 means
 * on) and the attack scope (0, 1 or 2), then refreshes the embedded skill setting component. Click
 * handlers write the button's state back as 1 or 0. The three scope buttons are kept as a
 * hand-made radio group.
 */
using FairyGUI;

public class AutoAttackAttackSubView : UISubViewBase
{
    private AutoAttackSkillSettingCom _skillSetting;
    private GButton _autoBeatBtn;
    private GButton _autoAttackBtn;
    private GButton _autoBuyDrug;
    private GButton _autoPetSkillBtn;
    private GButton _autoPetFoodBtn;
    private GButton _btnMap;
    private GButton _btnNear;
    private GButton _btnOri;

    public override void OnCreate(object obj = null)
    {
        // The as cast needs the child to be built as AutoAttackSkillSettingCom, because UpdateUI
        // and OnHide call into it without a null check.
        _skillSetting = view.GetChild("skillSetting") as AutoAttackSkillSettingCom;
        _autoBeatBtn = view.GetChild("AutoBeatBtn").asButton;
        _autoAttackBtn = view.GetChild("AutoAttackBtn").asButton;
        _autoBuyDrug = view.GetChild("AutoBuyDrug").asButton;
        _autoPetSkillBtn = view.GetChild("AutoPetSkillBtn").asButton;
        _autoPetFoodBtn = view.GetChild("AutoPetFoodBtn").asButton;
        _btnMap = view.GetChild("btnMap").asButton;
        _btnNear = view.GetChild("btnNear").asButton;
        _btnOri = view.GetChild("btnOri").asButton;
        // Handlers are attached only here and not in OnShow, so showing the view again does not
        // stack extra handlers.
        _autoBeatBtn.onClick.Add(OnAutoBeatClick);
        _autoAttackBtn.onClick.Add(OnAutoAttackClick);
        _autoBuyDrug.onClick.Add(OnAutoBuyDrugClick);
        _autoPetSkillBtn.onClick.Add(OnAutoPetSkillClick);
        _autoPetFoodBtn.onClick.Add(OnAutoPetFoodClick);
        _btnMap.onClick.Add(OnMapClick);
        _btnNear.onClick.Add(OnNearClick);
        _btnOri.onClick.Add(OnOriClick);
    }

    public override void OnShow(int pageType, object obj)
    {
        UpdateUI();
    }

    public override void OnHide()
    {
        base.OnHide();
        _skillSetting.OnHide();
    }

    public void UpdateUI(object parm = null)
    {
        // Only the value 1 selects a button; 0 or any other value leaves it unselected.
        _autoBeatBtn.selected = Singleton<AutoAttackModel>.Instance.GetorAutoBeat == 1 ? true : false;
        _autoAttackBtn.selected = Singleton<AutoAttackModel>.Instance.GetorAutoAttack == 1 ? true : false;
        // Scope 0 selects btnOri, 1 selects btnNear and 2 selects btnMap; a value outside 0..2
        // leaves all three unselected.
        _btnOri.selected = Singleton<AutoAttackModel>.Instance.GetAttackScope == 0 ? true : false;
        _btnNear.selected = Singleton<AutoAttackModel>.Instance.GetAttackScope == 1 ? true : false;
        _btnMap.selected = Singleton<AutoAttackModel>.Instance.GetAttackScope == 2 ? true : false;
        _autoBuyDrug.selected = Singleton<AutoAttackModel>.Instance.GetAutoBuyDrug == 1 ? true : false;
        _autoPetSkillBtn.selected = Singleton<AutoAttackModel>.Instance.GetAutoPetSkill == 1 ? true : false;
        _autoPetFoodBtn.selected = Singleton<AutoAttackModel>.Instance.GetAutoPetFood == 1 ? true : false;
        _skillSetting.UpdateUI();
    }

    private void OnAutoBeatClick(EventContext context)
    {
        // Stores the button's selected state as 1 or 0, the same encoding UpdateUI reads back.
        Singleton<AutoAttackModel>.Instance.SetorAutoBeat(_autoBeatBtn.selected ? 1 : 0);
    }

    private void OnAutoAttackClick(EventContext context)
    {
        Singleton<AutoAttackModel>.Instance.SetorAutoAttack(_autoAttackBtn.selected ? 1 : 0);
    }

    private void OnAutoBuyDrugClick(EventContext context)
    {
        Singleton<AutoAttackModel>.Instance.SetAutoBuyDrug(_autoBuyDrug.selected ? 1 : 0);
    }

    private void OnAutoPetSkillClick(EventContext context)
    {
        Singleton<AutoAttackModel>.Instance.SetAutoPetSkill(_autoPetSkillBtn.selected ? 1 : 0);
    }

    private void OnAutoPetFoodClick(EventContext context)
    {
        Singleton<AutoAttackModel>.Instance.SetAutoPetFood(_autoPetFoodBtn.selected ? 1 : 0);
    }

    private void OnOriClick(EventContext context)
    {
        // All three scope buttons are set explicitly, so exactly one stays selected whatever the
        // clicked button's own toggle did.
        _btnNear.selected = false;
        _btnMap.selected = false;
        _btnOri.selected = true;
        
        // Scope 0 is the value UpdateUI maps back to btnOri.
        Singleton<AutoAttackModel>.Instance.SetAttackScope(0);
    }

    private void OnNearClick(EventContext context)
    {
        _btnNear.selected = true;
        _btnMap.selected = false;
        _btnOri.selected = false;
        Singleton<AutoAttackModel>.Instance.SetAttackScope(1);
    }

    private void OnMapClick(EventContext context)
    {
        _btnNear.selected = false;
        _btnMap.selected = true;
        _btnOri.selected = false;
        Singleton<AutoAttackModel>.Instance.SetAttackScope(2);
    }
}
