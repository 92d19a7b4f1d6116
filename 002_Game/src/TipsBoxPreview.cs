/*
 * Shows a centered popup that lists reward items, either the contents of a pack item looked up by
 * id or a list passed in directly. OnShow reads a TipsBoxPreviewParam, fills the title and item
 * list, and stores the confirm callback. The list renderer reads from the stored list by index.
 * Pressing OK runs the callback before the panel hides.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System;

/// <summary>
/// TipsBoxPreview参数
/// </summary>
public class TipsBoxPreviewParam
{
    /// <summary>
    /// 要预览内容的道具ID
    /// </summary>
    public int itemId;
    /// <summary>
    /// 直接指定要显示的奖励
    /// </summary>
    public List<ItemInfo> items;
    /// <summary>
    /// 确认回调
    /// </summary>
    public Action okCall;

    /// <summary>
    /// 按钮文字
    /// </summary>
    public string btnTitle;
}

public class TipsBoxPreview : UIPanelBase
{
    private MidTipsBoxPreview _uiMid;
    private List<ItemInfo> _dataList;
    private Action _okCallBack;

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        // _uiMid is already built at this point, since the close button comes from it; the base
        // class is relied on to call OnInitUIMid first.
        InitBtnClose(_uiMid.btnClose);
        view.Center();
    }

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsBoxPreview(view);
        _uiMid.itemList.itemRenderer = ItemRender;
        _uiMid.btnOk.onClick.Set(OnClickBtnOk);
    }

    private void ItemRender(int index, GObject item)
    {
        var itemCom = item.asCom as CommonItemCom;
        var data = _dataList[index];
        itemCom.SetData(data.itemId, data.itemCount, data.itemBind, true, false);
        itemCom.AddClickShowTip();
    }

    public override void OnClickMask()
    {
        Hide();
    }

    public void OnClickBtnOk()
    {
        _okCallBack?.Invoke();

        Hide();
    }

    public override void OnShow(object obj)
    {
        if(obj == null)
        {
            Hide();
            return;
        }

        var param = obj as TipsBoxPreviewParam;

        _okCallBack = param.okCall;


        // A nonzero item id takes priority over the items list; the list is used only when the id
        // is 0.
        if(param.itemId != 0)
        {
            var item = DaoManager.Instance.Query(DBName.ItemDB, param.itemId) as ItemMeta;
            _uiMid.bg.title = item.Name;
            // An item with no type value keeps the title but returns before the list count and
            // button text are set, so the earlier list and label stay.
            if (string.IsNullOrEmpty(item.TypeValue))
            {
                return;
            }

            _dataList = item.GetPackItems();
        }
        else
        {
            _dataList = param.items;
            _uiMid.bg.title = LanguageManager.Get("AC_Text20");
        }

        // Setting the count makes the list call ItemRender once for each index, from 0 to Count
        // minus 1.
        _uiMid.itemList.numItems = _dataList.Count;


        _uiMid.btnOk.title = string.IsNullOrEmpty(param.btnTitle) ? LanguageManager.Get("Alert_Ui_1") : param.btnTitle;
    }

}
