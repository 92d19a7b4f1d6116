/*
 * Character select screen. It shows five role slots whose order differs from the role list order,
 * tracks the selected role by its index in the role list, and enters the game with that role.
 * UpdateUI reloads the list from LoginModel and arms a per-frame check in OnUpdate. Once every
 * role agent has finished initializing, that check closes the loading screen and selects the last
 * logged-in role. Clicking a slot either selects its role or, for an empty slot, switches to role
 * creation.
 */
using DG.Tweening;
using LGame;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选角色界面
/// </summary>
public class SelectRoleView : UIPanelBase
{
    private MidSelectRoleView _uiMid;
    private List<RoleData> _listRoleData = new List<RoleData>();
    /// <summary>
    /// Set by UpdateUI and cleared by OnUpdate once all agents are ready, so the loading broadcast
    /// and auto-select happen once per refresh.
    /// </summary>
    private bool _isLoadingRole = false;

    private int _curSelectedIndex;// 对应实际的角色下标 0 1 2 3 4（Client List读取列表中的下标为3 1 0 2 4）职业按列表顺序(战沙道魔弓)
    public override void OnInitUIMid()
    {
        _uiMid = new MidSelectRoleView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnEnter.onClick.Set(OnClickEnter);
        _uiMid.listRoleName.itemRenderer = OnRenderListRoleNameItem;
        _uiMid.listRole.itemRenderer = OnRenderListRoleItem;
        _uiMid.listRole.onClickItem.Add(OnClickRole);
        _uiMid.btnDelete.onClick.Set(OnClickDelete);
        _uiMid.btnRecover.onClick.Set(OnClickRecover);
        _uiMid.btnBack.onClick.Set(OnClickBack);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        MonoSingleton<LoginModule>.Instance.isInEnter = false;
        UpdateUI();
        MonoSingleton<AudioManager>.Instance.PlayMusic("Audio/music/logo.ogg", 0f, true);
    }

    private void UpdateUI(object obj = null)
    {
        // obj arrives as a boxed bool when UpdateUI runs as the UILOGIN_ON_REFRESH_ROLE_DATA
        // handler. From OnShow it is null, which gives false.
        bool onLoadCallBack = false;    //判断是否为角色列表更新后回调
        if (obj != null)
        {
            onLoadCallBack = (bool)obj;
        }
        LoginModel.Instance.InitRoleList(onLoadCallBack);
        _isLoadingRole = true;
        _listRoleData = LoginModel.Instance.GetRoleList();
        // With no roles, _curSelectedIndex and the controller keep their previous values.
        if (_listRoleData.Count > 0)
        {
            _curSelectedIndex = 0;
            _uiMid.ctSelect.selectedIndex = LoginModel.Instance.GetUIIndexByRoleIndex(_curSelectedIndex);
        }
        // Both lists always have five items; the renderers hide slots that have no role.
        _uiMid.listRoleName.numItems = 5;
        _uiMid.listRole.numItems = 5;
    }

    public override void OnUpdate()
    {
        // 所有角色创建完成，关闭loading界面
        if (_isLoadingRole)
        {
            // Returns early while any agent is still loading, so this check repeats every frame
            // until all are ready.
            for (int i = 0, iMax = _listRoleData.Count; i < iMax; i++)
            {
                if (!_listRoleData[i].agent.isInitFinish)
                {
                    return;
                }
            }

            Logger.LogDebug("角色加载完成，关闭Loading界面");
            // With an empty role list the loop above does nothing, so loading closes at once.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(1.0f, 1.0f));
            _isLoadingRole = false;

            if (_listRoleData.Count > 0)
            {
                int roleIdx = 0;
                // Prefers the role whose name matches the saved "loginRoleName". If no name is
                // saved or none matches, the first role is used.
                string loginRoleName = PlayerPrefs.GetString("loginRoleName", "");
                if (loginRoleName != "")
                {
                    for (int i = 0; i < _listRoleData.Count; i++)
                    {
                        if (_listRoleData[i]._szRoleName == loginRoleName)
                        {
                            roleIdx = i;
                            break;
                        }
                    }
                }
                LoginModel.Instance.OnClickCharInSelect(roleIdx);
            }
        }
    }

