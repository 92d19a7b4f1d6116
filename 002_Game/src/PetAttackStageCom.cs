/*
 * Shows one slot of a pet skill-combo scheme as a stage with the pet's model, its name, a skill
 * description and buttons to select, change or remove the pet. Slot 1 is handled apart from the
 * rest: its change and remove buttons are grayed, clicking them only shows a tip, and cFight moves
 * to page 1. Removing a pet sends the scheme's slot map to PetModule without slot 1 and without
 * this slot. Touches on the model area are passed on to the model component.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using NetCmd;

public class PetAttackStageCom: GComponent
{
    public const string URL = "ui://Pet/PetAttackStageCom";
    private PetPropertyData _pet;
    private int _slot;
    private int _page;
    private GButton _btnSel;
    private GButton _btnChange;
    private GButton _btnUnSel;
    private GTextField _name;
    private GLabel _desText;
    private GGraph _modelTouch;
    private CommonModelCom _modelCom;
    private Controller _ctNull;
    private Controller _cFight;

    public override void ConstructFromXML(XML xml)
    {
        _btnSel=GetChild("btnSel") as GButton;
        _btnChange=GetChild("btnChange") as GButton;
        _btnUnSel = GetChild("btnUnSel") as GButton;
        _name=GetChild("name") as GTextField;
        _desText = GetChild("desText") as GLabel;
        _modelTouch = GetChild("modelTouch") as GGraph;
        _modelCom=GetChild("modelCom") as CommonModelCom;
        _ctNull = GetController("ctNull");
        _cFight = GetController("cFight");

        _btnSel.onClick.Add(OnClickBtnSel);
        _btnChange.onClick.Add(OnClickBtnChange);
        _btnUnSel.onClick.Add(OnClickBtnUnSel);

    }

    public void SetData(PetPropertyData pet, int index, int page)
    {
        // For an empty slot the state is stored and Clear drops any model. UpdataByObjId then
        // shows the empty description, because _pet is now null.
        if (pet == null)
        {
            _pet = pet;
            _slot = index;
            _page = page;
            _ctNull.selectedIndex = 1;
            _btnSel.text = index == 1 ? LanguageManager.Get("PetUI_56") : LanguageManager.Get("PetUI_57");
            Clear();
            UpdataByObjId();
            return;
        }

        // The model is rebuilt only when the pet changes by ObjId; the same pet keeps its model.
        // Clear runs ClearModel first, which removes the old touch handlers, so adding them again
        // does not register them twice.
        if (_pet == null || _pet.ObjId != pet.ObjId)
        {
            Clear();
            _modelCom.ShowModel(ObjType.Pet,pet);
            _modelTouch.onTouchBegin.Add(OnTouchModelBegin);
            _modelTouch.onTouchMove.Add(OnTouchModelMove);
            _modelTouch.onTouchEnd.Add(OnTouchModelEnd);
        }
        
        _pet = pet;
        _slot = index;
        _page = page;
        _ctNull.selectedIndex = 0;
        UpdataByObjId();
        _btnSel.text = index == 1 ? LanguageManager.Get("PetUI_56") : LanguageManager.Get("PetUI_57");
    }

    /// <summary>
    /// The description depends on the pet and its key-0 skill. A fighting pet without that skill
    /// switches ctNull to page 2. A fighting pet with it shows only the skill text. A non-fighting
    /// pet with it shows the combo cooldown line and then the skill text. Anything else gets empty
    /// text.
    /// </summary>
    public void UpdataByObjId()
    {
        if (_pet == null)
        {
            _desText.text = LanguageManager.Get("PetUI_36");
        }
        else
        {
            PetSkillData data;
            _pet.GetSkill().TryGetValue(0, out data);
            if (_pet != null && _pet.IsFight() && data == null)
            {
                _ctNull.selectedIndex = 2;
            }
            else if(_pet.IsFight())
            {
                _desText.text = data.Meta.SkillText;
            }
            else if (data != null)
            {
                _desText.text = LanguageManager.GetFormat("PetUI_58",((SkillPetMeta) data.Meta).ComboCD) + "\n" +
                                data.Meta.SkillText;
            }
            else
            {
                _desText.text = "";
            }
        }

        // The name label is formatted with the slot number, and slot 1 grays the change and remove
        // buttons.
        _name.text = LanguageManager.GetFormat("PetUI_52", _slot.ToString());
        _btnUnSel.grayed = _slot == 1;
        _btnChange.grayed = _slot == 1;
        _cFight.selectedIndex = _slot == 1 ? 1 : 0;
    }

    public void ClearModel()
    {
        _modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        _modelCom.ClearModel();
    }

    public void Clear()
    {
        _pet = null;
        ClearModel();
    }

    private void OnShowSelView()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPetSelAttack, 1);
    }

    private void OnClickBtnSel(EventContext context)
    {
        // A fighting pet opens the pet panel; in every other case the selection view is requested
        // through the OnPetSelAttack broadcast with argument 1.
        if (_pet != null && _pet.IsFight())
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetView);
        }
        else {
            OnShowSelView();
        }
    }

    private void OnClickBtnChange(EventContext context)
    {
        if (_slot == 1)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PetUI_53");
        }
        else
        {
            OnShowSelView();
        }
    }

    private void OnClickBtnUnSel(EventContext context)
    {
        if (_slot == 1)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PetUI_53");
        }
        else
        {
            OnePetSkillCombo combo = Singleton<PetModel>.Instance.GetOnePetSkillComboBySchemeId(_page);
            // Builds a new dictionary from the model's slot map, so removing entries leaves the
            // map itself unchanged. The result, without slot 1 and this slot, is sent with the
            // scheme id.
            Dictionary<int,PetSkillComboSlot> dict = new Dictionary<int, PetSkillComboSlot>(combo.slotMap);
            dict.Remove(1);
            dict.Remove(_slot);
            Singleton<PetModule>.Instance.SendPetSkillDeployment(combo.schemeId,dict);
        }
    }

    private void OnTouchModelBegin(EventContext eventContext)
    {
        _modelCom.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext)
    {
        _modelCom.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        _modelCom.OnTouchEndCall(eventContext);
    }
}
