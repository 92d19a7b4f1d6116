/*
 * Tabbed guild management panel whose five pages are kept in dictPage, keyed by their cUi
 * controller index. Show and OnPageChange both force page 4 while MapModel.IsKFMap is true, and
 * they refuse pages whose function is not open. Show hides the whole panel in that case, while a
 * tab click snaps back to the current page. The manage and build tabs are bound to red-dot types,
 * which are refreshed on each show and unbound on destroy. Leader changes, entering the guild-war
 * map and guild deletion close the panel after a short delay.
 */
using DG.Tweening;
using FairyGUI;

//公会详情
public class GuildMembersManagedPanel : UIPanelBase
{
    private MidGuildMembersManagedPanel _midGuildMembersManagedPanel;
    public override void OnInitUIMid()
    {
        _midGuildMembersManagedPanel = new MidGuildMembersManagedPanel(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_midGuildMembersManagedPanel.viewBg.GetChild("btnClose").asButton);
        InitMaskLayer();
        InitPageController(_midGuildMembersManagedPanel.cUi);
        // Keys are controller indices, not insertion order: 1 is members, 2 is manage.
        dictPage.Add(0, new GuildInfoPage());
        dictPage.Add(2, new GuildManagedPage());
        dictPage.Add(1, new MembersManagedPage());
        dictPage.Add(3, new GuildBuildPage());
        dictPage.Add(4,new GuildAllianceView());
        dictPage[0].Awake(0,_midGuildMembersManagedPanel.TabInfo,_midGuildMembersManagedPanel.GuildInfoPage);
        dictPage[2].Awake(2,_midGuildMembersManagedPanel.TabManage,_midGuildMembersManagedPanel.GuildManagedPage);
        dictPage[1].Awake(1,_midGuildMembersManagedPanel.TabMemberInfo,_midGuildMembersManagedPanel.MembersManagedPage);
        dictPage[3].Awake(3,_midGuildMembersManagedPanel.TabBuild,_midGuildMembersManagedPanel.GuildBuildPage);
        // Only the alliance page is given a function id at Awake.
        dictPage[4]
            .Awake(4, _midGuildMembersManagedPanel.TabAlliance, _midGuildMembersManagedPanel.GuildAllianceView, EnumFunctionId.GuildAlliance);
        InitMoneyBar(_midGuildMembersManagedPanel.moneyBar,new MoneyTypeInfo[] { Constant.MoneyType.GuildAoKeLaCoin, Constant.MoneyType.RadianceGuild, Constant.MoneyType.RadianceSelf, Constant.MoneyType.GuildBuild, Constant.MoneyType.GuildFund, Constant.MoneyType.Contribute });
        // The red-dot types 47 and 70 must match those in UpdateRed and OnDestroy.
        Singleton<RedManager>.Instance.AddObjectBind(_midGuildMembersManagedPanel.TabManage, 47);
        Singleton<RedManager>.Instance.AddObjectBind(_midGuildMembersManagedPanel.TabBuild, 70);
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_midGuildMembersManagedPanel.TabManage);
        Singleton<RedManager>.Instance.RemoveObjectBind(_midGuildMembersManagedPanel.TabBuild);
        base.OnDestroy();
    }

    public override void Show(int pageIdx, object obj = null)
    {
        if (null != view)
        {
            // Enabling and listener registration happen only when the panel goes from hidden to
            // visible, so repeated Show calls do not register listeners twice.
            if (!visible)
            {
                view.visible = true;
                visible = true;
                OnEnable();
                OnAddUIListener();
            }
            // On a map where IsKFMap is true, any requested page is replaced by page 4.
            if (pageIdx != 4 && Singleton<MapModel>.Instance.IsKFMap())
            {
                pageIdx = 4;
            }
            OnShow(pageIdx, obj);
        }

        if (dictPage.Count > 0)
        {
            foreach (var pair in dictPage)
            {
                pair.Value.UpdateTabState();
            }
            // pageIdx must be a dictPage key (0-4). If its function is closed, the panel hides
            // instead of opening on another page.
            if (!dictPage[pageIdx].IsFunOpen())
            {
                Hide();
                
                return;
            }

            curPageIdx = pageIdx;
            dictPage[pageIdx].Show(0, obj);
            ctPage.SetSelectedIndex(curPageIdx);
        }
        // Each dictImgBgs loader gets its stored url back on every show.
        foreach (var callback in dictImgBgs)
        {
            callback.Key.url = callback.Value;
        }

        moneyBar?.OnEnable();
    }
    
    public override void OnPageChange(EventContext context)
    {
        int pageIndex = ctPage.selectedIndex;
        // Tab changes are blocked in the same IsKFMap case: a tip is shown and the controller is
        // set back to 4.
        if (pageIndex != 4 && Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            ctPage.selectedIndex = 4;
            return;
        }
        if (!dictPage[pageIndex].IsFunOpen())
        {
            // For a closed function, the controller snaps back and curPageIdx keeps the current
            // page.
            ctPage.SetSelectedIndex(curPageIdx);
            return;
        }
        // The old page is hidden before curPageIdx moves, so the right page gets Hide.
        dictPage[curPageIdx].Hide();
        curPageIdx = pageIndex;
        dictPage[curPageIdx].Show(0, null);
    }
    
    public override void OnShow(int pageIdx, object obj = null)
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        UpdateRed();
    }
    #region 红点刷新
    private void UpdateRed()
    {
        Singleton<RedManager>.Instance.UpdateRedType(47);
        Singleton<RedManager>.Instance.UpdateRedType(70);
    }
    #endregion
    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }

    void ClosePanel(object obj = null)
    {
        // Hide runs 0.1 seconds later rather than inside the event handler.
        DOVirtual.DelayedCall(0.1f, Hide);
    }

    private void UpdateMoneyBar(object obj = null)
    {
        moneyBar.UpdateMoneyCount();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GuildMyGuildChiefChange,ClosePanel);
        AddListener(UIEventType.GuildGvgEnterMapChange,ClosePanel);
        AddListener(UIEventType.GuildMyGuildDelete,ClosePanel);
        AddListener(UIEventType.GuildMyGuildInfoChange,UpdateMoneyBar);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildMyGuildChiefChange,ClosePanel);
        RemoveListener(UIEventType.GuildGvgEnterMapChange,ClosePanel);
        RemoveListener(UIEventType.GuildMyGuildDelete,ClosePanel);
        RemoveListener(UIEventType.GuildMyGuildInfoChange,UpdateMoneyBar);
    }
}
