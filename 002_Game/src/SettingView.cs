/// <summary>
/// 系统设置界面
/// </summary>
public class SettingView : UIPanelBase {

    #region Data
    /// <summary>
    /// Mid wrapper built in OnInitUIMid, which must run before OnCreate reads it.
    /// </summary>
    private MidSettingView _uiMid;
    #endregion

    #region InitUI
    // 构建mid
    public override void OnInitUIMid()
    {
        _uiMid = new MidSettingView(view);
    }
    // 创建 panel
    public override void OnCreate(object obj = null)
    {
        //初始化节点
        InitMaskLayer();
        // The close button is taken from inside panelbg, not from the root.
        InitBtnClose(_uiMid.panelbg.GetChild("btnClose") as FairyGUI.GButton);
        
        InitPageController(_uiMid.ctPage);
        // Page keys 0 to 2 must match the ctPage indices, since OnShow picks a page by setting
        // selectedIndex; each sub view is woken with its tab button and content view.
        dictPage.Add(0,new SettingBaseSubView());
        dictPage.Add(1,new SettingSoundSubView());
        dictPage.Add(2,new SettingQualitySubView());
        dictPage[0].Awake(0,_uiMid.tabInfo,_uiMid.viewBase);
        dictPage[1].Awake(1,_uiMid.tabSound,_uiMid.viewSound);
        dictPage[2].Awake(2,_uiMid.tabQuality,_uiMid.viewQuality);

    }
    #endregion

    #region Callback
    public override void OnShow(int pageIdx, object obj = null)
    {
        // The same open/close sound plays on both show and hide.
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        _uiMid.ctPage.selectedIndex = pageIdx;
    }
    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        
    }

    #endregion

}
