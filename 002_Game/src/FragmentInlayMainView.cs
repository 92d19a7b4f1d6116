/*
 * Top-level fragment inlay window that hosts sub-pages under ctrlPage, stored in dictPage under
 * keys 0, 1 and 2. Page 1 is created only when its function is open, and its tab is hidden
 * otherwise. A red-dot binding on the tabAddSub button is added on create and removed on destroy,
 * before the base teardown runs. The tips button picks a help entry from the current page index,
 * and each show sets the money bar to the two fragment currencies.
 */
using FairyGUI;
using System.Collections.Generic;
using Game;

public class FragmentInlayMainView : UIPanelBase
{
    MidFragmentInlayMainView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlayMainView(view);
        InitPageController(_uiMid.ctrlPage);
    }

    public override void OnCreate(object obj = null)
    {
        this.InitMoneyBar(_uiMid.comMoneyBar);
        InitMaskLayer();
        _uiMid.btnTips.onClick.Set(OnClickBtnTips);
        var btnClose = _uiMid.comBg.GetChild("btnClose") as GButton;
        InitBtnClose(btnClose);

        // Each page is added to dictPage before Awake so dictPage[key] exists for the call; the
        // key matches the ctrlPage index that the tips button checks.
        dictPage.Add(0, new FragmentInlayAddSubView());
        dictPage[0].Awake(0, _uiMid.listTab.GetChild("tabAddSub").asButton, _uiMid.FragmentInlayAddSubView, EnumFunctionId.FragmentInlayAdd, this);

        if (FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.FragmentInlaySyn))
        {
            _uiMid.listTab.GetChild("tabSynSub").visible = true;
            dictPage.Add(1, new FragmentInlaySynSubView());
            dictPage[1].Awake(1, _uiMid.listTab.GetChild("tabSynSub").asButton, _uiMid.FragmentInlaySynSubView, EnumFunctionId.FragmentInlaySyn, this);
        }
        else
        {
            _uiMid.listTab.GetChild("tabSynSub").visible = false;
        }

        dictPage.Add(2, new FragmentInlayBagSubView());
        dictPage[2].Awake(2, _uiMid.listTab.GetChild("tabAddSub").asButton, _uiMid.FragmentInlayBagSubView, EnumFunctionId.None, this);

        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.listTab.GetChild("tabAddSub").asButton, new HashSet<int>() { 97 });
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.listTab.GetChild("tabAddSub").asButton);
        base.OnDestroy();
    }

    void OnClickBtnTips(EventContext context)
    {
        // Page indexes 0, 1 and 2 map to Fragment_text1, Fragment_text2 and Fragment_text3; any
        // other page shows no help.
        if (_uiMid.ctrlPage.selectedIndex == 0)
        {
            ToolManager.Instance.ShowInterfaceHelpById("Fragment_text1");
        }
        else if (_uiMid.ctrlPage.selectedIndex == 1)
        {
            ToolManager.Instance.ShowInterfaceHelpById("Fragment_text2");
        }
        else if (_uiMid.ctrlPage.selectedIndex == 2)
        {
            ToolManager.Instance.ShowInterfaceHelpById("Fragment_text3");
        }
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }

    public override void OnShow(object obj = null)
    {
        InitMoneyBar();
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

    private void InitMoneyBar()
    {
        moneyBar.SetMoneyTypes(Constant.MoneyType.FragmentInlayPerforator, Constant.MoneyType.FragmentInlayDetacher);
    }
}
