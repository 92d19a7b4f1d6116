/*
 * Shows the bingo recharge festival rows and a countdown to the end of the activity. OnShow takes
 * the open metas and end time from FestivalActivityBingoConChargeModel. InitView then sorts and
 * fills the list and starts the timer, and OnItemRenderer builds each row from the model's current
 * value and claim flag. The FestivalLoginRewardsDataChanged event only re-sorts and re-renders the
 * list. OnDisable stops the timer and clears the time text, and every method after OnInitUIMid
 * reaches its widgets through _uiMid.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;
using TALNEZOGame;

public class FestivalActivityBingoConChargeView : UIPanelBase
{
    private MidFestivalActivityBingoConChargeView _uiMid;
    private Timer _timer;
    /// <summary>
    /// Server-time second at which the countdown ends; OnTimer subtracts ServerTimeSecInt from it.
    /// </summary>
    private int _endTime;
    /// <summary>
    /// Open metas from the model; sorted in place on each refresh and read by row index, so list
    /// position and row index stay in step.
    /// </summary>
    private List<IMeta> _listMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalActivityBingoConChargeView(view);
        _uiMid.listItem.itemRenderer = OnItemRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
        _uiMid.btnGoBingo.onClick.Set(OnClickBtnGoBingo);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.FestivalLoginRewardsDataChanged, OnDataChanged);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FestivalLoginRewardsDataChanged, OnDataChanged);
    }

    public override void OnShow(object _obj = null)
    {
        _listMeta = Singleton<FestivalActivityBingoConChargeModel>.Instance.GetAllOpenMetas();
        _endTime = Singleton<FestivalActivityBingoConChargeModel>.Instance.GetEndTime();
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
        UpdateListItem();
    }

    //业务逻辑--------------------
    private void OnClickBtnGoBingo(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LuckyBingoView);
    }

    private void InitView()
    {
        UpdateListItem();
        UpdateTimer();
    }

    private void UpdateListItem()
    {
        // Rows are ordered by claim flag ascending, then by ID ascending. With (ID 5, flag 1) and
        // (ID 3, flag 0), the flag-0 row comes first; two flag-0 rows with IDs 3 and 7 keep 3
        // before 7. Each meta is cast to CyclicActivitiesMeta without a null check.
        _listMeta.Sort((a, b) =>
        {
            CyclicActivitiesMeta ma = a as CyclicActivitiesMeta;
            CyclicActivitiesMeta mb = b as CyclicActivitiesMeta;
            var fa = Singleton<FestivalActivityBingoConChargeModel>.Instance.GetFlag(ma.SectionID, ma.ActivityID);
            var fb = Singleton<FestivalActivityBingoConChargeModel>.Instance.GetFlag(mb.SectionID, mb.ActivityID);
            if (fa == fb)
            {
                return ma.ID - mb.ID;
            }
            else
            {
                return fa - fb;
            }
        });
        // Setting numItems makes the list call OnItemRenderer, so the sort must come first for
        // rows to appear in sorted order.
        _uiMid.listItem.numItems = _listMeta.Count;
    }

    private void UpdateTimer()
    {
        // 启动定时器
        StartTimer();
    }

    private void OnItemRenderer(int index, GObject item)
    {
        CyclicActivitiesMeta tempMeta = _listMeta[index] as CyclicActivitiesMeta;
        List<ItemInfo> itemInfos =
            Singleton<FestivalActivityBingoConChargeModel>.Instance.GetListItemInfo(tempMeta.ID);
        Controller cType = item.asCom.GetController("ctrlType");
        GTextField textDes = item.asCom.GetChild("textDes").asTextField;
        GProgressBar programBar = item.asCom.GetChild("programBar").asProgress;
        GTextField textProcess = item.asCom.GetChild("textProcess").asTextField;
        GList listReward = item.asCom.GetChild("listReward").asList;
        // The closure captures this row's itemInfos, so each reward cell reads the rewards of the
        // meta this row was rendered for.
        listReward.itemRenderer = (_index, _item) =>
        {
            ItemInfo itemInfo = itemInfos[_index];
            (_item as CommonItemCom).SetData(itemInfo);
            (_item as CommonItemCom).AddClickShowTip();
        };
        listReward.SetVirtual();
        GButton btnNoGet = item.asCom.GetChild("btnNoGet").asButton;
        GButton btnGet = item.asCom.GetChild("btnGet").asButton;
        // Every row uses the same model-wide current value; only the target CheckNum differs. With
        // current 150 and CheckNum 100 the text reads 150/100 and the row counts as reached.
        int currValue = Singleton<FestivalActivityBingoConChargeModel>.Instance.GetCurrvalue();
        int maxVlaue = tempMeta.CheckNum;
        // TargText is used as a format string whose {0} receives CheckNum wrapped in a color tag.
        textDes.text =
            string.Format(tempMeta.TargText, string.Format("[color=#DE9A49]{0}[/color]", tempMeta.CheckNum));
        programBar.max = maxVlaue;
        programBar.value = currValue;
        textProcess.text = $"{currValue}/{maxVlaue}";
        listReward.numItems = itemInfos.Count;
        int flag = Singleton<FestivalActivityBingoConChargeModel>.Instance.GetFlag(tempMeta.SectionID, tempMeta.ActivityID);
        bool reddot = false;
        // Three outcomes: reached with flag 1 sets controller index 1 and the _7 text; reached
        // with any other flag sets index 0 with a claim handler; not reached sets index 1 and the
        // _5 text.
        if (currValue >= maxVlaue)
        {
            if (flag == 1)
            {
                cType.selectedIndex = 1;
                btnNoGet.title = LanguageManager.Get("FestivalLoginRewards_7");
                // Clearing the handler stops a reused row from keeping a claim action bound by an
                // earlier render.
                btnGet.onClick.Clear();
            }
            else
            {
                cType.selectedIndex = 0;
                btnGet.title = LanguageManager.Get("FestivalLoginRewards_6");
                // onClick.Set replaces any earlier handler; the click sends the model's current
                // activity ID with this row's SectionID.
                btnGet.onClick.Set(() =>
                {
                    int activityID = Singleton<FestivalActivityBingoConChargeModel>.Instance.GetCurActivityID();
                    Singleton<FestivalActivityModule>.Instance.SendGetFestivalReward(activityID, tempMeta.SectionID);
                });
            }
        }
        else
        {
            cType.selectedIndex = 1;
            btnNoGet.title = LanguageManager.Get("FestivalLoginRewards_5");
            btnGet.onClick.Clear();
        }

        Singleton<RedManager>.Instance.SetBtnRedPointState(btnGet, reddot);
    }

    #region 定时器更新时间

    private void StartTimer()
    {
        // 启动定时器，每秒更新一次活动剩余时间
        if (_timer != null)
        {
            // Stopping a running timer first keeps only one timer alive when StartTimer is called
            // again.
            _timer.Stop();
            _timer = null;
        }

        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer, true, "");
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
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        int leftEndTime = _endTime - curTime;
        // Only a negative remainder stops the timer, so at exactly zero seconds left the countdown
        // is still written once.
        if (leftEndTime < 0)
        {
            // 停止定时器
            StopTimer();
            return;
        }

        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2",
            Singleton<TimeManager>.Instance.GetCountdownTime(leftEndTime, true, true));
    }

    #endregion
}
