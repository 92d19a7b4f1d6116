/*
 * Shows the open festival discount gifts in a list, with a countdown to the event's end. OnShow
 * takes the open metas and the end time from FestivalGiftModel. It then sets the list's item
 * count, so FairyGUI calls OnListGiftRenderer once per row, and starts a one-second timer. A
 * DiscountGiftChange event redraws the rows, and OnDisable stops the timer and clears the time
 * text. Each row reads its costs, rewards and purchase count from the models every time it is
 * drawn.
 */
using System.Collections.Generic;
using FairyGUI;
using TALNEZOGame;

public class FestivalGiftView : UIPanelBase
{
    private MidFestivalGiftView _uiMid;
    private Timer _timer;
    private int _endTime;
    private List<IMeta> _listMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalGiftView(view);
    // The renderer has to be assigned before numItems is set in UpdateItems, because setting
    // numItems is what drives rendering.
    _uiMid.listGift.itemRenderer = OnListGiftRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.DiscountGiftChange, OnDataChanged);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.DiscountGiftChange, OnDataChanged);
    }

    public override void OnShow(object _obj = null)
    {
        _listMeta = Singleton<FestivalGiftModel>.Instance.GetAllOpenMetas();
        if (_listMeta.Count < 0) return;
        _endTime = Singleton<FestivalGiftModel>.Instance.GetEndTime();
        InitView();
    }

    public override void OnEnable()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnDisable()
    {
        StopTimer();
    }

    private void OnDataChanged(object obj)
    {
        UpdateItems();
    }

    private void InitView()
    {
        UpdateItems();
        UpdateTimer();
    }

    private void UpdateItems()
    {
        // _listMeta is not reloaded here, so a redraw picks up changes only through the model
        // values read inside the renderer.
        _uiMid.listGift.numItems = _listMeta.Count;
    }

    private void OnListGiftRenderer(int index, GObject item)
    {
        DiscountGiftMeta meta = _listMeta[index] as DiscountGiftMeta;
        // The ColorId picks the row's visual style through the "cUi" controller.
        item.asCom.GetController("cUi").selectedIndex = meta.ColorId;
        GTextField textTitle = item.asCom.GetChild("textTitle") as GTextField;
        GTextField textDes1 = item.asCom.GetChild("textDes_1") as GTextField;
        GTextField textDes2 = item.asCom.GetChild("textDes_2") as GTextField;
        GButton btnBuy = item.asCom.GetChild("btnBuy") as GButton;
        GComponent comPrize = item.asCom.GetChild("comPrize") as GComponent;

        // item.data keeps the prize component from the first render, so recycled rows reuse it
        // without casting again.
        if (item.data == null)
            item.data = comPrize as CommonPrizeCom;
        var comItemPrize = item.data as CommonPrizeCom;

        textTitle.text = meta.Text;
        // The remaining count is the maximum minus the player's purchases: MaxBuyCount 3 with 1
        // bought shows 2 of 3.
        textDes1.text = LanguageManager.GetFormat("ActivityTxt_3", meta.MaxBuyCount - Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(meta.ID), meta.MaxBuyCount);
        textDes2.text = LanguageManager.GetFormat("ActivityTxt_2", meta.Discount);


        var listItems = Singleton<FestivalGiftModel>.Instance.GetListRewardsItemInfo(meta.ID);
        comItemPrize.SetData(listItems);

        var listCostsItems = Singleton<FestivalGiftModel>.Instance.GetListCostsItemInfo(meta.ID);
        if (listCostsItems.Count <= 0)
        {
            btnBuy.visible = false;
        }
        else
        {
            // Only the first cost entry is shown on the button.
            var info = listCostsItems[0];
            btnBuy.visible = true;
            btnBuy.icon = Singleton<ToolManager>.Instance.GetItemIconById(info.itemId);
            btnBuy.title = info.itemCount.ToString();
        }

        // Set replaces the previous handler, so a recycled row buys only the meta it currently
        // shows.
        btnBuy.onClick.Set(() =>
        {
            // Cost is "itemId:count". For example, "1:500" gives item 1 and count 500, and item 1
            // is checked against the player's stock before the buy request is sent. Other item ids
            // send the request at once, and a string with fewer than two tokens does nothing.
            var token = meta.Cost.Split(":");
            if (token.Length < 2)
                return;
            int itemId = int.Parse(token[0]);
            if (itemId == 1)
            {
                Singleton<ItemModel>.Instance.CheckItemCount(itemId, int.Parse(token[1]), () =>
                {
                    Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(meta.ID);
                });

            }
            else
            {
                Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(meta.ID);
            }
        });


    }


    private void UpdateTimer()
    {
        StartTimer();
    }

    private void StartTimer()
    {
        // Any running timer is stopped first, so only one ticks OnTimer at a time.
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }

        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
    }

    private void StopTimer()
    {
        _uiMid.textTime.text = "";
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    private void OnTimer(float leftTime, bool state)
    {
        // Seconds until the end time: an end of 1000 and a server time of 940 give 60. A value of
        // zero still shows; a negative value stops the timer and blanks the text.
        var leftSecond = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (leftSecond < 0)
        {
            StopTimer();
            return;
        }

        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(leftSecond));
    }
}
