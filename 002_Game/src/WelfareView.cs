/*
 * A tabbed welfare window whose page controller shows one child panel at a time. Each page change
 * hides the current child, then shows a cached panel for the new page or creates one
 * asynchronously through UIMgr from mPanelDict and adds it to the container. _pendingPages blocks
 * a second create for a page still loading, and the callback shows the panel only if that page is
 * still selected. OnShow sets tab visibility from function-open checks before selecting the
 * requested page, and hiding the window hides the current child too.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class WelfareView : UIPanelBase
{
    private MidWelfareView _welfare;

    private GButton m_btnClose;
    private Controller m_page;
    private GComponent m_panelContanier;
    private GList _tagList;

    // 页面
    public enum PageType
    {
        Default = -1, // 默认
        Sign = 0, // 签到
        Online = 1, // 在线
        Level = 2, // 等级
        WeChat = 3, // 微信好友
        PointsGift = 4, // 积分礼包
        BindPhone = 5, // 绑定手机号
    }

    /// <summary>
    /// Every page the controller can select needs an entry here, because OnPageCtrlChange indexes
    /// the dictionary directly.
    /// </summary>
    private Dictionary<int, UIPanelType> mPanelDict = new Dictionary<int, UIPanelType>
    {
        {(int)PageType.Sign, UIDefine.SignView},
        {(int)PageType.Online, UIDefine.OnlineRewardView},
        {(int)PageType.Level, UIDefine.LevelRewardView},
        {(int)PageType.WeChat, UIDefine.WeChatView},
        {(int)PageType.PointsGift, UIDefine.PointGiftView},
        {(int)PageType.BindPhone, UIDefine.WelfareBindPhoneView},
    };

    private Dictionary<PageType, UIPanelBase> _dictSubView = new Dictionary<PageType, UIPanelBase>();
    private PageType _curPage = PageType.Default;
    private HashSet<PageType> _pendingPages = new HashSet<PageType>();
    
    public override void OnInitUIMid()
    {
        _welfare = new MidWelfareView(view);
        m_btnClose = _welfare.Welfare.GetChild("btnClose").asButton;
        m_page = _welfare.Welfare.GetController("page");
        m_panelContanier = _welfare.Welfare.GetChild("panelContanier").asCom;

        _tagList = _welfare.Welfare.GetChild("tagList").asList;
    }
    
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(m_btnClose);

        m_page.onChanged.Set(OnPageCtrlChange);
    }
    
    private void OnPageCtrlChange()
    {
        if (_curPage != PageType.Default)
        {
            if (_dictSubView.ContainsKey(_curPage))
            {
                _dictSubView[_curPage].Hide();
            }
        }

        // The controller index is cast straight to PageType, so the tab order must match the enum
        // values: index 3 is WeChat.
        _curPage = (PageType) m_page.selectedIndex;
        
        if (_dictSubView.ContainsKey(_curPage))
        {
            var uiPl = _dictSubView[_curPage];
            // A destroyed panel is dropped from the cache and falls through to be created again.
            if (uiPl.isDestroy)
            {
                _dictSubView.Remove(_curPage);
            }
            else
            {
                uiPl.Show();        
                return;
            }
        }

        // 未创建界面 显示
        var page = _curPage;
        // Add returns false while the page is already loading; the earlier callback will add it.
        if (!_pendingPages.Add(page))
            return;
        MonoSingleton<UIMgr>.Instance.CreatePanel(mPanelDict[(int)page], (uiPanel) =>
        {
            _pendingPages.Remove(page);
            _dictSubView.Add(page, uiPanel);
            m_panelContanier.AddChild(uiPanel.view);
            uiPanel.view.scale = Vector3.one;
            // If the page changed during loading, the late panel arrives hidden. Example: select
            // Sign, then Level before Sign loads, and Sign is added hidden.
            if (_curPage == page)
                uiPanel.Show();
            else
                uiPanel.Hide();
        });
    }
    
    public override void OnShow(int pageIdx, object obj = null)
    {
        // Online and Level are always hidden here. Only a hidden WeChat falls back to Sign, so a
        // closed PointGift or bindPhone page index is still selected.
        _tagList.GetChild("Online").visible = false;
        _tagList.GetChild("Level").visible = false;

        _tagList.GetChild("WeChat").visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WeChat, false);
        _tagList.GetChild("PointGift").visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WeChatPointGift, false);
        _tagList.GetChild("bindPhone").visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.BindPhone, false);
        
        // 未开启微信好友跳转到签到
        if (!_tagList.GetChild("WeChat").visible && pageIdx == (int) PageType.WeChat)
            pageIdx = (int)PageType.Sign;
        
        // Setting the same index raises no onChanged, so the handler is called directly to re-show
        // the page after the window was hidden.
        if(m_page.selectedIndex == pageIdx)
            OnPageCtrlChange();
        else
            m_page.selectedIndex = pageIdx;
        
        _welfare.bigger.Play();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        // 关闭时当前页也隐藏，它的事件监听随之移除；再打开时 OnPageCtrlChange 重新显示它
        if (_dictSubView.TryGetValue(_curPage, out UIPanelBase subView))
        {
            subView.Hide();
        }
    }

    public override void OnAddUIListener()
    {
        // Binds three tab components to RedManager under fixed ids; OnRemoveUIListener unbinds the
        // same three.
        Singleton<RedManager>.Instance.AddObjectBind(_tagList.GetChild("WeChat").asCom, 68);
        Singleton<RedManager>.Instance.AddObjectBind(_tagList.GetChild("btnSign").asCom, 71);
        Singleton<RedManager>.Instance.AddObjectBind(_tagList.GetChild("PointGift").asCom, 69);
    }

    public override void OnRemoveUIListener()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_tagList.GetChild("WeChat").asCom, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(_tagList.GetChild("btnSign").asCom, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(_tagList.GetChild("PointGift").asCom, null);
    }
}
