/*
 * Builds the HUD's two function-button menus, a fixed list and a collapsible right list toggled by
 * a switch button, each handled by a ComMenuPanelView. Function-open events are forwarded to both
 * panels, and the getters let other code find a button by function id.
 */
using FairyGUI;

public class RightMenuView : UIViewBase
{
    private GButton _btnSwitch;

    private ComMenuPanelView _comFixedMenu;
    private ComMenuPanelView _comRightMenu;

    public override void OnCreate(object obj = null)
    {
        _btnSwitch = view.GetChild("btnMenuSwitch").asButton;
        _btnSwitch.onClick.Add(OnClickSwitch);

        // Only the right menu gets the switch button; the fixed menu passes null.
        _comFixedMenu = new ComMenuPanelView(view.GetChild("listMenu").asList, EMenuPosType.Fixed, null);
        _comRightMenu = new ComMenuPanelView(view.GetChild("listMenuDown").asList, EMenuPosType.Right, _btnSwitch);
        UpdateMenus();
    }

    public override void OnDestroy()
    {
        _comFixedMenu.OnDestroy();
        _comRightMenu.OnDestroy();
        base.OnDestroy();
    }

    private void OnClickSwitch()
    {
        // The click is broadcast rather than handled here, so listeners elsewhere react to the
        // toggle.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickFunBtn, null);
    }

    private void OnFunOpenChange(object data)
    {
        EnumFunctionId id = (EnumFunctionId)data;
        _comFixedMenu.OnFunctionOpenChange(id);
        _comRightMenu.OnFunctionOpenChange(id);
    }

    private void UpdateMenus(object data = null)
    {
        // Runs at creation and again on OnInitFunOpen, rebuilding both panels' buttons.
        _comFixedMenu.UpdateBtns();
        _comRightMenu.UpdateBtns();
    }

    /// <summary>
    /// When the switch is selected and returnSwitch is true, callers get the switch button instead
    /// of a button inside the right menu.
    /// </summary>
    public GButton GetRightButton(EnumFunctionId funId, bool returnSwitch = true, bool deepChild = false)
    {
        if (_btnSwitch.selected && returnSwitch)
        {
            return _btnSwitch;
        }

        return _comRightMenu.GetButton(funId, deepChild);
    }

    public GButton GetStorageButton(EnumFunctionId funId, bool returnSwitch = true)
    {
        if (_btnSwitch.selected && returnSwitch)
        {
            return _btnSwitch;
        }

        // Looks only in the right menu, with the same switch rule as GetRightButton.
        return _comRightMenu.GetStorgeButton(funId);
    }

    public GButton GetFixButton(EnumFunctionId funId, bool returnSwitch = true, bool deepChild = false)
    {
        if (_btnSwitch.selected && returnSwitch)
        {
            return _btnSwitch;
        }

        return _comFixedMenu.GetButton(funId, deepChild);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        AddListener(UIEventType.OnInitFunOpen, UpdateMenus);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        RemoveListener(UIEventType.OnInitFunOpen, UpdateMenus);
    }
}
