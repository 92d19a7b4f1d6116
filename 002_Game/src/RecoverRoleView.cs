/*
 * Lists the roles waiting for deletion, read from LoginModel, and lets the player restore one or
 * delete it for good. OnCreate wires the buttons and the list once. OnShow and each
 * UILOGIN_ON_REFRESH_ROLE_DATA event rebuild the list through UpdateView, so the panel stays
 * current after a recover or delete reply. Both actions read the list's selectedIndex and use it
 * to index the cached _deleteRoleList, which is the list the renderer drew from.
 */
using LGame;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 恢复角色界面
/// </summary>
public class RecoverRoleView : UIPanelBase
{
    private MidRecoverRoleView _uiMid;
    /// <summary>
    /// Snapshot of LoginModel's deleted roles taken by the last UpdateView; RenderRoleItem and both
    /// button handlers index into it by row position.
    /// </summary>
    private List < RoleData > _deleteRoleList;
    private int _selectIndex;
    private CommmonBgCom2 _comBg;

    public override void OnInitUIMid()
    {
        _uiMid = new MidRecoverRoleView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _comBg = _uiMid.bg as CommmonBgCom2;
        _comBg.Init(this, "");
        _uiMid.btnConfirm.onClick.Add(OnClickConfirm);
        _uiMid.btnCancel.onClick.Add(OnClickCancel);
        _uiMid.list_role.itemRenderer = RenderRoleItem;
        _uiMid.list_role.onClickItem.Add(OnClickItem);
        _uiMid.btnRelDelete.onClick.Add(OnRealDelete);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateView();
    }

    private void UpdateView(object obj = null)
    {
        _uiMid.noTips.visible = false;
        _deleteRoleList = LoginModel.Instance.GetDeleteRoleList();
        // A null or empty list clears the rows and shows the noTips hint instead.
        if(_deleteRoleList != null && _deleteRoleList.Count > 0)
        {
            _uiMid.list_role.numItems = _deleteRoleList.Count;
            // Preselects the first row, so Confirm and delete work without a click.
            _uiMid.list_role.selectedIndex = 0;
            return;
        }
        _uiMid.list_role.numItems = 0;
        _uiMid.noTips.visible = true;
    }

    private void RenderRoleItem(int index, FairyGUI.GObject obj)
    {
        // index runs from 0 to numItems - 1, and UpdateView set numItems from this list's Count.
        RoleData role = _deleteRoleList[index];
        FairyGUI.GComponent com = obj.asCom;
        FairyGUI.GTextField label_name = com.GetChild("name").asTextField;
        FairyGUI.GTextField label_jobName = com.GetChild("jobName").asTextField;
        FairyGUI.GTextField label_lv = com.GetChild("level").asTextField;
        FairyGUI.GTextField label_deleteTime = com.GetChild("txtDeleteTime").asTextField;
        FairyGUI.GTextField label_banEndTime = com.GetChild("txtBanEndTime").asTextField;
        FairyGUI.GLoader icon_job = com.GetChild("jobIcon").asLoader;
        label_name.text = role._szRoleName;
        // _byJob is cast to EnumJob for both the job name and the job icon.
        label_jobName.text = ToolManager.Instance.GetJobStrName((EnumJob)role._byJob);
        label_lv.text = role._wLevel.ToString();
        label_deleteTime.text = role._szDeleteTime;
        label_banEndTime.text = role._szExpireTime;
        icon_job.icon = ToolManager.Instance.GetJobIconUrl((EnumJob)role._byJob);
    }

    private void OnClickItem()
    {
        // Stores the chosen row in LoginModel as well as in the list's own selection.
        LoginModel.Instance.SetRecoverIndex(_uiMid.list_role.selectedIndex);
    }

    private void OnClickConfirm()
    {
        // selectedIndex is -1 when no row is selected.
        if(_uiMid.list_role.selectedIndex < 0)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("DelectRoleView_4");
            return;
        }
        RoleData role = _deleteRoleList[_uiMid.list_role.selectedIndex];
        if(role == null)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("DelectRoleView_4");
            return;
        }
        // With five or more live roles, recovery is refused with a tip. The role select screen
        // also has exactly five slots.
        if(LoginModel.Instance.GetRoleList().Count >= 5)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("DelectRoleView_5");
            return;
        }
        // The role is identified to the server by name only. The panel hides as soon as the
        // request is sent, without waiting for the reply.
        LoginModule.Instance.RecoverRoleReq(role._szRoleName);
        
        Hide();
    }

    private void OnClickCancel()
    {
        Hide();
    }

    private void OnRealDelete()
    {
        if(_uiMid.list_role.selectedIndex < 0)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("DelectRoleView_6");
            return;
        }
        RoleData role = _deleteRoleList[_uiMid.list_role.selectedIndex];
        if(role == null)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("DelectRoleView_6");
            return;
        }
        // Permanent deletion goes through a confirm dialog and is only requested from its
        // callback. selectedIndex is read when the dialog opens, together with the role.
        int index = _uiMid.list_role.selectedIndex;
        ToolManager.Instance.ShowCheck("", LanguageManager.Get("DelectRoleView_7"), () =>
        {
            // Sends the name, the row index read when the dialog opened, and the value 1.
            LoginModule.Instance.DeleteRoleReq(role._szRoleName, index, 1);
        });
    }

    public override void OnAddUIListener()
    {
        // UpdateView takes an optional object parameter so it can serve as this event's handler.
        EventCenter.Instance.AddListener(EventEnum.UILOGIN_ON_REFRESH_ROLE_DATA, UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        EventCenter.Instance.RemoveListener(EventEnum.UILOGIN_ON_REFRESH_ROLE_DATA, UpdateView);
    }
}
