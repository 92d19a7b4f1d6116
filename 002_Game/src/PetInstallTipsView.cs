/*
 * Popup for choosing which pet goes into a formation slot. The tuple from OnShow gives the type (0
 * main, otherwise assist), the position and the pet currently seated. UpdataList drops that pet
 * and any pet PetModel reports as blocked for the position, sorts the rest, and puts a null entry
 * at the top when the slot is occupied; that row renders as the remove option. The renderer caches
 * one PetInstallItem per list object and compares each candidate's score with the current pet's. A
 * click sends a formation request or asks PetModel to swap, then hides the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FairyGUI;

public class PetInstallTipsView : UIPanelBase
{
    private MidPetInstallTipsView _uiMid;
    int _type;
    int _pos;
    PetPropertyData _nowPet;
    List<PetPropertyData> _pets;
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetInstallTipsView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        _uiMid.list.itemRenderer = OnListRenderer;
    }
    public override void OnShow(object obj = null)
    {
        (int, int, PetPropertyData) tuple = ((int, int, PetPropertyData))obj;
        // obj must be a (int, int, PetPropertyData) tuple; the cast throws for anything else.
        _type = tuple.Item1;
        _pos = tuple.Item2;
        _nowPet = tuple.Item3;
        UpdataList();
        Singleton<UIHelper>.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.UpDown);
    }
    private void UpdataList()
    {
        // Excludes the seated pet and pets GetHavePetIdxInAssistOrFormation reports for this
        // position.
        var guides = PetModel.Instance.GetAllPets().Values.Where(a =>
        {
            if (_nowPet!=null && _nowPet.ObjId== a.ObjId)
            {
                return false;
            }
            if (PetModel.Instance.GetHavePetIdxInAssistOrFormation(a.GetPetCfgId(), _pos,(int)a.ObjId))
            {
                return false;
            }
            return true;
        });

        _pets = guides.ToList();

        // Order is power descending (battle power for position 1, help power with factor 1
        // otherwise), then quality, level, element, PetIdx, pet id.
        _pets.Sort((a, b) =>
        {

            if (_pos== 1)
            {
                var powerCmp = b.GetBattlePower().CompareTo(a.GetBattlePower());//从高到低
                if (powerCmp != 0)
                    return powerCmp;
            }
            else
            {
                var powerCmp = b.GetHelpPower(1).CompareTo(a.GetHelpPower(1));//从高到低
                if (powerCmp != 0)
                    return powerCmp;
            }
           
            var qualityCmp = b.GetQuality().CompareTo(a.GetQuality());//稀有度从高到低

            if (qualityCmp != 0)
                return qualityCmp;
            var levelCmp = b.GetPetLevel().CompareTo(a.GetPetLevel());

            if (levelCmp != 0)
                return levelCmp;
            var elementCmp = ((int)a.GetMeta().ElementProperty).CompareTo((int)b.GetMeta().ElementProperty);

            if (elementCmp != 0)
                return elementCmp;

            var petIdxCmp = a.GetMeta().PetIdx.CompareTo(b.GetMeta().PetIdx);

            if (petIdxCmp != 0)
                return petIdxCmp;
            return a.GetPetId().CompareTo(b.GetPetId());
        });

        if (_nowPet !=null)
        {
            // The null at index 0 is rendered as the remove row.
            _pets.Insert(0, null);
        }
        

        _uiMid.list.SelectNone();
        _uiMid.list.numItems = _pets.Count;
    }

    /// <summary>
    /// Keyed by the reused list object, so each one's wrapper is built once.
    /// </summary>
    Dictionary<GObject, PetInstallItem> _items = new Dictionary<GObject, PetInstallItem>();

    private void OnListRenderer(int index, GObject item)
    {
        PetPropertyData data = _pets[index];

        PetInstallItem com;
        if (!_items.TryGetValue(item, out com))
        {
            com = new PetInstallItem(item as GComponent);
            _items.Add(item, com);
        }
        // Both handlers are removed first because a reused list object may have held the other row
        // kind, and it would otherwise fire both.
        item.onClick.Remove(OnClickRemove);
        item.onClick.Remove(OnClickSel);
        // Page 0 hides the comparison; it stays there when the slot is empty.
        com.ctContrast.selectedIndex = 0;
        if (data==null)
        {
            com.ctType.selectedIndex = 1;
            item.onClick.Add(OnClickRemove);
            return;
        }

        com.ctType.selectedIndex = 0;

        int eyeLevel = PetModel.Instance.GetFormationEyeLevel(_pos);
        var id = FormationOpenDao.ConvertId(_pos, eyeLevel);
        var formationMeta = DaoManager.Instance.Query(DBName.FormationOpenDB, id) as FormationOpenMeta;
        int score = 0;
        if (_pos == 1)
        {
            score = data.GetBattlePower();
        }
        else
        {
            score = data.GetHelpPower(formationMeta.PostPercentPer);
        }
        if (_nowPet!=null)
        {
            int score1;
            if (_pos == 1)
            {
                score1 = _nowPet.GetBattlePower();
            }
            else
            {
                score1 = _nowPet.GetHelpPower(formationMeta.PostPercentPer);
            }
            // Page 1 when the candidate scores at least as high as the seated pet, page 2 when
            // lower, e.g. 900 against 1000 gives 2.
            com.ctContrast.selectedIndex = score < score1 ? 2 : 1;
        }
           

        com.petCom.SetData(data);
        com.score.text = score.ToString();
        com.name.text = data.GetName();
        
        item.data = data;
        item.onClick.Add(OnClickSel);
    }


    private void OnClickSel(EventContext context)
    {
        var data = (PetPropertyData)(context.sender as GObject).data;

        var pId = data.ObjId;
        // Main slot: a pet already in an assist slot is swapped through PetModel, otherwise a
        // formation request is sent.
        if (_type == 0)
        {
            if (PetModel.Instance.GetHavePetIdxInAssistOrFormation(data.GetPetCfgId(), _pos, (int)data.ObjId))
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("PetUI_25"));
                return;
            }

            if (data.GetAssistFormationPos() != 0)
            {
                PetModel.Instance.SetFormationChangeToBattle(data);
            }
            else
            {
                PetModule.Instance.SendPetFormation(pId);
            }
        }
        else
        {
            if (PetModel.Instance.GetHavePetIdxInAssistOrFormation(data.GetPetCfgId(), _pos, (int)data.ObjId))
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("PetUI_26"));
                return;
            }

            // Assist slot: a pet that is currently the main pet is moved through PetModel,
            // otherwise an assist request is sent with the position.
            if (data.GetFormationPos() != 0)
            {
                PetModel.Instance.SetBattleChangeToFormation(data, _pos);
            }
            else
            {
                PetModule.Instance.SendPetAssistFormation(pId, _pos);
            }
        }
        Hide();
    }
    private void OnClickRemove(EventContext context)
    {
        // The remove row exists only when _nowPet is set, so _nowPet is non-null here.
        if (_type == 0)
        {
            PetModule.Instance.SendPetLeaveFormation(_nowPet.ObjId);
        }
        else
        {
            PetModule.Instance.SendPetLeaveAssistFormation(_nowPet.ObjId, _pos);
        }
        Hide();
    }

}
/// <summary>
/// Holds the widgets of one popup row, looked up by child and controller name.
/// </summary>
class PetInstallItem
{
    public CommonPetCom petCom;
    public GTextField score;
    public GTextField name;
    public Controller ctType;
    public Controller ctContrast;
    public PetInstallItem(GComponent com)
    {
        petCom = com.GetChild("pet") as CommonPetCom;
        score = com.GetChild("score") as GTextField;
        name = com.GetChild("name") as GTextField;
        ctType = com.GetController("ctType");
        ctContrast = com.GetController("ctContrast");

    }
}
