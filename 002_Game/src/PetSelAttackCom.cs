/*
 * Popup for choosing which pet fills a slot of a skill combo scheme. SetData loads the pets
 * allowed in the slot, orders them against the scheme's slot map, and shows the slot's current
 * pet. Clicking a candidate rebuilds the whole slot map locally and sends it as a deployment
 * request. The mask and close button both broadcast OnPetSelAttack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Google.Protobuf.Collections;

public class PetSelAttackCom : GComponent
{
    public const string URL = "ui://Pet/PetSelAttackCom";
    private GLoader _selViewMask;
    private CommmonBgCom3 _bgView;
    private GTextField _title;
    private PetAttackSkillItemCom _nowSel;
    private GList _selList;

    private int _page;
    private int _slot;
    private List<PetPropertyData> _pets;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _selViewMask = GetChild("selViewMask").asLoader;
        _bgView = GetChild("bgView") as CommmonBgCom3;
        _title = GetChild("title") as GTextField;
        _nowSel = GetChild("nowSel") as PetAttackSkillItemCom;
        _selList = GetChild("selList").asList;
        _selViewMask.onClick.Add(OnHide);
        _bgView.SetBtnCloseFun(OnHide);
        _selList.onClickItem.Add(OnClickSel);
        _selList.itemRenderer = OnSelItemRenderer;
    }

    /// <summary>
    /// page is used as the scheme id. slotId is the key into slotMap here, and minus one it is a
    /// position in the key-sorted slot list in OnClickSel.
    /// </summary>
    public void SetData(int page, int slotId)
    {
        _page = page;
        _slot = slotId;
        _pets = Singleton<PetModel>.Instance.GetCanAttackList(slotId);
        var combo = Singleton<PetModel>.Instance.GetOnePetSkillComboBySchemeId(_page);
        // Pets placed in no slot of this scheme come first, since false sorts before true. Pets
        // that are both unplaced order by higher main-skill quality, then higher pet level, then
        // higher main-skill level. Pets that are both placed compare equal.
        _pets.Sort((a, b) =>
        {
            var element1 = DictionaryUtility.FilterFirst(combo.slotMap, (key, slot) => slot.petId == a.ObjId);
            var element2 = DictionaryUtility.FilterFirst(combo.slotMap, (key, slot) => slot.petId == b.ObjId);

            if (element1 == null && element2 == null)
            {
                if ((a.mainSkill.Meta as SkillPetMeta).Quality == (b.mainSkill.Meta as SkillPetMeta).Quality)
                {
                    if (a.GetPetLevel() == b.GetPetLevel())
                    {
                        return -a.mainSkill.SkillLevel.CompareTo(b.mainSkill.SkillLevel);
                    }

                    return -a.GetPetLevel().CompareTo(b.GetPetLevel());
                }

                return -(a.mainSkill.Meta as SkillPetMeta).Quality.CompareTo((b.mainSkill.Meta as SkillPetMeta).Quality);
            }
            else
            {
                return (element1 != null).CompareTo(element2 != null);
            }
        });
        _selList.numItems = _pets.Count;
        // Shows the slot's current pet, or null when the slot value is null.
        _nowSel.SetData(combo.slotMap[_slot]?.pet, _page, _slot);
    }

    /// <summary>
    /// The row index is stored in data so OnClickSel can map the clicked item back to _pets.
    /// </summary>
    private void OnSelItemRenderer(int index, GObject obj)
    {
        (obj as PetAttackSkillItemCom).data = index;
        (obj as PetAttackSkillItemCom).SetData(_pets[index], _page, 0);
    }

    private void OnClickSel(EventContext context)
    {
        var card = context.data as GButton;
        var index = (int)card.data;
        var pet = _pets[index];
        //create combo
        var combo = Singleton<PetModel>.Instance.GetOnePetSkillComboBySchemeId(_page);
        // Slots are sorted by key, so position 0 holds the lowest key; it is skipped in the search
        // and removed later.
        var comboArray = DictionaryUtility.ToSortedView(combo.slotMap).Values.ToList();
        var indexCombo = 0;
        // Finds another slot already holding the chosen pet; 0 means none.
        for (int i = 0; i < comboArray.Count; i++)
        {
            if (i != 0 && comboArray[i].petId == pet.ObjId)
            {
                indexCombo = i;
                break;
            }
        }

        // If the target slot is empty, the pet moves there and its old slot is emptied. If the
        // target is occupied, the two are swapped. Example: the pet sits at position 2 and the
        // target holds X, so position 2 receives X.
        if (comboArray[_slot - 1].pet == null) //****目标宠物有之前没有配置的
        {
            if (indexCombo != 0)
            {
                comboArray[indexCombo].SetPetId(0);
            }

            comboArray[_slot - 1].SetPetId(pet.GetPetId());
        }
        else //****目标宠物是替换之前的
        {
            if (indexCombo != 0)
            {
                comboArray[indexCombo].SetPetId(comboArray[_slot - 1].pet.GetPetId());
            }

            comboArray[_slot - 1].SetPetId(pet.GetPetId());
        }

        comboArray.RemoveAt(0);
        //sort
        comboArray = comboArray.OrderBy(a => a.pet == null).ToList();
        //to combo
        var comboSchemeChild = new Dictionary<int, PetSkillComboSlot>();
        for (int i = 0; i < comboArray.Count; i++)
        { 
            comboSchemeChild.Add(i + 2, comboArray[i]);
        }

        Singleton<PetModule>.Instance.SendPetSkillDeployment(combo.schemeId, comboSchemeChild);
    }

    /// <summary>
    /// Closing is requested by broadcast rather than by hiding this component.
    /// </summary>
    private void OnHide()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPetSelAttack, 0);
    }
}