    /// <summary>
    /// Maps a UI slot to a role list index, giving -1 outside 0 to 4. For example, the first role
    /// (index 0) sits in middle slot 2, and the fourth role (index 3) sits in slot 0.
    /// </summary>
    private int GetRoleIndexByUIIndex(int uiIndex)
    {
        int roleIndex = -1;
        if (uiIndex == 0)
        {
            roleIndex = 3;
        }
        else if (uiIndex == 1)
        {
            roleIndex = 1;
        }
        else if (uiIndex == 2)
        {
            roleIndex = 0;
        }
        else if (uiIndex == 3)
        {
            roleIndex = 2;
        }
        else if (uiIndex == 4)
        {
            roleIndex = 4;
        }
        return roleIndex;
    }

    private RoleData GetRoleDataByUIIndex(int uiIndex)
    {
        int roleIndex = GetRoleIndexByUIIndex(uiIndex);
        if (roleIndex < 0)
        {
            return null;
        }
        // Reads the role list from LoginModel, not the cached _listRoleData.
        List<RoleData> listData = LoginModel.Instance.GetRoleList();
        // A slot whose role index is at or beyond the role count yields null, which callers treat
        // as empty.
        if (roleIndex >= listData.Count)
        {
            return null;
        }
        return listData[roleIndex];
    }

    private void OnRenderListRoleNameItem(int index, FairyGUI.GObject obj)
    {
        FairyGUI.GComponent com = obj as FairyGUI.GComponent;
        RoleData roleData = GetRoleDataByUIIndex(index);
        if(roleData == null)
        {
            com.visible = false;
            return;
        }
        com.visible = true;
        FairyGUI.GLoader labJob = com.GetChild("iconJob") as FairyGUI.GLoader;
        FairyGUI.GTextField labName = com.GetChild("labName") as FairyGUI.GTextField;

        byte jobId = roleData._byJob;
        short roleLv = roleData._wLevel;
        // A level of zero or below is displayed as 1.
        if (roleLv <= 0)
        {
            roleLv = 1;
        }
        labName.text = string.Format("{0}({1})", roleData._szRoleName, LanguageManager.GetFormat("CommonLvShow", roleLv));
        labJob.icon = Constant.JobIconText[(EnumJob)jobId];
        // The selected role's name plate is raised to y = -160. The other plates alternate: even
        // slots sit at -60 and odd slots at 0.
        if(GetRoleIndexByUIIndex(index) == _curSelectedIndex)
        {
            com.y = -160.0f;
            return;
        }
        if(index % 2 == 0)
        {
            com.y = -60.0f;
            return;
        }
        com.y = 0;
    }

    private void OnRenderListRoleItem(int index, FairyGUI.GObject obj)
    {
        FairyGUI.GComponent com = obj as FairyGUI.GComponent;
        FairyGUI.GGroup groupCreate = com.GetChild("groupCreate").asGroup;
        int roleCount = LoginModel.Instance.GetRoleList().Count;
        int roleIndex = GetRoleIndexByUIIndex(index);
        // Shows slots that hold a role plus only the next free one. With 2 roles, slots 1 and 2
        // (indices 1 and 0) show roles, and slot 3 (index 2) shows the create group. Slots 0 and 4
        // (indices 3 and 4) are hidden.
        if (roleIndex > roleCount)
        {
            com.visible = false;
            return;
        }
        com.visible = true;
        if (roleIndex == roleCount)
        {
            groupCreate.visible = true;
            return;
        }
        groupCreate.visible = false;
    }

