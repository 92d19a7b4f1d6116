/*
 * Hosts the riding window: a masked panel with a close button and two tab pages, development at
 * index 0 and book at index 1, switched by ctPage. OnCreate creates and wakes both sub-views with
 * their tab buttons and binds red-dot ids to the tabs; OnDestroy removes those bindings before the
 * base teardown, and OnShow always opens on page 0.
 */
using System.Collections.Generic;
using FairyGUI;

public class RidingMainView : UIPanelBase
{
    private MidRidingMainView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidRidingMainView(view);
        // ctPage is handed to the base before OnCreate fills dictPage with the pages it switches.
        InitPageController(_uiMid.ctPage);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        GButton btnClose = _uiMid.comBg.GetChild("btnClose") as GButton;
        InitBtnClose(btnClose);
        
        dictPage.Add(0, new RidingDevelopmentSubView()); //坐骑 开发子界面
        dictPage.Add(1, new RidingBookSubView()); //坐骑 图鉴子界面
        
        dictPage[0].Awake(0, _uiMid.list_tab.GetChild("tabDevelopment").asButton, _uiMid.ridingDevelopmentSubView, EnumFunctionId.Riding, this);
        dictPage[1].Awake(1, _uiMid.list_tab.GetChild("tabBook").asButton, _uiMid.ridingBookSubView, EnumFunctionId.RidingBook, this);

        // The development tab follows red-dot id 86; the book tab follows ids 87 and 86.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabDevelopment").asButton, new HashSet<int>() { 86 });
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabBook").asButton, new HashSet<int>() { 87, 86 }); 
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabDevelopment").asButton);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabBook").asButton);
        // Bindings are removed before the base teardown runs.
        base.OnDestroy();
    }

    public override void OnAddUIListener()
    {

    }

    public override void OnRemoveUIListener()
    {

    }

    public override void OnShow(object obj = null)
    {
        _uiMid.ctPage.selectedIndex = 0;
    }

    public override void OnEnable()
    {

    }

    public override void OnHide()
    {

    }

    public override void OnDisable()
    {

    }
}
