/*
 * Hosts the pet info tab, made of a pet list, a stage component and an info component taken from
 * the generated view. OnShow switches between the normal and empty states according to whether any
 * pet exists. It then shows the list with a preselected ObjId, or 0 when no pet data is passed.
 * Events carry the selected pet to the info and stage components, refresh the list when pet data
 * changes, and forward step-cost selections. A property observer refreshes the list when that
 * property changes.
 */
using UnityEngine;
using FairyGUI;
using static PropertyData;
/// <summary>
/// 灵兽-
/// </summary>
public class PetInfoView : UISubViewBase
{
    private MidPetInfoView _uiMid;
    PetListCom _listCom;
    PetStageCom _stageCom;
    PetInfoCom _infoCom;
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetInfoView(view);
        _listCom = _uiMid.listCom as PetListCom;
        _stageCom = _uiMid.stageCom as PetStageCom;
        _infoCom = _uiMid.infoCom as PetInfoCom;
        
    }
    public override void OnCreate(object obj = null)
    {
        
    }
    public override void OnShow(object obj = null)
    {
        // ctNull page 0 is used when at least one pet exists and page 1 when none; the stage
        // component receives the same index.
        _uiMid.ctNull.selectedIndex = PetModel.Instance.GetAllPets().Count != 0 ? 0 : 1;
        _stageCom.SetIsNull(_uiMid.ctNull.selectedIndex);
        //刷新
        uint objID = 0;
        if (obj is PetPropertyData)
        {
            objID = (obj as PetPropertyData).ObjId;
        }
        _listCom.OnShow(objID);
    }

    //更新页面显示
    public void UpdateUI(object parm = null)
    {
        
    }

    public override void OnHide()
    {
        // Clears the stage component on hide, and does nothing if it was never assigned.
        _stageCom?.Clear();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RefreshPetData, OnRefreshPetData);
        AddListener(UIEventType.PetListSelUpdata, OnPetListSelUpdata);
        AddListener(UIEventType.PetChangeLock, OnPetChangeLock);
        AddListener(UIEventType.PetRevert, OnPetRevert);
        AddListener(UIEventType.PetFight, OnPetFight);
        AddListener(UIEventType.PetSelStepCost, OnPetSelStepCost);
        AddListener(UIEventType.RefreshPetSkillData, OnRefreshPetSkillData);

        // Registered here and removed in OnRemoveUIListener with the same id and handler, so the
        // pair stays balanced.
        PropertyObserverManager.Instance.AddMineListener(1406, OnPetExpChange);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RefreshPetData, OnRefreshPetData);
        RemoveListener(UIEventType.PetListSelUpdata, OnPetListSelUpdata);
        RemoveListener(UIEventType.PetChangeLock, OnPetChangeLock);
        RemoveListener(UIEventType.PetRevert, OnPetRevert);
        RemoveListener(UIEventType.PetFight, OnPetFight);
        RemoveListener(UIEventType.PetSelStepCost, OnPetSelStepCost);
        RemoveListener(UIEventType.RefreshPetSkillData, OnRefreshPetSkillData);
        PropertyObserverManager.Instance.RemoveMineListener(1406, OnPetExpChange);
    }

    void OnPetExpChange(Property property)
    {
        _listCom.UpdatePetListMsg();
        // After the list refresh, the info component is given null rather than a pet.
        _infoCom.SetData(null);
    }

    private void OnPetListSelUpdata(object obj)
    {
        PetPropertyData data = obj as PetPropertyData;
        // Payloads that are not PetPropertyData are ignored, so neither component changes.
        if (data==null)
        {
            return;
        }

        _infoCom.SetData(data);
        _stageCom.SetData(data);
    }
    private void OnRefreshPetSkillData(object obj)
    {
        PetPropertyData data = obj as PetPropertyData;
        if (data == null)
        {
            return;
        }
        _infoCom.SetData(data);
    }
    private void OnPetChangeLock(object obj)
    {
       
    }

    private void OnPetRevert(object obj)
    {
        
    }

    private void OnRefreshPetData(object obj)
    {
        // Same empty-state logic as OnShow, rerun because pets may have been added or removed.
        _uiMid.ctNull.selectedIndex = PetModel.Instance.GetAllPets().Count != 0 ? 0 : 1;
        _stageCom.SetIsNull(_uiMid.ctNull.selectedIndex);
        _listCom.RefishList(true,0);
    }
    private void OnPetFight(object obj)
    {
       
    }
    private void OnPetSelStepCost(object obj)
    {
        _infoCom.OnPetSelStepCost(obj);
    }

    /// <summary>
    /// Lets outside code refresh the list and pass a pet ObjId to select.
    /// </summary>
    public void OnSelectionPet(uint objId)
    {
        _listCom.RefishList(true, objId);
    }
}