    private void OnClickRole(FairyGUI.EventContext eventContext)
    {
        FairyGUI.GObject obj = eventContext.data as FairyGUI.GObject;
        int clickIndex = _uiMid.listRole.GetChildIndex(obj);
        // An empty slot clears the current selection, removes all characters and opens role
        // creation.
        if (GetRoleDataByUIIndex(clickIndex) == null)
        {
            LoginModel.Instance.ClearSelectChar();
            MonoSingleton<CharManager>.Instance.RemoveAll(false, false);
            LoginModel.Instance.EnterCreateRole();
            return;
        }
        // The selection is handed to LoginModel by role index. _curSelectedIndex itself changes
        // only in UpdateUI and OnUpdateSelectJobIndex.
        LoginModel.Instance.OnClickCharInSelect(GetRoleIndexByUIIndex(clickIndex));
    }

    public void OnClickEnter()
    {
        if (LoginModel.Instance.GetRoleList().Count == 0)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("SelectRoleView_1");
            return;
        }
        RoleData roleData = LoginModel.Instance.GetRoleData(_curSelectedIndex);
        if(roleData == null)
        {
            return;
        }
        Entity entity = LoginModel.Instance.GetEntity(_curSelectedIndex);
        if (entity == null)
        {
            return;
        }
        // Locks UI input for up to 10 seconds and marks the login as entering; OnShow clears that
        // flag again.
        MonoSingleton<UIMgr>.Instance.ShowUILockMask("EnterGame", 10f);
        MonoSingleton<LoginModule>.Instance.isInEnter = true;
        entity.GetComponent<ComMove>(true, null).StopMove(false, false, false);
        // The select request is sent from the action callback, delayed by the time the callback
        // passes in, so the animation plays before the request goes out.
        entity.GetComponent<ComActionPlayer>(false, null)?.PlayActionByPriority(EnumActionType.SelectRole, WrapMode.Clamp, false, 1, 1f, 0, "", (time) =>
        {
            Singleton<TimeManager>.Instance.DelayDoByTime(time, () =>
            {
                MonoSingleton<LoginModule>.Instance.SelectRoleReq(roleData._szRoleName);
            });
        }, false);

        // The proto recorder starts only in developer record mode.
        if(DeveloperMode.isWriteRecord)
        {
            ProtoRecorder.Init();
        }
    }

    public void OnClickDelete()
    {
        RoleData roleData = LoginModel.Instance.GetRoleData(_curSelectedIndex);
        if(roleData != null)
        {
            // Passes both the role index and the role data to the delete panel.
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DeleteRoleView, 0, false, new ParamDeleteRoleView(_curSelectedIndex, roleData));
        }
        else
        {
            Debug.Log("此角色数据异常");
        }
    }

    public void OnClickRecover()
    {
        List<RoleData> listDeleteRoleData = LoginModel.Instance.GetDeleteRoleList();
        // Opens the recover panel only when LoginModel has deleted roles; otherwise it shows a
        // tip.
        if (listDeleteRoleData != null && listDeleteRoleData.Count > 0)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RecoverRoleView);
            return;
        }
        ToolManager.Instance.ShowTipLineByLanguageId("DelectRoleView_3");
    }

    public void OnClickBack()
    {
        // Closes the hall connection before returning to the login panel.
        MonoSingleton<HallConnector>.Instance.Close();
        Hide();
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LoginView);
    }

    public void OnUpdateSelectJobIndex(object param)
    {
        Logger.Log("OnUpdateSelectJobIndex");
        if (param != null)
        {
            // param must be a boxed int role index. Resetting numItems re-renders the name plates,
            // so the raised plate follows the new selection.
            _curSelectedIndex = (int)param;
            _uiMid.ctSelect.selectedIndex = LoginModel.Instance.GetUIIndexByRoleIndex(_curSelectedIndex);
            _uiMid.listRoleName.numItems = 5;
        }
    }
    
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.UpdateSelectRoleIndex, OnUpdateSelectJobIndex);
        EventCenter.Instance.AddListener(EventEnum.UILOGIN_ON_REFRESH_ROLE_DATA, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UpdateSelectRoleIndex, OnUpdateSelectJobIndex);
        EventCenter.Instance.RemoveListener(EventEnum.UILOGIN_ON_REFRESH_ROLE_DATA, UpdateUI);
    }
}
