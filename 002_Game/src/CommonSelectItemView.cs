/*
 * A modal list that lets the player pick one item. The caller passes a CommonSelectItemViewParam
 * with texts, items, disabled indices and a callback. OnShow builds a lookup of disabled indices,
 * fills the list and centres the panel. Clicking an enabled item selects it, and a second click on
 * it shows its tip; clicking a disabled item shows its tip plus the optional disable message. The
 * close, no and ok buttons each pass their AlertOperationType and the list's selected index to the
 * callback, then hide the panel.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
public class CommonSelectItemViewParam
{
    public string title;
    public string des_1;
    public string des_2;
    public string disableTips;
    public List<ItemInfo> itemInfoList;
    public List<int> disableIndex;
    public Action<AlertOperationType, int> callBack;
}

public class CommonSelectItemView : UIPanelBase
{
    private MidCommonSelectItemView _uiMid;
    private CommonSelectItemViewParam parm;
    /// <summary>
    /// Set of disabled indices, rebuilt on every show. It is filled with Dictionary.Add, so a
    /// repeated index in disableIndex throws.
    /// </summary>
    private Dictionary<int, bool> dicDisIndex;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonSelectItemView(view);

        _uiMid.btnClose.onClick.Set(OnClickBtnClose);

        _uiMid.btnNo.onClick.Set(OnClickBtnNo);

        _uiMid.btnOk.onClick.Set(OnClickBtnOk);

        _uiMid.listItems.itemRenderer = OnListIiemRenderer;
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMaskOnClickClose();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        parm = obj as CommonSelectItemViewParam;
        dicDisIndex = new Dictionary<int, bool>();
        if (parm.disableIndex != null && parm.disableIndex.Count > 0)
        {
            for (int i = 0; i < parm.disableIndex.Count; i++)
            {
                dicDisIndex.Add(parm.disableIndex[i], true);
            }
        }
        InitView();

        // Centres the panel inside its parent.
        view.SetXY(view.parent.width / 2f - view.width / 2f, view.parent.height / 2f - view.height / 2f);
    }

    private void OnClickListItem(int _index, ItemInfo _itemInfo, GComponent _btn)
    {
        bool haveValue = false;
        // TryGetValue leaves haveValue false for any index that is not disabled.
        dicDisIndex.TryGetValue(_index, out haveValue);
        if (haveValue)
        {
            ToolManager.Instance.ShowItemTip(_itemInfo.itemId);
            if (!string.IsNullOrEmpty(parm.disableTips))
            {
                ToolManager.Instance.ShowLineTip(parm.disableTips);
            }
            return;
        }
        if (_uiMid.listItems.selectedIndex == _index)
        {
            ToolManager.Instance.ShowItemTip(_itemInfo.itemId);
        }
        else
        {
            _uiMid.listItems.selectedIndex = _index;
            _uiMid.listItems.ScrollToView(_index);
        }
    }

    private void OnClickBtnClose(EventContext context)
    {
        // If nothing was clicked since InitView's SelectNone, the callback receives the list's
        // no-selection index.
        DoBackFun(AlertOperationType.CLOSE, _uiMid.listItems.selectedIndex);
        Hide();
    }

    private void OnClickBtnOk(EventContext context)
    {
        DoBackFun(AlertOperationType.OK, _uiMid.listItems.selectedIndex);
        Hide();
    }

    private void OnClickBtnNo(EventContext context)
    {
        DoBackFun(AlertOperationType.NO, _uiMid.listItems.selectedIndex);
        Hide();
    }

    public void InitView()
    {
        if (string.IsNullOrEmpty(parm.title))
        {
            _uiMid.viewBg.title = LanguageManager.Get("ToolManager_1");
        }
        else
        {
            _uiMid.viewBg.title = parm.title;
        }

        if (string.IsNullOrEmpty(parm.des_1))
        {
            _uiMid.textDes_1.text = "";
        }
        else
        {
            _uiMid.textDes_1.text = parm.des_1;
        }

        if (string.IsNullOrEmpty(parm.des_2))
        {
            _uiMid.textDes_2.text = "";

            // ctrlType 0 is the layout without a second description, and 1 is the layout with one.
            _uiMid.ctrlType.SetSelectedIndex(0);
        }
        else
        {
            _uiMid.textDes_2.text = parm.des_2;

            _uiMid.ctrlType.SetSelectedIndex(1);
        }

        _uiMid.listItems.numItems = parm.itemInfoList.Count;

        _uiMid.listItems.ScrollToView(0);
        // Each open starts with no item selected, even if a previous open left one selected.
        _uiMid.listItems.SelectNone();
    }


    private void OnListIiemRenderer(int index, GObject item)
    {
        GButton _btn = item as GButton;
        var _comItem = (_btn.GetChild("commonItem") as CommonItemCom);
        ItemInfo _itemInfo = parm.itemInfoList[index];
        _comItem.SetData(_itemInfo, true);
        bool haveValue = false;
        dicDisIndex.TryGetValue(index, out haveValue);
        // The "ImageSelected" child is visible only for disabled indices.
        _btn.GetChild("ImageSelected").visible = haveValue;
        // Set replaces the previous handler, so recycled cells do not stack click handlers.
        _btn.onClick.Set(() =>
        {
            OnClickListItem(index, _itemInfo, _btn);
        });
        _btn.visible = true;
    }

    private void DoBackFun(AlertOperationType type, int index = 0)
    {
        // The callback runs only when a param is present and its callBack is non-null.
        if (parm == null) return;

        {
            if (parm.callBack != null)
            {
                parm.callBack(type, index);
            }
        }
    }
}
