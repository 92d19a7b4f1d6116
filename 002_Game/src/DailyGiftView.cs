/*
 * Shows the daily gift list as a panel of DailyGiftItem rows. OnCreate installs the row renderer.
 * OnShow and the DailyGiftChange event both reload every DailyGiftDB row and reset the list count,
 * which re-renders the rows from the fresh data.
 */
using DG.Tweening;
using FairyGUI;
using NetCmd;
using System.Collections.Generic;

public class DailyGiftView : UIPanelBase
{
    private MidDailyGiftView _uiMid;

    private List<IMeta> _listMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDailyGiftView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.listGift.itemRenderer = OnItemRender;
    }

    /// <summary>
    /// Each row must be a DailyGiftItem and each meta a DailyGiftMeta; the index also picks the
    /// row's style.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        (item as DailyGiftItem).SetData(index, _listMeta[index] as DailyGiftMeta);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateDailyGiftChange();
    }

    private void UpdateDailyGiftChange(object obj = null)
    {
        _listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyGiftDB);
        _uiMid.listGift.numItems = _listMeta.Count;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.DailyGiftChange, UpdateDailyGiftChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.DailyGiftChange, UpdateDailyGiftChange);
    }
}
