/*
 * Lists the team invitations the player has received, using the MidTeamApplyPanel layout and
 * taking its data from TeamModel.BeInviteList. It follows the same render and refresh pattern as
 * the application list, with TeamBeInviteListChange rerunning UpdateView. It also listens for
 * TeamBeInviteOp so it can close once no invitations are left.
 */
using System.Collections.Generic;
using FairyGUI;

public class TeamBeInvitePanel : UIPanelBase {
    private MidTeamApplyPanel _midTeamApplyPanel;
    private Dictionary<GComponent, TeamBeInviteItem> _listApplyItem;

    public override void OnInitUIMid() {
        _midTeamApplyPanel = new MidTeamApplyPanel(view);
    }

    public override void OnCreate(object obj = null) {
        InitBtnClose(_midTeamApplyPanel.viewBg.GetChild("btnClose").asButton);
        _midTeamApplyPanel.btnClear.onClick.Set(OnClearList);
        _midTeamApplyPanel.listApply.itemRenderer = OnItemRender;
        _midTeamApplyPanel.listApply.SetVirtual();
        _midTeamApplyPanel.listApply.onClickItem.Set(OnClickItem);
        _listApplyItem = new Dictionary<GComponent, TeamBeInviteItem>();
    }

    private void OnItemRender(int index, GObject item) {
        var itemView = item as GComponent;
        if(null!= itemView)
        {
            // Each recycled item view gets one TeamBeInviteItem wrapper, which is created and
            // awakened on its first render only.
            if (!_listApplyItem.ContainsKey(itemView)) {
                _listApplyItem[itemView] = new TeamBeInviteItem();
                _listApplyItem[itemView].Awake(itemView,null);
            }

            var list = Singleton<TeamModel>.Instance.BeInviteList;
            if(null!= list)
            {
                // The item gets the first member of the invitation's MemberList along with the
                // whole invitation, so each entry needs at least one member.
                _listApplyItem[itemView].SetData(list[index].MemberList[0],list[index]);
                _listApplyItem[itemView].Show(0);
            }
        }
    }

    private void OnClickItem(EventContext context) {
    }

    public override void OnShow(int pageIdx, object obj = null) {
        UpdateView();
    }

    private void OnClearList() {
        Singleton<TeamModel>.Instance.ClearBeInvite();
    }

    private void UpdateView(object obj = null) {
        var applyList = Singleton<TeamModel>.Instance.BeInviteList;
        // Page 0 of cUi is the empty state and page 1 shows the list; a null or empty list gives
        // page 0 and zero items.
        if (null != applyList && applyList.Count > 0) {
            _midTeamApplyPanel.listApply.numItems = applyList.Count;
            _midTeamApplyPanel.cUi.selectedIndex = 1;
        } else {
            _midTeamApplyPanel.listApply.numItems = 0;
            _midTeamApplyPanel.cUi.selectedIndex = 0;
        }
    }

    public override void OnHide()
    {
    }
    
    /// <summary>
    /// When TeamBeInviteOp is broadcast, the panel closes only if no invitations remain.
    /// </summary>
    private void OnTeamBeInvite(object obj)
    {
        if (Singleton<TeamModel>.Instance.BeInviteList.Count == 0)
        {
            Hide();
        }
    }

    public override void OnAddUIListener() {
        AddListener(UIEventType.TeamBeInviteListChange, UpdateView);
        AddListener(UIEventType.TeamBeInviteOp, OnTeamBeInvite);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.TeamBeInviteListChange, UpdateView);
        RemoveListener(UIEventType.TeamBeInviteOp, OnTeamBeInvite);
    }
}
