/*
 * Lets the player split the held count of a self-select gift among its listed rewards and then use
 * it. OnShow takes the held count as the selection cap and builds the reward rows from the gift's
 * TypeValue. Each row's number control writes its count into _dicSelected and calls UpdateNum,
 * which recomputes the total and every control's maximum so the sum stays within the cap.
 * Confirming sums the counts per item id and sends them through ItemModule, first asking for
 * confirmation when a chosen clothing item is already owned.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using System;

public class TipsSelfSelectView : UIPanelBase {
    private MidTipsSelfSelectView _uiMid;
    private ItemPropertyData _itemData;
    /// <summary>
    /// Sum of all row counts in _dicSelected; UpdateNum refreshes it, and it is sent as the total
    /// use count.
    /// </summary>
    private int _curSelectedNum;
    private int _maxSelectNum;
    /// <summary>
    /// Maps a row index in _awards to its chosen count; rows never touched have no entry.
    /// </summary>
    private Dictionary<int, int> _dicSelected = new Dictionary<int, int>();
    private List<ItemInfo> _awards = new List<ItemInfo>();
    /// <summary>
    /// Number controls cached by row index, so re-rendering a row reuses its control and keeps its
    /// count.
    /// </summary>
    private Dictionary<int, CommonNumberControlCom> _numCtrls = new Dictionary<int, CommonNumberControlCom>();
    public override void OnInitUIMid() {
        _uiMid = new MidTipsSelfSelectView(view);
    }

    public override void OnCreate(object obj = null) {
        InitBtnClose(_uiMid.btnClose);
        InitMaskLayer();
        _uiMid.listSelect.itemRenderer = OnListItemRender;
        _uiMid.btnOk.onClick.Set(OnClickBtnOk);
    }
    public override void OnShow(object obj = null) {
        if (obj == null) {
            Hide();
            return;
        }
        if (obj is ItemPropertyData) {
            _itemData = obj as ItemPropertyData;
            // The number of this gift held is the most that can be chosen across all rows.
            _maxSelectNum = _itemData.GetItemCount();
            UpdateNum();
            OnSelectAwardShow();
        } else {
            Hide();
        }
    }
    private void OnSelectAwardShow() {
        _awards = GetSelfSelectGiftItems();
        _uiMid.listSelect.numItems = _awards.Count;
        _uiMid.listSelect.ScrollToView(0);
    }

    /// <summary>
    /// Builds the rows. Rewards whose level requirement the hero already meets are all kept, and of
    /// the higher-level ones only those at the nearest levels are added.
    /// </summary>
    private List<ItemInfo> GetSelfSelectGiftItems() {
        var needAwards = new List<ItemInfo>();
        var canGetAwards = new List<ItemInfo>();
        var heroLv = Singleton<HeroModel>.Instance.GetLevel();
        var selfAwards = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_itemData.GetItemMeta().TypeValue);
        for (int i = 0; i < selfAwards.Count; i++) {
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, selfAwards[i].itemId) as ItemMeta;
            // ShowValue maps a reward's ItemIdx to a level, and a reward whose level there is
            // above the hero's is left out entirely.
            if (_itemData.GetItemMeta().ShowValue.TryGetValue(itemMeta.ItemIdx, out var old) && old > heroLv) {
                continue;
            }
            if (itemMeta.NeedLv <= heroLv) {
                needAwards.Add(selfAwards[i]);
            } else {
                canGetAwards.Add(selfAwards[i]);
            }
        }
        if (canGetAwards.Count == 0) {
            return needAwards;
        } else if (canGetAwards.Count <= 2) {
            needAwards.AddRange(canGetAwards);
            return needAwards;
        } else {
            //获取需求等级最低的1种或者2种
            var levelAwards = new Dictionary<int, List<ItemInfo>>();
            var keyList = new List<int>();
            for (int i = 0; i < canGetAwards.Count; i++) {
                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, canGetAwards[i].itemId) as ItemMeta;
                if (levelAwards.ContainsKey(itemMeta.NeedLv)) {
                    levelAwards[itemMeta.NeedLv].Add(canGetAwards[i]);
                } else {
                    levelAwards.Add(itemMeta.NeedLv, new List<ItemInfo>() { canGetAwards[i] });
                    keyList.Add(itemMeta.NeedLv);
                }
            }
            // When they all share one level, every reward at that level is added, however many
            // there are.
            if (keyList.Count == 1) {
                needAwards.AddRange(levelAwards[keyList[0]]);
                return needAwards;
            } else {
                keyList.Sort();
                if (levelAwards[keyList[0]].Count >= 2) {
                    needAwards.AddRange(levelAwards[keyList[0]]);
                    return needAwards;
                } else {
                    needAwards.AddRange(levelAwards[keyList[0]]);
                    needAwards.AddRange(levelAwards[keyList[1]]);
                    return needAwards;
                }
            }
        }
    }

    private void OnClickBtnOk(EventContext context) {
        // The gift has its own level requirement; below it a tip is shown and nothing is used.
        if (_itemData.GetItemMeta().NeedLv > Singleton<HeroModel>.Instance.GetLevel()) {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("CommonItem_4");
            return;
        }
        var selfSelectItemList = new List<string>();
        foreach (var item in _dicSelected) {
            if (item.Value > 0) {
                int itemId = _awards[item.Key].itemId;
                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                //如果是衣柜物品
                if (itemMeta.Kind == EnumItemKind.CLOTHING) {
                    //如果衣柜已拥有
                    if (Singleton<WardrobeModel>.Instance.IsDressRoom(itemMeta.ItemIdx)) {
                        string name = string.Format("{0}x{1}{2}", itemMeta.Name, item.Value, LanguageManager.Get("Global_BuyItem_8"));
                        selfSelectItemList.Add(name);
                        continue;
                    }
                    //如果背包物品中有
                    if (Singleton<ItemModel>.Instance.CheckItemCount(itemMeta.ItemIdx, 1, false)) {
                        string name = string.Format("{0}x{1}{2}", itemMeta.Name, item.Value, LanguageManager.Get("Global_BuyItem_8"));
                        selfSelectItemList.Add(name);
                        continue;
                    }
                    //如果仓库中有
                    if (Singleton<WarehouseModel>.Instance.CheckItemInWarehouseForId(itemMeta.ItemIdx)) {
                        string name = string.Format("{0}x{1}{2}", itemMeta.Name, item.Value, LanguageManager.Get("Global_BuyItem_8"));
                        selfSelectItemList.Add(name);
                        continue;
                    }
                }
            }
        }
        if (selfSelectItemList.Count > 0) {
            string txt = "";
            // Joins the owned-item lines with a full-width comma into a single string for the
            // dialog text.
            for (int i = 0; i < selfSelectItemList.Count; i++) {
                if (i == 0) {
                    txt += selfSelectItemList[0];
                } else {
                    txt = txt + "，" + selfSelectItemList[i];
                }
            }
            // Only the OK action uses the gift and hides the panel; cancelling runs nothing and
            // leaves the selections as they were.
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.GetFormat("Global_BuyItem_7", txt), () => {
                Dictionary<uint, uint> useDic = new Dictionary<uint, uint>();
                foreach (var item in _dicSelected) {
                    if (item.Value > 0) {
                        uint itemId = (uint)_awards[item.Key].itemId;
                        // If two rows hold the same item id, their counts are added together.
                        useDic.TryGetValue(itemId, out var prevCount);
                        useDic[itemId] = prevCount + (uint)item.Value;
                    }
                }
                Singleton<ItemModule>.Instance.UseSelfSelectItem(_itemData.ObjId, (uint)_itemData.GetItemId(), (uint)_curSelectedNum, useDic);
            Hide();
            }, null, UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("Global_OKCD"), "", 5, UIParamTipCheck.KeepType.OKHold);
            return;
        }
        // When no owned clothing is chosen, the gift is used at once with the same per-item
        // totals.
        Dictionary<uint, uint> useCounts = new Dictionary<uint, uint>();
        foreach (var item in _dicSelected) {
            if (item.Value > 0) {
                uint itemId = (uint)_awards[item.Key].itemId;
                useCounts.TryGetValue(itemId, out var prevCount);
                useCounts[itemId] = prevCount + (uint)item.Value;
            }
        }
        Singleton<ItemModule>.Instance.UseSelfSelectItem(_itemData.ObjId, (uint)_itemData.GetItemId(), (uint)_curSelectedNum, useCounts);
        Hide();
    }

    private void OnListItemRender(int index, GObject item) {
        var mItem = item as GComponent;
        var itemData = _awards[index];
        var mIcon = mItem.GetChild("comItem").asCom as CommonItemCom;
        var numCom = mItem.GetChild("numCtrl").asCom;
        var mTxtName = mItem.GetChild("txtItemName").asTextField;
        var mInput = mItem.GetChild("btnInputNum").asButton;
        if (!_numCtrls.ContainsKey(index)) {
            // The callback stores the row's new count, then refreshes every control's maximum and
            // the labels.
            var comNum = new CommonNumberControlCom(numCom, (value) => {
                _dicSelected[index] = value;
                UpdateNum();
            });
            comNum.SetRange(_maxSelectNum - _curSelectedNum, 0, 0);
            _numCtrls.Add(index, comNum);
        }

        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemData.itemId) as ItemMeta;
        mTxtName.text = itemMeta.Name;
        mIcon.SetData(itemMeta, itemData.itemCount, itemData.itemBind);
        mIcon.AddClickShowTip();
        mInput.onClick.Set(() => {
            int selectedTotal = 0;
            foreach (var selected in _dicSelected) {
                selectedTotal += selected.Value;
            }
            // The free quota for this row is the cap minus all selections plus this row's own
            // count, because typing a number replaces that count. For example, with a cap of 5 and
            // rows at 2 and 1, clicking the row at 2 allows up to 4.
            int validNum = _maxSelectNum - selectedTotal;
            if (_numCtrls.TryGetValue(index, out var hadNum)) {
                validNum += hadNum.value;
            }
            if (validNum <= 0) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CommonItem_5"));
                return;
            }
            Singleton<ToolManager>.Instance.ShowNumInput((curNum) => {
                // A negative result from the input dialog is ignored.
                if (curNum < 0) {
                    return;
                }
                if (_numCtrls.TryGetValue(index, out var numCtrl)) {
                    numCtrl.value = curNum;
                }
            }, Math.Max(1, validNum));
        });
    }

    /// <summary>
    /// Recomputes the total, then gives each cached control a maximum of the free quota plus its
    /// own count. For example, a cap of 5 with rows at 2 and 1 gives those rows 4 and 3, and an
    /// untouched row 2.
    /// </summary>
    private void UpdateNum() {
        _curSelectedNum = 0;
        foreach (var item in _dicSelected) {
            _curSelectedNum += item.Value;
        }
        foreach (var item in _numCtrls) {
            if (_dicSelected.TryGetValue(item.Key, out var value)) {
                item.Value.SetMax(_maxSelectNum - _curSelectedNum + value);
            } else {
                item.Value.SetMax(_maxSelectNum - _curSelectedNum);
            }
        }
        _uiMid.txtMax.text = LanguageManager.GetFormat("CommonItem_2", _maxSelectNum);
        _uiMid.txtSelected.text = LanguageManager.GetFormat("CommonItem_3", _curSelectedNum);
    }
    public override void OnHide() {
        // With the cache cleared, controls are created afresh on the next render, alongside an
        // empty selection map.
        _dicSelected.Clear();
        _numCtrls.Clear();
    }
}
