/*
 * Lists every FestivalDailyGiftDB row as a gift item. The table is queried again whenever a
 * FestivalDailyGiftChange event arrives, so each item is re-rendered with fresh claimed state.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using TALNEZOGame;

public class FestivalDailyGiftView : UIPanelBase
{
    private MidFestivalDailyGiftView _uiMid = null;
    private List<IMeta> _listMeta = null;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalDailyGiftView(this.view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.listGift.itemRenderer = this.OnItemRender;
    }

    /// <summary>
    /// Each rendered item must be a FestivalDailyGiftItem. Its index picks both its style and the
    /// meta at the same position.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        (item as FestivalDailyGiftItem).SetData(index, _listMeta[index] as FestivalDailyGiftMeta);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateDailyGiftChange();
    }

    private void UpdateDailyGiftChange(object obj = null)
    {
        _listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.FestivalDailyGiftDB);
        // Setting numItems re-renders the items, which read the freshly queried _listMeta.
        _uiMid.listGift.numItems = _listMeta.Count;
    }

    public override void OnAddUIListener()
    {
        this.AddListener(UIEventType.FestivalDailyGiftChange, UpdateDailyGiftChange);
    }

    public override void OnRemoveUIListener()
    {
        this.RemoveListener(UIEventType.FestivalDailyGiftChange, UpdateDailyGiftChange);
    }
}
