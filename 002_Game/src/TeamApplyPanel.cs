/*
 * Lists pending applications to the player's team in a virtual list backed by
 * TeamModel.GetApplyList. UpdateView sets the list size from that list's count and switches the
 * cUi controller between its empty page 0 and its list page 1. The renderer then reads the same
 * model list by index, so the count and the data match only while both come from the model. Each
 * broadcast of TeamApplyListChange reruns UpdateView.
 */
using System.Collections.Generic;
using FairyGUI;

public class TeamApplyPanel : UIPanelBase {
    private MidTeamApplyPanel _midTeamApplyPanel;
    private Dictionary<GComponent, TeamApplyItem> _listApplyItem;

    public override void OnInitUIMid() {
        _midTeamApplyPanel = new MidTeamApplyPanel(view);
    }

    public override void OnCreate(object obj = null) {
        InitBtnClose(_midTeamApplyPanel.viewBg.GetChild("btnClose").asButton);
        _midTeamApplyPanel.btnClear.onClick.Set(OnClearList);
        _midTeamApplyPanel.listApply.itemRenderer = OnItemRender;
        _midTeamApplyPanel.listApply.SetVirtual();
        _midTeamApplyPanel.listApply.onClickItem.Set(OnClickItem);
        _listApplyItem = new Dictionary<GComponent, TeamApplyItem>();
    }

    private void OnItemRender(int index, GObject item) {
        var itemView = item as GComponent;
        if(null!= itemView)
        {
            // A virtual list recycles item views, so each GComponent gets one TeamApplyItem
            // wrapper on its first render and keeps it; later renders only pass it new data.
            if (!_listApplyItem.ContainsKey(itemView)) {
                _listApplyItem[itemView] = new TeamApplyItem();
                _listApplyItem[itemView].Awake(itemView,null);
            }

            var applyList = Singleton<TeamModel>.Instance.GetApplyList();
            if(null!= applyList)
            {
                _listApplyItem[itemView].SetData(applyList[index]);
                _listApplyItem[itemView].Show(0);
            }
        }
    }

    private void OnClickItem(EventContext context) {
    }

    public override void OnShow(int pageIdx, object obj = null) {
        UpdateView();
    }

    /// <summary>
    /// This only asks the model to clear; the list is redrawn when TeamApplyListChange reaches
    /// UpdateView.
    /// </summary>
    private void OnClearList() {
        Singleton<TeamModel>.Instance.ClearApply();
    }

    private void UpdateView(object obj = null) {
        var applyList = Singleton<TeamModel>.Instance.GetApplyList();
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

    public override void OnAddUIListener() {
        AddListener(UIEventType.TeamApplyListChange, UpdateView);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.TeamApplyListChange, UpdateView);
    }
}
