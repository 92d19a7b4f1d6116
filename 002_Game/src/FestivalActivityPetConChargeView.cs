/*
 * Shows the pet recharge festival rows and a countdown to the end of the activity. OnShow takes
 * the open metas and end time from FestivalActivityPetConChargeModel. InitView then sorts and
 * fills the list and starts the timer, and OnItemRenderer builds each row from the model's current
 * value and the claim flag for the row's SectionID. The FestivalLoginRewardsDataChanged event only
 * re-sorts and re-renders the list. OnDisable stops the timer and clears the time text, and all
 * widget access goes through _uiMid built in OnInitUIMid.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;
using TALNEZOGame;

public class FestivalActivityPetConChargeView : UIPanelBase
{
    private MidFestivalActivityPetConChargeView _uiMid;
    private Timer _timer;
    /// <summary>
    /// Server-time second at which the countdown ends; OnTimer subtracts ServerTimeSecInt from it.
    /// </summary>
    private int _endTime;
    /// <summary>
    /// Open metas from the model; sorted in place on each refresh and read by row index in
    /// OnItemRenderer.
    /// </summary>
    private List<IMeta> _listMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalActivityPetConChargeView(view);
        _uiMid.listItem.itemRenderer = OnItemRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
        _uiMid.btnGoTaoTaoLe.onClick.Set(OnClickBtnGoTaoTaoLe);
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
        _listMeta = Singleton<FestivalActivityPetConChargeModel>.Instance.GetAllOpenMetas();
        _endTime = Singleton<FestivalActivityPetConChargeModel>.Instance.GetEndTime();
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
    private void OnClickBtnGoTaoTaoLe(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TaoTaoLeView);
    }

    private void InitView()
    {
        UpdateListItem();
        UpdateTimer();
    }

    private void UpdateListItem()
    {
        // Rows are ordered by the SectionID flag ascending, then by ID ascending. With (ID 4, flag
        // 1) and (ID 9, flag 0), ID 9 comes first; equal flags with IDs 2 and 6 keep 2 before 6.
        // Metas are cast to CyclicActivitiesMeta without a null check.
        _listMeta.Sort((a, b) =>
        {
            CyclicActivitiesMeta ma = a as CyclicActivitiesMeta;
            CyclicActivitiesMeta mb = b as CyclicActivitiesMeta;
            var fa = Singleton<FestivalActivityPetConChargeModel>.Instance.GetFlag(ma.SectionID);
            var fb = Singleton<FestivalActivityPetConChargeModel>.Instance.GetFlag(mb.SectionID);
            if (fa == fb)
            {
                return ma.ID - mb.ID;
            }
            else
            {
                return fa - fb;
            }
        });
        // Setting numItems triggers OnItemRenderer, so the sort has to come first.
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
            Singleton<FestivalActivityPetConChargeModel>.Instance.GetListItemInfo(tempMeta.ID);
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
        // One model-wide current value is compared against each row's CheckNum. With current 40
        // and CheckNum 50 the text reads 40/50 and the row is not reached.
        int currValue = Singleton<FestivalActivityPetConChargeModel>.Instance.GetCurrvalue();
        int maxVlaue = tempMeta.CheckNum;
        // TargText acts as a format string whose {0} receives CheckNum wrapped in a color tag.
        textDes.text =
            string.Format(tempMeta.TargText, string.Format("[color=#DE9A49]{0}[/color]", tempMeta.CheckNum));
        programBar.max = maxVlaue;
        programBar.value = currValue;
        textProcess.text = $"{currValue}/{maxVlaue}";
        listReward.numItems = itemInfos.Count;
        int claimFlag = Singleton<FestivalActivityPetConChargeModel>.Instance.GetFlag(tempMeta.SectionID);
        bool reddot = false;
        // Reached with flag 1 sets controller index 1 and the _7 text. Reached with any other flag
        // sets index 0 and binds the claim. Not reached sets index 1 and the _5 text.
        if (currValue >= maxVlaue)
        {
            if (claimFlag == 1)
            {
                cType.selectedIndex = 1;
                btnNoGet.title = LanguageManager.Get("FestivalLoginRewards_7");
                // Clearing stops a reused row from keeping a claim handler bound by an earlier
                // render.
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
                    int activityID = Singleton<FestivalActivityPetConChargeModel>.Instance.GetCurActivityID();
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
            // Stopping any running timer first keeps only one timer alive when StartTimer runs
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
        // Only a negative remainder stops the timer, so zero seconds left still writes the
        // countdown once.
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
