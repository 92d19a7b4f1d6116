/*
 * Builds the formation page, which has one main slot (position 1) and eight assist slots
 * (positions 2 to 9). Each slot is a PetItem that reads its unlock level from the level-1
 * FormationOpen row for its position. UpdateUI clears and refills the main and assist slots from
 * PetModel, then calls SetFormation. SetFormation highlights the selected position, shows that
 * eye's percent and upgrade state, and lists the seated pet's battle attributes scaled by the
 * eye's factor. Clicking an unlocked slot selects it and opens PetInstallTipsView with a (type,
 * position, current pet) tuple, and the eye button opens the upgrade panel for the selected
 * position. Every formation event triggers a full UpdateUI.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System;
/// <summary>
/// 灵兽编队
/// </summary>
public class PetFormationView : UISubViewBase
{
    private MidPetFormationView _uiMid;
    List< PetItem> _petItems = new List<PetItem>();
    PetItem _petMain;
    /// <summary>
    /// Selected position, starting at the main slot; it survives refreshes so UpdateUI reselects
    /// the same slot.
    /// </summary>
    int selPos = 1;
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetFormationView(view);
        // Children pet0 to pet7 map to positions 2 to 9 through i + 2, e.g. pet3 is position 5;
        // type 1 makes the slot use the assist unlock level.
        for (int i = 0;i< 8; i++)
        {
            var petItem = new PetItem(view.GetChild("pet" + i), i + 2, 1);
            petItem.pet.data = i + 2;
            petItem.pet.onClick.Add(OnClickPetHelpBtn);
            _petItems.Add(petItem); 
        }

        // Type 0 makes the main slot use NeedLv as its unlock level.
        _petMain = new PetItem(_uiMid.petMain, 1, 0);
        _petMain.pet.data = 1;
        _petMain.pet.onClick.Add(OnClickPetMainBtn);
        // Only an initial value; SetFormation overwrites btnUp.data with whichever position is
        // selected.
        _uiMid.btnUp.data = 1;
        _uiMid.btnUp.onClick.Add(OnClickEyeUp);


    }
    public override void OnCreate(object obj = null)
    {
       
    }
    public override void OnShow(object obj = null)
    { 
        UpdateUI();
    }

    
    //更新页面显示
    public void UpdateUI(object parm = null)
    {
        UpdataPetMain();
        UpdataPetItems();
        // Runs after both slot refreshes because it reads each slot's freshly set petData.
        SetFormation(selPos);
        _uiMid.score.text = PetModel.Instance.GetFormationAllScoring().ToString();
    }

    //更新主战显示
    public void UpdataPetMain()
    {
        var data = PetModel.Instance.GetFormation();

        _petMain.Clear();
        bool isLvUp;
        // If position 1 has no entry, TryGetValue leaves isLvUp false.
        PetModel.Instance.formationLvUp.TryGetValue(1, out isLvUp);
        // The red point shows when the main eye can level up or when no main pet is set.
        RedManager.Instance.SetBtnRedPointState(_petMain.petCom, isLvUp || data == null, 15);
        if (data==null)
        {
            return;
        }
        _petMain.SetData(data);
        _petMain.SetScore(data.GetBattlePower());
    }
    //更新辅助显示
    public void UpdataPetItems()
    {
        var assistPets = PetModel.Instance.GetAssistFormationPets();
        int nonePetCount =  PetModel.Instance.GetNonePets().Count;
        // Clear sets ctStyle to 2 only for unlocked slots, so the first condition marks an
        // unlocked empty slot while unassigned pets exist.
        for (int i = 0;i< _petItems.Count; i++)
        {
            var item = _petItems[i];
            item.Clear();
            bool isLvUp;
            PetModel.Instance.formationLvUp.TryGetValue(i + 2, out isLvUp);
            RedManager.Instance.SetBtnRedPointState(item.petCom, (item.ctStyle.selectedIndex==2&&nonePetCount>0) || isLvUp);
        }

        foreach (var pet in assistPets.Values)
        {
            if (pet!=null)
            {
                // The assist position must be 2 to 9 so that pos - 2 indexes _petItems; any other
                // value throws from the list indexer.
                var pos = pet.GetAssistFormationPos();

                


                var item = _petItems[pos - 2];

                bool isLvUp;
                PetModel.Instance.formationLvUp.TryGetValue(pos, out isLvUp);
                // Replaces the red point from the clearing loop, so an occupied slot shows it only
                // for an eye level-up.
                RedManager.Instance.SetBtnRedPointState(item.petCom, isLvUp);

                int eyeLevel = PetModel.Instance.GetFormationEyeLevel(pos);
                var id = FormationOpenDao.ConvertId(pos, eyeLevel);
                var formationMeta= DaoManager.Instance.Query(DBName.FormationOpenDB, id) as FormationOpenMeta;
                item.SetData(pet);
                // Assist score is the pet's help power scaled by the current eye level's factor
                // for that position.
                item.SetScore(pet.GetHelpPower(formationMeta.PostPercentPer));
            }
        }
    }

    /// <summary>
    /// OnUpdataPetMain, OnUpdataPetItems and OnPetChangeFormation all run the full UpdateUI, so one
    /// event refreshes main, assist, selection and total score together.
    /// </summary>
    public void OnUpdataPetMain(object obj =null)
    {
        UpdateUI();
    }
    public void OnUpdataPetItems(object obj = null)
    {
        UpdateUI();
    }
    public void OnPetChangeFormation(object obj = null)
    {
        UpdateUI();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.PetFormation, OnUpdataPetMain);
        AddListener(UIEventType.PetAssistFormation, OnUpdataPetItems);
        AddListener(UIEventType.PetChangeFormation, OnPetChangeFormation);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.PetFormation, OnUpdataPetMain);
        RemoveListener(UIEventType.PetAssistFormation, OnUpdataPetItems);
        RemoveListener(UIEventType.PetChangeFormation, OnPetChangeFormation);
    }



    private void OnClickPetMainBtn(EventContext context) {

        // The main button's data was set to 1 in OnInitUIMid.
        var pos = (int)(context.sender as GButton).data;
        // A slot whose unlock level exceeds the hero level shows a tip and does not change the
        // selection.
        if (_petMain.unLockLv > HeroModel.Instance.GetLevel())
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("PetUI_5"));
            return;
        }
        selPos = 1;
        SetFormation(selPos);
        // Tuple type 0 means main slot; petData may be null when the slot is empty.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetInstallTipsView, 0, false, (0,pos, _petMain.petData ));
        
    }
    private void OnClickPetHelpBtn(EventContext context)
    {
        var pos = (int)(context.sender as GButton).data;
        var petItem = _petItems[pos - 2];
        if (petItem.unLockLv > HeroModel.Instance.GetLevel())
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("PetUI_6"));
            return;
        }
        selPos = pos;
        SetFormation(pos);
        // Tuple type 1 means assist slot, with its position 2 to 9.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetInstallTipsView, 0, false, (1, pos, petItem.petData));
        
    }


    private void OnClickEyeUp(EventContext context)
    {
        // Holds the position SetFormation last selected, so the upgrade panel opens for that eye.
        int pos = (int)_uiMid.btnUp.data;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetFormationEyeUpView, 0, false, pos);
    }

    private void SetFormation(int pos)
    {
        // Clears the selection state on all nine slots before marking the chosen one.
        _petMain.petCom.SetSel(0);
        foreach (var item in _petItems)
        {
            item.petCom.SetSel(0);
        }

        PetPropertyData data;
        int eyeLevel = PetModel.Instance.GetFormationEyeLevel(pos);

        if (pos == 1)
        {
            data = _petMain.petData;
            _petMain.petCom.SetSel(1);
            _uiMid.helpTitle.text = LanguageManager.GetFormat( "PetUI_11", eyeLevel);
        }
        else
        {
            data = _petItems[pos - 2].petData;
            _petItems[pos - 2].petCom.SetSel(1);

            // Assist titles number from 1, e.g. position 4 is shown as 3, together with the eye
            // level.
            _uiMid.helpTitle.text = LanguageManager.GetFormat("PetUI_12", pos - 1, eyeLevel);
        }

        //—— 显示-灵眼属性
        var FormationOpenMeta = DaoManager.Instance.GetDao(DBName.FormationOpenDB) as FormationOpenDao;
        var id = FormationOpenDao.ConvertId(pos, eyeLevel);
        var formationMeta = DaoManager.Instance.Query(DBName.FormationOpenDB, id) as FormationOpenMeta;
        var maxLv = FormationOpenMeta.GetMaxLvByPos(pos);

        _uiMid.eyeEff.SetVar("val", (formationMeta.PostPercent).ToString()).FlushVars();
        // Exactly one of the max and upgrade buttons is visible, depending on whether the eye has
        // reached its position's maximum level.
        _uiMid.btnMax.visible = eyeLevel >= maxLv;
        _uiMid.btnUp.visible = eyeLevel < maxLv;

        bool isLvUp;
        // A position missing from formationLvUp gets no red point.
        if (PetModel.Instance.formationLvUp.TryGetValue(pos, out isLvUp))
        {
            RedManager.Instance.SetBtnRedPointState(_uiMid.btnUp, isLvUp);
        }
        else
        {
            RedManager.Instance.SetBtnRedPointState(_uiMid.btnUp, false);
        }

        _uiMid.btnUp.data = pos;

        // For an empty slot the eye percent and buttons are still shown, but the attribute list is
        // emptied.
        if (data==null)
        {
            _uiMid.helpAttr.RemoveChildrenToPool(); 
            return;
        }
        var battleAttrs = data.GetBattleAttrs();
        int i = 0;
        _uiMid.helpAttr.RemoveChildrenToPool();
        foreach (var val in battleAttrs)
        {
            GComponent item =  _uiMid.helpAttr.AddItemFromPool().asCom;
            var attrCfg = DaoManager.Instance.Query(DBName.AttributeDisplayDB, val.Key) as AttributeDisplayMeta;
            item.GetChild("name").asTextField.text = attrCfg.Display;
            // Each attribute is multiplied by the eye factor and rounded up, e.g. 105 with a
            // factor of 0.3 gives 31.5, shown as 32.
            item.GetChild("val").asTextField.text = ToolManager.Instance.GetPropValueById((PropCode)val.Key, (int)MathF.Ceiling(val.Value* formationMeta.PostPercentPer));
            // Background shows on even rows only, giving alternating stripes.
            item.GetChild("bg").visible = i % 2 == 0;

            i++;
        }
        // Returns the list to its first row after refilling.
        _uiMid.helpAttr.ScrollToView(0);
    }
}


/// <summary>
/// Wraps one formation slot's widgets; its position and unlock level are fixed at construction from
/// the level-1 row.
/// </summary>
class PetItem
{
    int _pos;
    int _type;
    int _unLockLv;

    FormationOpenMeta _meta;
    PetPropertyData _petData;

    public GButton pet;
    public GTextField scoring;
    public GTextField unLock;
    public Controller ctHelp;
    public CommonPetCom petCom;
    public Controller ctStyle;

    public int pos
    {
        get
        {
            return _pos;
        }
    }
    public int unLockLv
    {
        get
        {
            return _unLockLv;
        }
    }
    public PetPropertyData petData
    {
        get
        {
            return _petData;
        }
    }

    public PetItem(GObject obj,int pos,int type)
    {
        GComponent view = obj as GComponent;
        _pos = pos;

        var id = FormationOpenDao.ConvertId(pos,1);
        _meta = DaoManager.Instance.Query(DBName.FormationOpenDB, id) as FormationOpenMeta;
        _type = type;
        // Type 0 uses the main unlock level NeedLv; any other type uses AssistNeedLv.
        _unLockLv = _type==0? _meta.NeedLv: _meta.AssistNeedLv;

        pet = view.GetChild("pet") as GButton;
        scoring = view.GetChild("scoring") as GTextField;
        unLock = view.GetChild("unLock") as GTextField;
        unLock.SetVar("lv", _unLockLv.ToString()).FlushVars();
        ctHelp = view.GetController("ctHelp");

        petCom = pet.GetChild("pet") as CommonPetCom;
        ctStyle = pet.GetController("ctStyle");
    }

    /// <summary>
    /// Null data returns without touching the slot, so callers run Clear first to show an empty
    /// slot.
    /// </summary>
    public void SetData( PetPropertyData data)
    {
        if (data == null)
        {
            return;
        }
        _petData = data;
        petCom.SetData(data);
        petCom.SetNone(0);
        ctStyle.selectedIndex = 0;
    }

    public void SetScore(int score)
    {
        scoring.SetVar("scoring", score.ToString()).FlushVars();
    }

    /// <summary>
    /// Resets to empty: ctStyle 1 with the unlock label when the slot is still locked, or ctStyle 2
    /// with score 0 when unlocked.
    /// </summary>
    public  void Clear()
    {
        petCom.Clear();
        _petData = null;
        scoring.SetVar("scoring", "0").FlushVars();
        if (_unLockLv>HeroModel.Instance.GetLevel())
        {
            petCom.SetNone(1);
            ctStyle.selectedIndex = 1;
            scoring.visible= false;
            unLock.visible = true;
        }
        else
        {
            petCom.SetNone(1);
            ctStyle.selectedIndex = 2;
            scoring.visible = true;
            unLock.visible = false;
        }
    }
}
