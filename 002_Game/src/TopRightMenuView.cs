/*
 * Runs the top-right menu switch over a ComMenuPanelView list. The switch is visible only while
 * the panel reports IsOpen, and every change to its selected state is broadcast as
 * OnClickTopRightSwitch. The time of the last click that selected it is stored, and lock-target
 * events use it to clear the selection: during auto-fight only 30 seconds after that click,
 * otherwise whenever a lock target exists.
 */
using FairyGUI;
using UnityEngine;


public class TopRightMenuView : UIViewBase
{
    private GButton _btnSwitch;
    private ComMenuPanelView _comMenu;
    /// <summary>
    /// Time.time of the last click that left the switch selected. A click that deselects sets it to
    /// 0, so the auto-fight check passes once the game has run for 30 seconds.
    /// </summary>
    private float _lastClickTime = 0f;
    public Controller _ctHide;
    public override void OnCreate(object obj = null)
    {
        _btnSwitch = view.GetChild("btnSwitch").asButton;
        _btnSwitch.onClick.Add(OnClickSwitch);

        // The panel must exist before UpdateMenus, which reads it.
        _comMenu = new ComMenuPanelView(view.GetChild("objMenu").asCom.GetChild("listMenu").asList, EMenuPosType.Top, _btnSwitch);

        UpdateMenus(null);

        // The first selection depends only on the map being normal; UpdateSwitch also excludes
        // territory maps.
        _btnSwitch.selected = Singleton<MapModel>.Instance.IsNormalMap();

        _ctHide = view.GetController("ctHide");
    }
    public override void OnDestroy()
    {
        _comMenu.OnDestroy();
        base.OnDestroy();
    }
    private void OnClickSwitch()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickFunBtn);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickTopRightSwitch, _btnSwitch.selected);
        if (_btnSwitch.selected)
        {
            _lastClickTime = UnityEngine.Time.time;
            return;
        }
        _lastClickTime = 0;
    }
    private void OnFunOpenChange(object data)
    {
        EnumFunctionId funId = (EnumFunctionId)data;
        _comMenu.OnFunctionOpenChange(funId);
        // Visibility is computed again after every function unlock, because the panel may now have
        // open entries.
        _btnSwitch.visible = _comMenu.IsOpen();
    }
    private void UpdateMenus(object data)
    {
        _comMenu.UpdateBtns();
        _btnSwitch.visible = _comMenu.IsOpen();
    }

    public void UpdateSwitch()
    {
        _btnSwitch.selected = Singleton<MapModel>.Instance.IsNormalMap() && !Singleton<MapModel>.Instance.IsTerriMap;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickTopRightSwitch, _btnSwitch.selected);
    }

    private void OnUpdateLockTarget(object obj)
    {
        var target = MonoSingleton<AIManager>.Instance.GetLockTarget();
        if (MonoSingleton<AIManager>.Instance.IsAutoFighting())
        {
            // For example, a click that selects the switch at 100 s keeps it selected at 120 s and
            // clears it at 131 s.
            if (UnityEngine.Time.time - _lastClickTime >= 30f)
            {
                _btnSwitch.selected = false;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickTopRightSwitch, _btnSwitch.selected);
            }
        }
        else if (target != null)
        {
            _btnSwitch.selected = false;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickTopRightSwitch, _btnSwitch.selected);
        }
    }

    public bool GetIsTopRightBtnShow()
    {
        // False before OnCreate has built the switch.
        if (_btnSwitch == null)
        {
            return false;
        }

        return _btnSwitch.selected;
    }

    public GButton GetButton(EnumFunctionId funId, bool returnSwitch = true, bool deepChild = false)
    {
        // While the switch is selected and returnSwitch is true, callers get the switch itself
        // rather than the function button.
        if (_btnSwitch.selected && returnSwitch)
        {
            return _btnSwitch;
        }

        return _comMenu.GetButton(funId, deepChild);
    }

    public GButton GetStorageButton(EnumFunctionId funId, bool returnSwitch = true)
    {
        if (_btnSwitch.selected && returnSwitch)
        {
            return _btnSwitch;
        }

        return _comMenu.GetStorgeButton(funId);
    }

    public ComMenuView GetComMenuView(EnumFunctionId funId, bool returnSwitch = true)
    {
        return _comMenu.GetComMenuView(funId);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        AddListener(UIEventType.OnInitFunOpen, UpdateMenus);
        // Lock-target changes come through EventCenter, not the UI listener list, and are removed
        // the same way.
        Singleton<EventCenter>.Instance.AddListener(EventEnum.Battle_Update_LockTarget, OnUpdateLockTarget);
        AddListener(UIEventType.FirstCharge, UpdateMenus);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        RemoveListener(UIEventType.OnInitFunOpen, UpdateMenus);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.Battle_Update_LockTarget, OnUpdateLockTarget);
        RemoveListener(UIEventType.FirstCharge, UpdateMenus);
    }
}
