/*
 * Detail panel for one pet. It shows name, grade text, quality, element, state-dependent buttons
 * and a touch-driven model, and turns button clicks into PetModule requests. SetData reloads the
 * model and touch handlers only when the object id changes. UpdataByObjId refreshes the text and
 * buttons and ignores other pets. Touches on modelTouch are forwarded to the model component. Most
 * handlers read _pet, so SetData must run first.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class PetStageCom : GComponent
{
    public const string URL = "ui://Pet/PetStageCom";

    private PetPropertyData _pet;
    private GLoader _qua;
    private GTextField _name;
    private GTextField _quaStar;
    private GButton _prop;
    private GButton _btnLock;
    private GButton _btnUnLock;
    private GButton _btnManual;
    private GButton _btnDiscard;
    private GButton _btnGoto;
    private GButton _btnRest;
    private GButton _btnAutoRel;
    private GGraph _modelTouch;
    private CommonModelCom _modelCom;
    private Controller _ctNull;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _qua = GetChild("qua") as GLoader;
        _name = GetChild("name") as GTextField;
        _quaStar = GetChild("quaStar") as GTextField;
        _prop = GetChild("prop") as GButton;
        _btnLock = GetChild("btnLock") as GButton;
        _btnUnLock = GetChild("btnUnLock") as GButton;
        _btnManual = GetChild("btnManual") as GButton;
        _btnDiscard = GetChild("btnDiscard") as GButton;
        _btnGoto = GetChild("btnGoto") as GButton;
        _btnRest = GetChild("btnRest") as GButton;
        _btnAutoRel = GetChild("btnAutoRel") as GButton;
        _modelTouch = GetChild("modelTouch") as GGraph;
        _modelCom = GetChild("modelCom") as CommonModelCom;
        _ctNull = GetController("ctNull");
        _btnLock.onClick.Add(OnClickLock);
        _btnUnLock.onClick.Add(OnClickUnLock);
        _btnManual.onClick.Add(OnClickManual);
        _btnDiscard.onClick.Add(OnClickDiscard);
        _btnGoto.onClick.Add(OnClickGoto);
        _btnRest.onClick.Add(OnClickRest);
        _btnAutoRel.onChanged.Add(OnAutoRelChange);
    }

    public void SetData(PetPropertyData pet)
    {
        // For a new or different pet, Clear removes the old handlers and model before new ones are
        // added, so handlers are not attached twice. The same pet skips the model reload.
        if (_pet == null || _pet.ObjId != pet.ObjId)
        {
            Clear();
            _pet = pet;
            _modelCom.ShowModel(ObjType.Pet, pet, false);
            _modelTouch.onTouchBegin.Add(OnTouchModelBegin);
            _modelTouch.onTouchMove.Add(OnTouchModelMove);
            _modelTouch.onTouchEnd.Add(OnTouchModelEnd);
        }

        // Reassigned even for the same id, so the newest data object is used.
        _pet = pet;
        UpdataByObjId(_pet.ObjId);
    }

    public void UpdataByObjId(uint objId)
    {
        // Updates for other pets are ignored, so callers may pass any changed object id.
        if (_pet.ObjId != objId)
        {
            return;
        }

        //PET更新UIpet信息
        _name.text = _pet.GetName(false);
        _quaStar.text = Singleton<PetModel>.Instance.GetPetQuaStarText(_pet.GetGrade());
        _qua.url = Singleton<UIHelper>.Instance.GetPetQualityFontUrl(_pet.GetQuality());
        _prop.GetController("ctProp").selectedPage = _pet.GetPetElementProperty().ToString();
        // Rest and Goto are mutually exclusive by IsFight, as are Lock and UnLock by IsUnLock.
        _btnRest.visible = _pet.IsFight();
        _btnGoto.visible = !_pet.IsFight();
        _btnLock.visible = _pet.IsUnLock();
        _btnUnLock.visible = !_pet.IsUnLock();
        _btnAutoRel.selected = _pet.GetAutoRelease();
    }

    public void UpdataUI()
    {
        UpdataByObjId(_pet.ObjId);
    }

    /// <summary>
    /// After Clear, _pet is null, so SetData must run before UpdataUI or any button handler.
    /// </summary>
    public void Clear()
    {
        _pet = null;
        ClearModel();
    }

    public void ClearModel()
    {
        _modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        _modelCom.ClearModel();
    }

    /// <summary>
    /// Selects the ctNull controller page by index.
    /// </summary>
    public void SetIsNull(int index)
    {
        _ctNull.selectedIndex = index;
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

    /// <summary>
    /// Lock and unlock send the same request with the pet's object id.
    /// </summary>
    private void OnClickLock(EventContext context)
    {
        Singleton<PetModule>.Instance.SendPetLock(_pet.ObjId);
    }

    private void OnClickUnLock(EventContext context)
    {
        Singleton<PetModule>.Instance.SendPetLock(_pet.ObjId);
    }

    private void OnClickManual(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetBookView);
    }

    /// <summary>
    /// Release requires an unlocked pet that is neither in formation nor in assist formation. Each
    /// failed check shows a tip and stops before confirmation.
    /// </summary>
    private void OnClickDiscard(EventContext context)
    {
        if (!_pet.IsUnLock())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_8"));
            return;
        }

        if (_pet.IsFormation())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_9"));
            return;
        }

        if (_pet.IsAssistFormation())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_10"));
            return;
        }

        var qua = Singleton<PetModel>.Instance.GetPetQuaStar(_pet.GetGrade());
        // qua[0] is offset by one for the font key (0 gives PetColorFont_1); qua[1] is the second
        // format argument.
        var colorStr = LanguageManager.Get("PetColorFont_" + (qua[0] + 1));

        var itemList = _pet.GetReturnItem(7u);
        // When items are returned, the confirm dialog lists them with OkAndCancel and
        // KeepType.Cancel; otherwise it is a plain confirm.
        if (itemList.Count > 0)
        {
            var desc = LanguageManager.GetFormat("PetUI_27", colorStr, qua[1], _pet.GetName(false));
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("PetUI_40"), desc, () =>
            {
                Singleton<PetModule>.Instance.SendPetRevert(_pet.ObjId);
            }, null, UIParamTipCheck.CtType.OkAndCancel, String.Empty, String.Empty, 0, UIParamTipCheck.KeepType.Cancel,string.Empty, 0, string.Empty, itemList);
        }
        else
        {
            var desc = LanguageManager.GetFormat("PetUI_30", colorStr, qua[1], _pet.GetName(false));

            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("PetUI_40"), desc, () =>
            {
                Singleton<PetModule>.Instance.SendPetRevert(_pet.ObjId);
            });
        }
    }

    private void OnClickGoto(EventContext context)
    {
        //判断是否在CD
        if (Singleton<PetModel>.Instance.GetPetFightCd() > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_7"));
            return;
        }

        if (_pet == null)
        {
            return;
        }

        // Refuses when GetAssistHavePetIdx reports a match for this pet's config id and object id.
        if (_pet != null && Singleton<PetModel>.Instance.GetAssistHavePetIdx(_pet.GetPetCfgId(), 1, (int)_pet.ObjId))
        {
            //检测助战栏是否已经被入
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_24"));
            return;
        }

        Singleton<PetModule>.Instance.SendPetFight(_pet.ObjId);
    }

    private void OnClickRest(EventContext context)
    {
        // Removes whichever pet the model reports as fighting, not necessarily _pet; does nothing
        // when there is none.
        var pet = Singleton<PetModel>.Instance.GetFight();
        if (pet != null)
        {
            Singleton<PetModule>.Instance.SendPetLeaveFormation(pet.ObjId);
        }
    }

    private void OnAutoRelChange(EventContext context)
    {
        // The toggle is reset to the stored flag, and the request sends 0 when the flag is on and
        // 1 when it is off. The shown state therefore changes only when updated data reaches
        // UpdataByObjId.
        _btnAutoRel.selected = _pet.GetAutoRelease();
        Singleton<PetModule>.Instance.SendPetAutoSkill(_pet.ObjId, _btnAutoRel.selected == true ? 0 : 1);
    }
}
