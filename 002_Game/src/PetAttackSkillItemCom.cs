/*
 * Renders one choice in a pet list for a skill combo slot. The scheme is given by page and the
 * slot by slot. A null pet switches to the empty style. Otherwise the item shows the pet, its
 * key-0 skill text, level and combo cooldown, or a fallback text. It then scans the scheme's slot
 * map to mark a pet that already sits in another slot.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

public class PetAttackSkillItemCom:GButton
{
    public const string URL = "ui://Pet/PetAttackSkillItemCom";
    private Controller _cStyle;
    private Controller _cInSolt;
    private CommonPetCom _petCom;
    private GLabel _skillDes;
    private GTextField _msg;
    private GTextField _level;
    private GTextField _num1;
    private GGroup _sel;
    private PetPropertyData _pet;
    private int _page;
    private int _slot;

    public override void ConstructFromXML(XML xml)
    {
        _cStyle=GetController("cStyle");
        _cInSolt = GetController("cInSolt");
        _petCom=GetChild("petCom") as CommonPetCom;
        _skillDes=GetChild("skillDes") as GLabel;
        _msg=GetChild("msg") as GTextField;
        _level = GetChild("level") as GTextField;
        _num1 = GetChild("num1") as GTextField;
        _sel = GetChild("sel") as GGroup;
    }

    public void SetData(PetPropertyData pet, int page,int slot=0)
    {
        _pet = pet;
        _page = page;
        _slot = slot;
        if (_pet == null)
        {
            SetNull();
        }
        else
        {
            SetItem();
        }
    }

    private void SetNull()
    {
        _cStyle.selectedIndex = 1;
    }

    private void SetItem()
    {
        _cStyle.selectedIndex = 0;
        // Resets the in-slot page before the scan, so a reused item does not keep the mark of its
        // earlier pet.
        _cInSolt.selectedIndex = 0;
        _petCom.SetData(_pet);
        PetSkillData data;
        if (_pet.GetSkill().TryGetValue(0, out data))
        {
            _skillDes.title = data.Meta.SkillText;
            _level.text = LanguageManager.GetFormat("Global_Lv",_pet.mainSkill.SkillLevel);
            _msg.text = LanguageManager.GetFormat("PetUI_58",((SkillPetMeta) data.Meta).ComboCD);
        }
        else
        {
            // Without a key-0 skill, a fixed text is shown and the level and cooldown labels are
            // emptied.
            _skillDes.title = LanguageManager.Get("PetUI_56");
            _level.text = string.Empty;
            _msg.text = string.Empty;
        }

        OnePetSkillCombo combo = Singleton<PetModel>.Instance.GetOnePetSkillComboBySchemeId(_page);
        // The entry for this item's own slot hides _sel, and an entry in another slot holding this
        // pet shows _sel with that slot's number. If both kinds of entry occur, whichever the
        // dictionary enumerates last decides _sel.visible. If neither occurs, _sel keeps its
        // earlier visibility.
        foreach (KeyValuePair<int, PetSkillComboSlot> item in combo.slotMap)
        {
            if (item.Key == _slot)
            {
                _sel.visible = false;
            }
            else if (item.Value.petId == _pet.ObjId)
            {
                _sel.visible = true;
                _cInSolt.selectedIndex = 1;
                _num1.text = item.Key.ToString();
            }
        }
    }
}
