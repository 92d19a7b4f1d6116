/*
 * Wardrobe panel host. It builds the shared background and mask, hooks the ctype controller
 * through InitPageController, and registers a WardrobeView as the only page in dictPage. Showing
 * the panel refreshes dress data, then selects the requested page index. Each panel update is
 * forwarded to the wardrobe view.
 */
using FairyGUI;

public class WardrobePanel : UIPanelBase
{
    MidWardrobePanel _uiMid;
    CommmonBgCom _comBg;
    EnumPageType _pageType;
    WardrobeView _wardrobeView;

    public override void OnInitUIMid()
    {
        _uiMid = new MidWardrobePanel(view);
    }

    public override void OnCreate(object obj = null)
    {
        _comBg = _uiMid.comBg as CommmonBgCom;
        _comBg.Init(this, "");

        InitMaskLayer();

        InitPageController(_uiMid.ctype);

        _wardrobeView = new WardrobeView();
        dictPage.Add((int)EnumPageType.Wardrobe, _wardrobeView);

        dictPage[(int)EnumPageType.Wardrobe].Awake((int)EnumPageType.Wardrobe, _uiMid.list_tab.GetChild("tabWardrobe").asButton, _uiMid.Wardrobe, EnumFunctionId.Wardobe);

        //注册红点
        RedManager.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabWardrobe").asButton, new System.Collections.Generic.HashSet<int>() { 35, 36 });
    }

    public override void OnDestroy()
    {
        RedManager.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabWardrobe").asButton);
        base.OnDestroy();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        WardrobeModel.Instance.DoRefreshItemDress();

        _uiMid.ctype.selectedIndex = pageIdx;
    }

    public override void OnHide()
    {
    }

    public override void OnUpdate()
    {
        _wardrobeView.OnUpdate();
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }
    #region 界面相关
    enum EnumPageType
    {
        /// <summary>
        /// Wardrobe is 0 and Magic is 1; only Wardrobe has a page added to dictPage.
        /// </summary>
        Wardrobe,
        Magic,
    }
    #endregion


}
