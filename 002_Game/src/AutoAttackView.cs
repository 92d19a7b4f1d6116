

/// <summary>
/// A panel with tab pages for auto-attack settings: pages 0 and 1 are always built, while pages 2
/// and 3 exist only when the model's pick and quick flags are set at creation. Each page is
/// awakened with its own tab and info view. The item tab is registered with RedManager in OnCreate
/// and unregistered in OnDestroy, and showing or hiding the panel plays the window open/close
/// sound.
/// </summary>
public class AutoAttackView : UIPanelBase
{
    private MidAutoAttackView _uiMid;
    private CommmonBgCom2 _commmonBgCom;
    public override void OnInitUIMid()
    {
        _uiMid = new MidAutoAttackView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitPageController(_uiMid.type);
       
        _commmonBgCom = _uiMid.viewBg as CommmonBgCom2;
        _commmonBgCom.Init(this, "");
        dictPage.Add(0, new AutoAttackAttackSubView());
        dictPage.Add(1, new AutoAttackItemSubView());
        if(Singleton<AutoAttackModel>.Instance.isOpenPick)
        dictPage.Add(2, new AutoAttackPickSubView());
        if (Singleton<AutoAttackModel>.Instance.isOpenQuick)
            dictPage.Add(3, new AutoAttackQuickSubView());
        dictPage[0].Awake(0, _uiMid.tabAttack, _uiMid.attackInfo, EnumFunctionId.None, null);
        dictPage[1].Awake(1, _uiMid.tabItem, _uiMid.itemInfo, EnumFunctionId.None, null);
        // Same flags as the adds above, so no page is awakened unless it was added.
        if (Singleton<AutoAttackModel>.Instance.isOpenPick)
        {
            dictPage[2].Awake(2, _uiMid.tabPick, _uiMid.pickInfo, EnumFunctionId.None, null);
        }
        if (Singleton<AutoAttackModel>.Instance.isOpenQuick)
        {
            dictPage[3].Awake(3, _uiMid.tabQuick, _uiMid.quickInfo, EnumFunctionId.None, null);
        }

        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.tabItem, 48, 0f, 0f);
    }
    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.tabItem, null);
        base.OnDestroy();
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateUI();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }
    public void UpdateUI(object obj = null)
    {

    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }
}
