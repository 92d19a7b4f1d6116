/*
 * Lists a series of gift tiers from client config. Each tier is either claimed for free or bought
 * through a recharge, and its status comes from server data keyed by the tier's 1-based position.
 * UpdateUI fetches the client list, parses and fetches the server map and sets the list count,
 * which drives OnDayRender for each cell. A countdown started on show displays the time left until
 * the event ends and switches to an ended text at zero. The timer is stopped when the listeners
 * are removed.
 */
using System.Collections.Generic;
using FairyGUI;

public class AliceGiftView : UIPanelBase
{
    private MidAliceGiftView _uiMid;
    /// <summary>
    /// Server state per tier, keyed by list position plus one.
    /// </summary>
    Dictionary<int, AwardInfo> _serverGiftInfo;
    private List<AliceGiftMeta> _clientGiftInfo;
    private Timer _timer;

    

    public override void OnInitUIMid()
    {
        _uiMid = new MidAliceGiftView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBackImg(_uiMid.bg1, "UI/AABigPic/imgsText/bg_aliceGift.png");
        InitBtnClose(_uiMid.close);
        _uiMid.giftList.itemRenderer = OnDayRender;
        _uiMid.btnTip.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowInterfaceHelpById("AliceGift_tips"); });
    }
    public override void OnShow(object obj = null)
    {
        UpdateUI();
        StartTimer();
    }

    public void UpdateUI(object obj = null)
    {
        _clientGiftInfo = Singleton<OlympicModule>.Instance.GetAliceBaseInfo();
        // With no client tiers, the method returns before parsing server data and leaves the list
        // count unchanged.
        if(_clientGiftInfo.Count==0) return;
        Singleton<OlympicModule>.Instance.ParseServerProp();
        _serverGiftInfo = Singleton<OlympicModule>.Instance.GetAliceInfo();
        _uiMid.giftList.numItems = _clientGiftInfo.Count;
    }

    public void OnDayRender(int index, GObject cell)
    {
        // The server lookup key comes from the row position, while the number shown is the
        // config's OrderId.
        var orderID = index + 1;
        var itemData = _clientGiftInfo[index];
        var com = (GComponent) cell;
        com.GetChild("num").text = itemData.OrderId.ToString();
        var items = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(itemData.Reward);
        var list = com.GetChild("awardList").asList;
        Singleton<UIHelper>.Instance.SetItemList(list, items);
        var btnGet = com.GetChild("get").asButton;
        var btnBuy = com.GetChild("buy").asButton;
        var state = com.GetController("ctState");
        var locked = com.GetController("lock");
        // A tier with a server entry takes its state from the server and is unlocked. Without one,
        // free tiers show state 1, paid tiers show state 0, and the tier stays locked.
        if (_serverGiftInfo.ContainsKey(orderID))
        {
            state.selectedIndex = _serverGiftInfo[orderID].state;
            locked.selectedIndex = 1;
        }
        else
        {
            if (itemData.ChargeID == 0)
            {
                state.selectedIndex = 1;
            }
            else
            {
                state.selectedIndex = 0;
            }
           
            locked.selectedIndex = 0;
        }

        // Free tiers label the get button, and paid tiers put the money symbol and price on the
        // buy button.
        if (itemData.ChargeID == 0)
        {
            btnGet.title = LanguageManager.Get("AliceGfitView_1");
        }
        else
        {
            btnBuy.title = string.Format("{0}{1}",GlobalVar.MONEY_SYMBOL,itemData.Price);
        }
        
        // Click handlers are attached only to unlocked tiers; Set replaces any handler left on a
        // reused cell.
        if (locked.selectedIndex == 1)
        {
            btnBuy.onClick.Set(() => {
                // The recharge row is looked up by the tier's ChargeID before the recharge starts.
                var meta = Singleton<DaoManager>.Instance.Query(DBName.RechargeDB,itemData.ChargeID) as RechargeMeta;
                Singleton<ToolManager>.Instance.Recharge(meta);
            });
            btnGet.onClick.Set(() =>
            {
                Singleton<OlympicModule>.Instance.SendGetAliceGiftAsk(itemData.OrderId);
            });
        } 
    }
    private void StartTimer()
    {
        // Seconds left until the event end, measured against server time.
        var timeLeft = Singleton<OlympicModule>.Instance.GetAliceGiftEndTime() - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (timeLeft > 0)
        {
            StopTimer();
            _timer = Singleton<TimeManager>.Instance.StartTimer(timeLeft, 1, OnTimer);
        }
        else
        {
            StopTimer();
            _uiMid.labCountDown.text = LanguageManager.Get("SevendayRecharge_Ui_4");
        }
        
    }
    private void OnTimer(float arg1, bool arg2)
    {
        // While the callback's first argument is positive, it is formatted as the countdown;
        // otherwise the timer stops and the ended text is shown.
        if (arg1 > 0)
        {
            _uiMid.labCountDown.text = LanguageManager.GetFormat("QiXiFestival_1",Singleton<TimeManager>.Instance.GetCountdownTime((int)arg1, true));
        }
        else
        {
            StopTimer();
            _uiMid.labCountDown.text = LanguageManager.Get("SevendayRecharge_Ui_4");
        }
    }
    private void StopTimer()
    {
        if(_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ALICE_GIFT_CHANGE, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ALICE_GIFT_CHANGE, UpdateUI);
        // The timer is stopped here as well as on expiry.
        StopTimer();
    }
}
