/*
 * A monthly sign-in panel, rebuilt by Init whenever it is shown or REFRESH_SIGNIN_UI fires. Init
 * reads the day rewards, signed days and cumulative rewards from SignModel, then sets the labels
 * and the progress bar. It sizes both lists so their renderers run. The day renderer picks each
 * cell's status and wires either a long-press or a click. The reward renderer records each cell in
 * rewardComs by its day, and later status passes look cells up there. SendEverydaySign gets 0 from
 * a tap on today, 1 from a confirmed long-press and 2 for a cumulative reward.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using LitJson;
using LGame;

public class SignView : UIPanelBase
{
    private MidSignView _uiMid;
    private List<DailyAttendanceMeta> signDataList;
    private List<int> signDays;
    private List<int> extrasignlist;
    private List<GameData> rewardDataList;
    private Dictionary<int, GObject> rewardComs;
    private int curDay;
    private bool isTouch;
    private Timer timer;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSignView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.dayList.itemRenderer = OnDayItemRender;
        _uiMid.rewardList.itemRenderer = OnRewardItemRender;
        _uiMid.rewardList.onClickItem.Add(OnClickRewardItem);

        signDataList = new List<DailyAttendanceMeta>();
        signDays = new List<int>();
        rewardDataList = new List<GameData>();
        rewardComs = new Dictionary<int, GObject>();
        extrasignlist = new List<int>();
    }

    public void Init(object obj = null)
    {
        var nowTime = Singleton<TimeManager>.Instance.GetServerDataTime();
        int nowMonth = nowTime.Month;
        curDay = nowTime.Day;

        signDataList = Singleton<SignModel>.Instance.GetSignDataList(nowMonth); 
        signDays = Singleton<SignModel>.Instance.GetDaysignlist();
        rewardDataList = Singleton<SignModel>.Instance.GetSignReward();

        int dayCount = signDataList.Count;
        _uiMid.labMonth.text = string.Format(LanguageManager.Get("Sign_0"), nowMonth);
        // The stored replenish count is subtracted from 5 for the label, e.g. 2 shows 3.
        int repNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SignDayReplenish);
        repNum = 5 - repNum;
        _uiMid.labBuQian.text = string.Format(LanguageManager.Get("Sign_1"), repNum);
        _uiMid.labTotalDays.text = string.Format(LanguageManager.Get("Sign_2"), signDays.Count);

        _uiMid.dayList.numItems = dayCount;
        // The reward list is fixed at five cells, so rewardDataList needs at least five entries.
        // Rendering must fill rewardComs before RefreshCumulativeRewardUI and ShowSignInEffect
        // look cells up by day.
        _uiMid.rewardList.numItems = 5;

        int totalDayNum = signDays.Count;
        Dictionary<int, float> exReg = new Dictionary<int, float>()
        {
            { 3, 2 },
            { 7, 1 },
            { 14, 0.5f },
        };

        // Traced values: 3 days gives 0 plus the bonus 2, which is 2. 5 days gives (5-3)/16*100 =
        // 12.5. 7 days gives 25 plus 1, which is 26. 14 days gives 50.5, and 28 days gives 100.
        float barValue = 0f;
        if(totalDayNum > 3)
        {
            if(totalDayNum < 7)
            {
                barValue = (totalDayNum - 3) / 16f * 100f;
            }
            else
            {
                barValue = totalDayNum / 28f * 100f;
            }
        }

        if (exReg.ContainsKey(totalDayNum))
        {
            barValue += exReg[totalDayNum];
        }

        _uiMid.barTotalDays.value = barValue;
        RefreshCumulativeRewardUI();

        ShowSignInEffect();
    }

    void ShowSignInEffect()
    {
        // Runs after RefreshCumulativeRewardUI, so index 2 set here overrides index 1 for rewards
        // the model reports as received.
        for(int i = 0; i < rewardDataList.Count; ++i)
        {
            GameData gameData = rewardDataList[i];
            if(null != gameData)
            {
                int day = int.Parse(gameData["day"].ToString());
                GObject rewardCom = rewardComs[day];
                bool isReceived = Singleton<SignModel>.Instance.JudgeIsReceivedReward(day);
                if (isReceived)
                {
                    rewardCom.asCom.GetController("receiveStatus").selectedIndex = 2;
                }
            }
        }
    }

    private void OnDayItemRender(int index, GObject obj)
    {
        // The index is stored so the touch handlers can recover the 1-based day as data + 1.
        obj.data = index;

        GComponent item = obj as GComponent;

        int showIdx = index + 1;
        DailyAttendanceMeta signData = signDataList[index];

        Controller ctSignStatus = item.GetController("signStatus");

        GTextField labdayCount = item.GetChild("dayCount").asTextField;
        labdayCount.text = string.Format(LanguageManager.Get("Sign_3"), showIdx);

        CommonItemCom itemCom = item.GetChild("itemCom") as CommonItemCom;
        // Giftgroup is read as "id:count", e.g. "1001:5" gives item 1001 with count 5.
        int itemId = int.Parse(signData.Giftgroup.Split(':')[0]);
        int itemNum = int.Parse(signData.Giftgroup.Split(':')[1]);
        itemCom.SetData(itemId, itemNum);

        // Status indices: 0 means signed, 1 means missed, 2 means today and still unsigned, and 3
        // means a future day. Past days use signDays, but today asks SignModel directly.
        if(showIdx <= curDay)
        {
            bool isSigned = JudgeIsSigned(showIdx);

            if(showIdx == curDay)
            {
                isSigned = Singleton<SignModel>.Instance.GetCurDaySigned();

                labdayCount.text = LanguageManager.Get("Sign_4");
                if (isSigned)
                {
                    ctSignStatus.selectedIndex = 0;
                }
                else
                {
                    var time = Singleton<TimeManager>.Instance.GetServerDataTime();
                    // From 05:00:00 to 05:00:59 server time, an unsigned today still shows index
                    // 0.
                    if(time.Minute < 1 && time.Hour == 5)
                    {
                        ctSignStatus.selectedIndex = 0;
                    }
                    else
                    {
                        ctSignStatus.selectedIndex = 2;
                    }
     
                }
            }
            else
            {
                if (isSigned)
                {
                    ctSignStatus.selectedIndex = 0;
                }
                else
                {
                    // 漏签显示
                    ctSignStatus.selectedIndex = 1;
                }
            }

        }
        else
        {
            ctSignStatus.selectedIndex = 3;
        }

        // Cells are reused on re-render, so the touch handlers are removed again when the status
        // is not 1. onClick.Set replaces the old closure so the click reports this cell's day.
        if(ctSignStatus.selectedIndex == 1)
        {
            item.onTouchBegin.Add(OnTouchBegin);
            item.onTouchEnd.Add(OnTouchEnd);
        }
        else
        {
            item.onTouchBegin.Remove(OnTouchBegin);
            item.onTouchEnd.Remove(OnTouchEnd);
            item.onClick.Set(() => OnClickSigned(showIdx));
        }
    }

    // 判断对应key是否已经签到
    public bool JudgeIsSigned(int dayNum)
    {
        for(int i = 0; i < signDays.Count; ++i)
        {
            if(dayNum == signDays[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Holding for 1 second opens a confirm dialog whose OK sends (day, 1). Both dialog buttons
    /// clear timer so the next press can start a new one.
    /// </summary>
    private void OnTouchBegin(EventContext context)
    {
        GObject item = context.sender as GObject;
        int day = ((int)item.data) + 1; isTouch = true;

        if (timer == null && isTouch == true)
        {
            timer = Singleton<TimeManager>.Instance.DelayDoByTime(1f/*1秒*/, () => 
            {
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("Sign_5"),
                    () =>
                    {
                        Singleton<SignModule>.Instance.SendEverydaySign(day, 1);
                        timer.Stop();
                        timer = null;
                    }, 
                    () =>
                    {
                        timer.Stop();
                        timer = null;
                    }
                );
            });
        }
    }

    private void OnTouchEnd(EventContext context)
    {
        GObject item = context.sender as GObject;
        int day = ((int)item.data) + 1;

        // Releasing before the delay ends counts as a tap: OnClickSigned runs, and for a missed
        // day that shows the day's item tip.
        if (timer != null && !timer.IsOver())
        {
            OnClickSigned(day);
            timer.Stop();
            timer = null;
        }

        isTouch = false;
    }

    /// <summary>
    /// dayNum is 1-based and indexes signDataList at dayNum - 1. Anything other than today unsigned
    /// only shows the item tip.
    /// </summary>
    private void OnClickSigned(int dayNum)
    {
        if(dayNum == curDay && JudgeIsSigned(dayNum) == false)
        {
            Singleton<SignModule>.Instance.SendEverydaySign(dayNum, 0);
        }
        else
        {
            int itemId = int.Parse(signDataList[dayNum - 1].Giftgroup.Split(':')[0]);
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);

        }
    }

    private void OnRewardItemRender(int index, GObject obj)
    {
        obj.data = index;

        GameData data = rewardDataList[index];
        string itemInfo = data["reward"].ToString();
        int itemId = int.Parse(itemInfo.Split(':')[0]);
        int itemNum = int.Parse(itemInfo.Split(':')[1]);
        (obj.asCom.GetChild("item") as CommonItemCom).SetData(itemId, itemNum);
        // Every render resets the cell to 0, and Init then overlays states 1 and 2.
        obj.asCom.GetController("receiveStatus").selectedIndex = 0;
        int day = int.Parse(data["day"].ToString());
        // Only the first object seen for a day is kept.
        if (!rewardComs.ContainsKey(day))
        {
            rewardComs.Add(day, obj);
        }
    }

    private void OnClickRewardItem(EventContext context)
    {
        // context.data is the clicked cell, whose data holds the index stored by
        // OnRewardItemRender.
        int index = (int)(context.data as GObject).data;

        GameData data = rewardDataList[index];
        string itemInfo = data["reward"].ToString();
        int itemId = int.Parse(itemInfo.Split(':')[0]);

        int day = int.Parse(data["day"].ToString());

        OnReceiveCumulativeReward(day, itemId);
    }

    // 刷新累积签到奖励领取状态
    public void RefreshCumulativeRewardUI()
    {
        // Replaces the list that JudgeIsReceived reads. Each listed day needs a rendered cell in
        // rewardComs.
        extrasignlist = Singleton<SignModel>.Instance.GetCumulativeSignlist();
        for(int i = 0; i < extrasignlist.Count; ++i)
        {
            int day = extrasignlist[i];
            rewardComs[day].asCom.GetController("receiveStatus").selectedIndex = 1;

        }
    }

    // 判断累积签到奖励是否已经领取
    public bool JudgeIsReceived(int dayNum)
    {
        for (int i = 0; i < extrasignlist.Count; ++i)
        {
            if (dayNum == extrasignlist[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Example: for a day-7 reward with 5 signed days the tip is shown, and with 7 signed days (7,
    /// 2) is sent. An already received reward only shows the tip.
    /// </summary>
    public void OnReceiveCumulativeReward(int day, int itemId)
    {
        if (JudgeIsReceived(day))
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        }
        else
        {
            if (signDays.Count >= day)
            {
                Singleton<SignModule>.Instance.SendEverydaySign(day, 2);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowItemTip(itemId);
            }
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        Init();
    }

    /// <summary>
    /// Stops a pending long-press so its delay cannot open the dialog after the panel closes.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (timer != null)
        {
            timer.Stop();
            timer = null;
        }
    }

    public override void OnAddUIListener()
    {
        // A refresh event re-runs the whole of Init, including the list renders.
        this.AddListener(UIEventType.REFRESH_SIGNIN_UI, Init);
    }

    public override void OnRemoveUIListener()
    {
        this.RemoveListener(UIEventType.REFRESH_SIGNIN_UI, Init);
    }
}
