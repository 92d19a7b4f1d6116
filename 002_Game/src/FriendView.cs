/*
 * Main friend panel holding two tabbed sub-pages and a shared chat area: recent and strangers at
 * index 0, best friends at index 1. OnCreate registers the pages with the page controller and
 * binds the first tab's red dot to ids 14 and 15, which is released in OnDestroy. Each show asks
 * FriendModel to send its list messages, shows the chat area and opens the requested page with the
 * passed object. FriendRecentlySubView uses that object to focus a player.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using LGame;
using Game;

public class FriendView : UIPanelBase
{
    private MidFriendView _midFriendView;
    private FriendChatView _comFriendChatView;
    public override void OnInitUIMid()
    {
        _midFriendView = new MidFriendView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_midFriendView.viewBg.GetChild("btnClose").asButton);

        InitPageController(_midFriendView.cUi);
        // Pages are keyed by their tab index. The keys added here are 0 and 1, and OnShow looks
        // pages up by pageIdx.
        dictPage.Add(0, new FriendRecentlySubView());
        dictPage.Add(1, new FriendBestFriendSubView());

        dictPage[0].Awake(0, _midFriendView.btnTab1, _midFriendView.viewRecently);
        dictPage[1].Awake(1, _midFriendView.btnTab2, _midFriendView.viewBest);

        _comFriendChatView = new FriendChatView();
        _comFriendChatView.Awake(_midFriendView.viewChat, this);
        RedManager.Instance.AddObjectBind(_midFriendView.btnTab1, new HashSet<int> { 14, 15 });
    }

    public override void OnDestroy()
    {
        RedManager.Instance.RemoveObjectBind(_midFriendView.btnTab1);
        base.OnDestroy();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        FriendModel.Instance.SendAllListMsg(true);
        _comFriendChatView.Show();
        dictPage[pageIdx].Show(0, obj);
    }

    void ChangePage()
    {

    }

    public override void OnHide()
    {
        _comFriendChatView.Hide();
        _comFriendChatView.UpdateView(null);
    }

    public override void OnEnable()
    {
    }
    public override void OnDisable()
    {
    }

    public override void OnAddUIListener()
    {
    }
    public override void OnRemoveUIListener()
    {
    }

}
