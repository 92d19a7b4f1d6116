/*
 * Lets the player claim blessing value in two daily windows, bless ids 1 and 2, each set by a
 * DailyHangingValueMeta. In that meta, GetTime holds "start:end" hours and ExtraConsume holds
 * "itemId:count". UpdateView redraws the value against its limit, the EXP text, the progress bar,
 * each window's hours and title, and each window's button state. It runs on show, on
 * property-change listeners, and from a timer on the second just after a window opens or closes.
 * OnOpen handles a claim click: inside the window it requests the claim, after the window it asks
 * to pay items first, and before the window it only shows a tip.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class BlessView : UIPanelBase
{
    private MidBlessView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidBlessView(view);
    }

    /// <summary>
    /// Holds the current/limit text that UpdateView builds.
    /// </summary>
    private GTextField mHasShouHuText;
    private GTextField mExpText;

    /// <summary>
    /// Hold the "start:00-end:00" hour labels for windows 1 and 2.
    /// </summary>
    private GTextField mTimeText1;
    private GTextField mTimeText2;

    /// <summary>
    /// All four icons open the same WillPower item tip.
    /// </summary>
    private GLoader icon1;
    private GLoader icon2;
    private GLoader icon3;
    private GLoader icon4;
    private GTextField title1;
    private GTextField title2;
    /// <summary>
    /// These controllers show each window's button state. UpdateBtnState picks the page: 0 before
    /// the window, 1 claimable, 2 already claimed, 3 late claim with item cost.
    /// </summary>
    private Controller cGetReward1;
    private Controller cGetReward2;
    private GImage red1Img;
    private GImage red2Img;
    /// <summary>
    /// Created in OnShow and stopped in OnHide.
    /// </summary>
    private Timer timer;

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        // The check button claims window 2, and btnGetBless claims window 1.
        _uiMid.chkOpen.onClick.Set(() => { OnOpen(2); });
        _uiMid.btnTask.onClick.Set(OnTask);

        _uiMid.btnGetBless.onClick.Set(() =>
        {
            OnOpen(1);
        });
        mHasShouHuText = view.GetChild("processText").asTextField;
        mExpText = view.GetChild("expText").asTextField;

        mTimeText1 = view.GetChild("timeText1").asTextField;
        mTimeText2 = view.GetChild("timeText2").asTextField;

        icon1 = view.GetChild("icon1").asLoader;
        icon2 = view.GetChild("icon2").asLoader;
        icon3 = view.GetChild("icon3").asLoader;
        icon4 = view.GetChild("icon4").asLoader;
        
        
        icon1.onClick.Set(ShowItemTips);
        icon2.onClick.Set(ShowItemTips);
        icon3.onClick.Set(ShowItemTips);
        icon4.onClick.Set(ShowItemTips);

        title1 = view.GetChild("title1").asTextField;
        title2 = view.GetChild("title2").asTextField;
        
        cGetReward1 = view.GetController("cGetReward1");
        cGetReward2 = view.GetController("cGetReward2");
        
        red1Img = view.GetChild("red1").asImage;
        red2Img = view.GetChild("red2").asImage;

    }

    private void ShowItemTips()
    {
        Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.WillPower);
    }

    public override void OnClickMask()
    {
        this.Hide();
    }

    private void OnRefreshBtnType(object obj = null)
    {
        // A value of exactly 1 for window 1 selects page 0. Any other value, including 0 or 2,
        // selects page 1. This runs on show and whenever Attr_IsGetShouHu changes.
        var hasBlessLv1 = Singleton<HeroModel>.Instance.GetBlessValueAlreadyGet(1);
        _uiMid.cBtnType.selectedIndex = hasBlessLv1 == 1 ? 0 : 1;
    }

    private void OnTask(EventContext obj)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BlessTargetView);
    }

    private void OnOpen(int blessId)
    {
        var curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        // Both values stay 0 in this method, so the limit checks below compare curCount alone
        // against maxCount.
        var extraPersent = 0f;
        var mPersent = 0f;

        var curCount = Singleton<BlessModule>.Instance.GetBlessValue();
        var maxCount = Singleton<BlessModule>.Instance.GetNowBlessLimit();
        var bha = Singleton<HeroModel>.Instance.GetBlessValueAlreadyGet(blessId);

        var extraTimeMeta = Singleton<DaoManager>.Instance.Query(DBName.DailyHangingValueDB, blessId) as DailyHangingValueMeta;
        // GetTime is split into start and end hours. For example, "12:14" with today's start S
        // gives a window from S+43200 to S+50400 seconds.
        var extraMin = int.Parse(extraTimeMeta.GetTime.Split(":")[0]);
        var extraMax = int.Parse(extraTimeMeta.GetTime.Split(":")[1]);
        var startTime = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
        var extraMinTime = startTime + extraMin * 3600;
        var extraMaxTime = startTime + extraMax * 3600;
        // Both ends are inclusive, so the exact end second still counts as a normal claim.
        if (curTime >= extraMinTime && curTime <= extraMaxTime)
        {
            //普通领取
            if (bha > 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BlessUi_11"));
                
                return;
            }
            // A claim is refused once the value has reached the limit, so the value is never
            // pushed past its cap.
            if (curCount + mPersent >= maxCount)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BlessUi_13"));
                
                return;
            }
            
            Singleton<BlessModule>.Instance.SendGetBlessValue(blessId);
            return;
        }

        // Once the window has ended, the claim is still possible, but it costs items.
        if (curTime > extraMaxTime)
        {
            //额外领取
            if (bha > 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BlessUi_11"));
                
                return;
            }


            if (curCount + extraPersent >= maxCount)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BlessUi_13"));
                
                return;
            }
            // ExtraConsume is split as "itemId:count", and the item's IconId is shown in the
            // confirm text.
            var itemId = int.Parse(extraTimeMeta.ExtraConsume.Split(":")[0]);
            var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
            var itemNum = int.Parse(extraTimeMeta.ExtraConsume.Split(":")[1]);
            // The privilege bonus is added to the meta's Num in the shown amount. For example, Num
            // 30 plus a bonus of 5 shows 35.
            var extraBlessPersent = Singleton<BlessModule>.Instance.GetPrivilegeAddGetValue();

            Singleton<ToolManager>.Instance
                .ShowCheck(
                    LanguageManager.Get("ToolManager_1"),
                    string.Format(LanguageManager.Get("BlessUi_17"), itemMeta.IconId, 
                        itemNum, extraTimeMeta.Num + extraBlessPersent)
                    , () =>
                    {
                        // The claim is sent from CheckItemCount's callback, after the player
                        // confirms the dialog.
                        Singleton<ItemModel>.Instance.CheckItemCount(itemId, itemNum, () =>
                        {
                            Singleton<BlessModule>.Instance.SendGetBlessValue(blessId);
                        });
                    });
            return;
        }

        // This point is reached only before the window starts. It shows the already-claimed tip if
        // this window was claimed, and otherwise the BlessUi_16 tip.
        if (bha > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BlessUi_11"));

            return;
        }

        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BlessUi_16"));
    }

    /// <summary>
    /// The object parameter lets this method serve directly as a property listener callback.
    /// </summary>
    private void UpdateView(object obj = null)
    {
        var curCount = Singleton<BlessModule>.Instance.GetBlessValue();
        var maxCount = Singleton<BlessModule>.Instance.GetNowBlessLimit();

        var mPercent = Singleton<BlessModule>.Instance.GetPrivilegeAddValue();

        if (mPercent > 0)
        {
            if (curCount >= Singleton<BlessModule>.Instance.GetNowBlessLimit())
            {
                string currentText = string.Format("[color=#ff0000]{0}[/color]/{1}", curCount, maxCount);
                // The limit is shown as a base plus a privilege part. For example, maxCount 120,
                // mPercent 20 and curCount 50 give "50/120(100+20)". At or above the limit, the
                // current value turns red.
                string textString = string.Format("({0}+[color=#529049]{1}[/color])", maxCount - mPercent, mPercent);
                mHasShouHuText.text = string.Format("{0}{1}",
                    currentText, textString);
            }
            else
            {
                string currentText = string.Format("{0}/{1}", curCount, maxCount);
                string textString = string.Format("({0}+[color=#529049]{1}[/color])", maxCount - mPercent, mPercent);
                mHasShouHuText.text = string.Format("{0}{1}",
                    currentText, textString);    
            }
            
        }
        else
        {
            if (curCount >= Singleton<BlessModule>.Instance.GetNowBlessLimit())
            {
                mHasShouHuText.text =  string.Format("[color=#ff0000]{0}[/color]/{1}",
                    curCount, Singleton<BlessModule>.Instance.GetNowBlessLimit());
            }
            else
            {
                mHasShouHuText.text = curCount + "/" +
                                      Singleton<BlessModule>.Instance.GetNowBlessLimit();    
            }
            
        }

        mExpText.text = string.Format(LanguageManager.Get("BlessUi_14"),
            Singleton<BlessModule>.Instance.GetNowBaseEXP());

        // This is a percentage. For example, 30 of 120 sets the bar to 25.
        _uiMid.pro.value = (float) Singleton<BlessModule>.Instance.GetBlessValue() /
                           Singleton<BlessModule>.Instance.GetNowBlessLimit() * 100;

        _uiMid.ExpRateText.text = Singleton<BlessModule>.Instance.GetNowEXPMag() + "%";

        _uiMid.lvRange.text = Singleton<BlessModule>.Instance.GetLvRange();
        // Page 1 of cUi is chosen when the module reports the blessing as full.
        if (Singleton<BlessModule>.Instance.IsBlessFull())
        {
            _uiMid.cUi.selectedIndex = 1;
        }
        else
        {
            _uiMid.cUi.selectedIndex = 0;
        }

        UpdateGetBlessTime(1, mTimeText1, title1);
        UpdateGetBlessTime(2, mTimeText2, title2);
        
        UpdateBtnState(cGetReward1, red1Img, 1);
        UpdateBtnState(cGetReward2, red2Img, 2);

    }

    /// <summary>
    /// The red dot is hidden first and shown again only in the two cases below.
    /// </summary>
    private void UpdateBtnState(Controller controller, GImage redImg, int blessId)
    {
        var extraTimeMeta = Singleton<DaoManager>.Instance.Query(DBName.DailyHangingValueDB, blessId) as DailyHangingValueMeta;
        var extraMin = int.Parse(extraTimeMeta.GetTime.Split(":")[0]);
        var extraMax = int.Parse(extraTimeMeta.GetTime.Split(":")[1]);
        var startTime = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
        var extraMinTime = startTime + extraMin * 3600;
        var extraMaxTime = startTime + extraMax * 3600;
        var currentTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        redImg.visible = false;

        // In the window, the button is either claimed (2) or claimable (1, with a red dot).
        if (currentTime >= extraMinTime && currentTime <= extraMaxTime)
        {
            //如果你已领取
            if (Singleton<HeroModel>.Instance.GetBlessValueAlreadyGet(blessId) > 0)
            {
                controller.selectedIndex = 2;
            }
            else
            {
                controller.selectedIndex = 1;
                redImg.visible = true;
            }
            return;
        }

        // After the window, the button is either claimed (2) or a late claim (3).
        if (currentTime > extraMaxTime)
        {
            //额外领取
            //如果你已领取
            if (Singleton<HeroModel>.Instance.GetBlessValueAlreadyGet(blessId) > 0)
            {
                controller.selectedIndex = 2;
            }
            else
            {
                controller.selectedIndex = 3;
                var itemId = int.Parse(extraTimeMeta.ExtraConsume.Split(":")[0]);
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                var itemNum = int.Parse(extraTimeMeta.ExtraConsume.Split(":")[1]);
                if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, itemNum, false))
                {
                    if (!Singleton<BlessModule>.Instance.isShowBlessPanel)
                    {
                        Singleton<BlessModule>.Instance.isShowBlessPanel = true;
                        redImg.visible = true;
                    }
                }


            }

            return;
        }

        //如果你已领取
        if (Singleton<HeroModel>.Instance.GetBlessValueAlreadyGet(blessId) > 0)
        {
            controller.selectedIndex = 2;
            return;
        }
        
        // Before the window opens and with nothing claimed, page 0 is used.
        controller.selectedIndex = 0;
    }

    /// <summary>
    /// Writes the window hours and a title with the WillPower name and amount. For example, Num 30
    /// and a bonus of 5 give "Namex35(30+5)", and with no bonus just "Namex30".
    /// </summary>
    private void UpdateGetBlessTime(int blessId, GTextField gText, GTextField title)
    {
        var hangingMeta = Singleton<DaoManager>.Instance.Query(DBName.DailyHangingValueDB, blessId) as DailyHangingValueMeta;
        var extraMin = int.Parse(hangingMeta.GetTime.Split(":")[0]);
        var extraMax = int.Parse(hangingMeta.GetTime.Split(":")[1]);
        gText.text = string.Format("{0}:00-{1}:00", extraMin, extraMax);
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Constant.ItemId.WillPower) as ItemMeta;
        var extraBlessPersent = Singleton<BlessModule>.Instance.GetPrivilegeAddGetValue();
        if (extraBlessPersent > 0)
        {
            title.text = string.Format("{0}x{1}{2}", itemMeta.Name, hangingMeta.Num + extraBlessPersent,
                string.Format("({0}+[color=#529049]{1}[/color])", hangingMeta.Num, extraBlessPersent));
        }
        else
        {
            title.text = string.Format("{0}x{1}", itemMeta.Name, hangingMeta.Num);
        }
        
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // The button type and the TextDes variables are set once per show. UpdateView then fills
        // everything else before the timer starts.
        OnRefreshBtnType();
        _uiMid.TextDes.SetVar("num", Singleton<BlessModule>.Instance.GetNowBaseEXP().ToString())
            .SetVar("mag", Singleton<BlessModule>.Instance.GetNowEXPMag().ToString()).FlushVars();
        UpdateView();
        // The handle is kept so OnHide can stop this timer. Otherwise each show would leave
        // another timer running.
        timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);

    }

    public override void OnHide()
    {

        if (timer != null)
        {
            timer.Stop();
            timer = null;
        }
        // Refreshes the Bless red-dot type on close, since claims or the isShowBlessPanel flag may
        // have changed while the panel was open.
        Singleton<RedManager>.Instance.UpdateRedType(RedType.Bless);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        TimeUpdate(1);
        TimeUpdate(2);
    }

    private void TimeUpdate(int blessId)
    {
        var extraTimeMeta = Singleton<DaoManager>.Instance.Query(DBName.DailyHangingValueDB, blessId) as DailyHangingValueMeta;
        var extraMin = int.Parse(extraTimeMeta.GetTime.Split(":")[0]);
        var extraMax = int.Parse(extraTimeMeta.GetTime.Split(":")[1]);
        var startTime = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
        var extraMinTime = startTime + extraMin * 3600;
        var extraMaxTime = startTime + extraMax * 3600;
        var currentTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;

        // Exact equality means a refresh happens only on a tick that lands one second after the
        // window's start or end. For example, with a start of S+43200, it fires at S+43201.
        // Property listeners handle the other changes.
        if (currentTime == extraMinTime + 1 || currentTime == extraMaxTime + 1)
        {
            UpdateView();
        }
    }

    public override void OnAddUIListener()
    {
        // Value and level changes redraw the whole view. A claim-flag change only refreshes the
        // button type.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_HangingValue, UpdateView);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_IsGetShouHu, OnRefreshBtnType);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Level, UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        // Each removal must use the same code and method that was added, or the old callback stays
        // registered.
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_HangingValue, UpdateView);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_IsGetShouHu, OnRefreshBtnType);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Level, UpdateView);
    }
}
