/*
 * Lists the reward items configured on the global table's row 0, setting the count on each show
 * and letting the point-gift model check the view; each cell shows one item with its bind flag and
 * opens its tip on click.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Proto;
using UnityEngine;

public class PointGiftView : UIPanelBase
{
    private MidPointGiftView _uiMid;
    private List<ItemInfo> _listItemInfo;

    public override void OnInitUIMid()
    {
        _uiMid = new MidPointGiftView(view);
    }

    public override void OnCreate(object obj = null)
    {
        var metaGlobal = DaoManager.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        _listItemInfo = metaGlobal.WeChatPointGift;
        _uiMid.listItems.itemRenderer = OnAwardRenderer;
    }

    public override void OnShow(object obj = null)
    {
        // The item list is read once in OnCreate; only the count is applied again here.
        _uiMid.listItems.numItems = _listItemInfo.Count;
        WeChatPointGiftModel.Instance.CheckView();
    }

    private void OnAwardRenderer(int index, GObject item)
    {
        var commonItemItem = (item as GComponent).GetChild("item") as CommonItemCom;
        var itemData = _listItemInfo[index];
        commonItemItem.SetData(itemData.itemId, itemData.itemCount, itemData.itemBind,true);
        commonItemItem.AddClickShowTip();
    }
}
