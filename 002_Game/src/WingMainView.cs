/*
 * Hosts the wing main panel and its six tab sub-pages. Each page object is created, stored in
 * dictPage under its EWingPageType value, and then woken with its tab button, view component,
 * function id and this panel as owner. Five tab buttons are bound to red-dot id sets on create and
 * unbound on destroy. Every show starts on the development page.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

/// <summary>
/// 天赐翅膀主界面
/// </summary>
public class WingMainView : UIPanelBase
{
    private MidWingMainView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidWingMainView(view);
        // Passing the page controller to the base class lets tab selection switch between the
        // pages registered in dictPage.
        InitPageController(_uiMid.ctPage);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        GButton btnClose = _uiMid.comBg.GetChild("btnClose") as GButton;
        InitBtnClose(btnClose);

        // Pages must be added before the Awake calls below, which look them up by the same keys;
        // the luster page here is WingLusterView.
        dictPage.Add((int)EWingPageType.PageDevelopment, new WingDevelopmentSubView());
        dictPage.Add((int)EWingPageType.PageSkill, new WingSkillTreeView());
        dictPage.Add((int)EWingPageType.PageBook, new WingBookSubView());
        dictPage.Add((int)EWingPageType.PageLuster, new WingLusterView());//第1个升星
        dictPage.Add((int)EWingPageType.PageResonance, new WingPosResonanceSubView());//共鸣
        dictPage.Add((int)EWingPageType.PageUpStar, new WingPosUpStarSubView());//第2个升星

        // Development and book pass EnumFunctionId.None, while the other four pass their own
        // function ids.
        dictPage[(int)EWingPageType.PageDevelopment].Awake((int)EWingPageType.PageDevelopment, _uiMid.list_tab.GetChild("tabDevelopment").asButton, _uiMid.wingDevelopmentSubView, EnumFunctionId.None, this);
        dictPage[(int)EWingPageType.PageSkill].Awake((int)EWingPageType.PageSkill, _uiMid.list_tab.GetChild("tabskill").asButton, _uiMid.tabSkillCom, EnumFunctionId.WingSkill, this);
        dictPage[(int)EWingPageType.PageBook].Awake((int)EWingPageType.PageBook, _uiMid.list_tab.GetChild("tabBook").asButton, _uiMid.wingBookSubView, EnumFunctionId.None, this);
        dictPage[(int)EWingPageType.PageLuster].Awake((int)EWingPageType.PageLuster, _uiMid.list_tab.GetChild("tabLuster").asButton, _uiMid.wingLusterSubView, EnumFunctionId.WingLuster, this);
        dictPage[(int)EWingPageType.PageResonance].Awake((int)EWingPageType.PageResonance, _uiMid.list_tab.GetChild("tabPosResonance").asButton, _uiMid.wingPosResonanceView, EnumFunctionId.WingPosResonance, this);
        dictPage[(int)EWingPageType.PageUpStar].Awake((int)EWingPageType.PageUpStar, _uiMid.list_tab.GetChild("tabPosUpStar").asButton, _uiMid.wingPosUpstarSubView, EnumFunctionId.WingPosUpStar, this);

        //红点处理
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabDevelopment").asButton, new HashSet<int> { 109 }, 0, 0);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabBook").asButton, new HashSet<int> { 110, 109 }, 0, 0);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabLuster").asButton, new HashSet<int> { 111 }, 0, 0);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabPosResonance").asButton, new HashSet<int> { 112 }, 0, 0);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabPosUpStar").asButton, new HashSet<int> { 113 }, 0, 0);
    }

    public override void OnDestroy()
    {
        // Unbinds the same five tabs bound in OnCreate before the base class tears down the panel.
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabDevelopment").asButton, null);
        Singleton<RedManager>.Instance.RemoveObjectBind((_uiMid.list_tab.GetChild("tabBook").asButton), null);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabLuster").asButton, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabPosResonance").asButton, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabPosUpStar").asButton, null);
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
        // Whatever obj is passed, the panel always opens on the development page.
        _uiMid.ctPage.selectedIndex = (int)EWingPageType.PageDevelopment;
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
