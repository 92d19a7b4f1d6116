/*
 * Lets the player pick one reward item from the current season stage's hanging-reward table and
 * then claim it through a season privilege request. The ctState controller drives the flow. State
 * 0 is the claim view; OnClickSelect rebuilds the candidate list and moves to state 1; SelectItem
 * stores the picked item and moves to state 2. The confirm button picks in state 1 and sends the
 * claim in any other state. The chosen item id and count stay in fields across OnShow calls, and
 * UpdateUI reruns whenever OnSeasonPrivilegeInfo fires.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

public class SeasonPrivilegeACView : UIPanelBase
{
    List<ItemInfo> _itemList = new List<ItemInfo>();
    /// <summary>
    /// Index into _itemList of the last clicked row, with -1 meaning nothing picked; each row
    /// carries its index in btn.data so the click handler can recover it.
    /// </summary>
    int _clickIndex = -1;
    private CommonItemCom curItem;

    private MidSeasonPrivilegeACView _uiMid;

    /// <summary>
    /// Zero means no item has been chosen yet; InitSelect, UpdateUI and SendGetItem all branch on
    /// this.
    /// </summary>
    private int _selectedItemId;
    private int _selectedItemCount;
    private uint _curRechargeId;
    private CommonItemCom _itemSelected;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonPrivilegeACView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.comBg.GetChild("btnClose").asButton);
        _uiMid.listItem.itemRenderer = OnItemreder;
        _uiMid.listItem.onClickItem.Set(OnClickItem);
        _uiMid.btnConfirm.onClick.Set(OnClickConfirm);
        curItem = _uiMid.comCurItem as CommonItemCom;
        _uiMid.btnSelect.onClick.Set(OnClickSelect);
        _uiMid.btnChnage.onClick.Set(OnClickSelect);
        // Same component as curItem; UpdateUI writes the chosen item and its shown count into it.
        _itemSelected = _uiMid.comCurItem as CommonItemCom;
        _uiMid.btnTip.onClick.Set(OnClickTip);
    }

    private void OnClickTip(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("SeasonPrivilege_Tip", null, "", "", false);
    }

    private void OnClickItem(EventContext context)
    {
        GButton btn = context.data as GButton;
        // Reads the index stored by OnItemreder rather than the list's own selection.
        _clickIndex = (int)btn.data;
    }

    private void OnClickSelect(EventContext context)
    {
        // The list is rebuilt from the hero's current level each time, so items unlocked since the
        // last open appear; an empty result stays in the current state and shows a tip.
        UpdateList();
        if (_itemList.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonPrivilege_12");
            return;
        }
        _uiMid.ctState.selectedIndex = 1;
        // Clears the previous pick, so confirming without clicking a row shows the prompt tip
        // instead of reusing an old index.
        _clickIndex = -1;
        UpdateUI();
    }

    private void OnClickConfirm(EventContext context)
    {
        // In the picking state the button confirms the choice; otherwise it claims the stored
        // item.
        if (_uiMid.ctState.selectedIndex == 1)
        {
            SelectItem();
        }
        else
        {
            SendGetItem();
        }
    }

    private void SelectItem()
    {
        if (_clickIndex < 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonPrivilege_1");
            return;
        }

        _selectedItemId = _itemList[_clickIndex].itemId;
        _selectedItemCount = _itemList[_clickIndex].itemCount;

        _uiMid.ctState.selectedIndex = 2;
        UpdateUI();
    }

    private void SendGetItem()
    {
        if (_selectedItemId > 0)
        {
            // Sends the current season's recharge id, refreshed by UpdateUI, together with the
            // chosen item id.
            Singleton<SeasonPrivilegeModule>.Instance.SendSeasonPrivilegeOpt(SeasonPrivilegeOptType.GetACItems, _curRechargeId, (uint)_selectedItemId);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonPrivilege_1");
        }
    }

    private void OnItemreder(int index, GObject item)
    {
        GButton btn = item as GButton;
        CommonItemCom com = (item as GButton).GetChild("comItem").asCom as CommonItemCom;
        ItemInfo itemInfo = _itemList[index];
        com.SetData(itemInfo, true, false);
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) as ItemMeta;
        btn.title = itemMeta.Name;
        // Stores the row index for OnClickItem.
        btn.data = index;
    }

    public override void OnShow(object obj = null)
    {
        InitSelect();
        UpdateUI();
    }

    private void InitSelect()
    {
        if (_selectedItemId == 0)
        {
            _uiMid.ctState.selectedIndex = 0;
            return;
        }
        _uiMid.listItem.selectedIndex = 2;
    }

    private void UpdateUI(object obj = null)
    {
        _curRechargeId = Singleton<SeasonPrivilegeModel>.Instance.GetCurSeasonRechargeId();

        bool hasBuy = Singleton<SeasonPrivilegeModel>.Instance.HasBuyPrivilege(_curRechargeId);
        _uiMid.ctActive.selectedIndex = hasBuy ? 1 : 0;

        if (_selectedItemId != 0 )
        {
            // The displayed quantity is the per-item count times the claimable count from the
            // model; for example, 5 per item with 3 claims shows 15.
            int shownCount = _selectedItemCount * Singleton<SeasonPrivilegeModel>.Instance.GetCanGetACItemsNum();
            _itemSelected.SetData(_selectedItemId, shownCount);
        }

        if (_uiMid.ctState.selectedIndex == 1)
        {
            _uiMid.btnConfirm.title = LanguageManager.Get("Global_OK");
        }
        else
        {
            _uiMid.btnConfirm.title = LanguageManager.Get("TaskView_9");
        }

        UpdateTime();

        // In every state, the confirm button is enabled only when the model reports items can be
        // claimed, so the picking step is blocked too when nothing is claimable.
        _uiMid.btnConfirm.enabled = Singleton<SeasonPrivilegeModel>.Instance.CheckCanGetACItems();
    }

    private void UpdateTime()
    {
        int hour = Singleton<SeasonPrivilegeModel>.Instance.GetCurWaitTime();
        _uiMid.txtTime.text = LanguageManager.GetFormat("SeasonPrivilege_2", hour);
    }

    private void UpdateList()
    {
        _itemList.Clear();
        SeasonStageMeta seasonStageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
        // Rewards come from the HangingRewardGroupId entry of the current stage; RewardDict keys
        // are compared against the hero level below.
        HangingRewardMeta hangingRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.HangingRewardDB, seasonStageMeta.HangingRewardGroupId) as HangingRewardMeta;
        int lv = Singleton<HeroModel>.Instance.GetLevel();
        foreach (var pair in hangingRewardMeta.RewardDict)
        {
            // Every entry whose key is at or below the level contributes. With keys 10, 20 and 30
            // and level 25, the lists for 10 and 20 are concatenated in dictionary order.
            if (lv >= pair.Key)
            {
                _itemList.AddRange(pair.Value);
            }
        }
        // Setting numItems makes the list call OnItemreder for each entry.
        _uiMid.listItem.numItems = _itemList.Count;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnSeasonPrivilegeInfo, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnSeasonPrivilegeInfo, UpdateUI);
    }
}
