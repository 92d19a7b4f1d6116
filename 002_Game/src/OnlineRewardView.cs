/*
 * Shows online-time rewards: each entry has a required online duration, a countdown, a reward
 * strip and a claim button. A timer started in OnShow and stopped in OnDisable calls UpdateView on
 * each tick, and so does the REFRESH_ONLINEREWARD event. UpdateView re-sorts _onlineRewardMetas
 * and rewrites the existing list children in place. The child count is set only once, in InitData,
 * so the refresh relies on that many children already existing.
 */
using System;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;


public class OnlineRewardView : UIPanelBase
{
    private MidOnlineRewardView _uiMid;

    private Timer _timer;

    private List<OnlineTimeMeta> _onlineRewardMetas = new List<OnlineTimeMeta>();

    private string[] _rewardArry;

    public override void OnInitUIMid()
    {
        _uiMid = new MidOnlineRewardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.listOnlineReward.itemRenderer = OnItemRender;
        InitData();
    }


    private void InitData()
    {
        _onlineRewardMetas = OnlineRewardModule.Instance.GetAllMetas();
        _uiMid.listOnlineReward.numItems = _onlineRewardMetas.Count;
        
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        StartTime();
    }

    private void UpdateView(object obj = null)
    {
        // State 1 is mapped to -1 so those entries sort first, then the rest by ascending state,
        // with ties broken by ID: states A(id3)=0, B(id1)=2, C(id2)=1 give C, A, B.
        _onlineRewardMetas.Sort(delegate (OnlineTimeMeta a, OnlineTimeMeta b)
        {
            int state_a = OnlineRewardModule.Instance.GetOnlineRewardState(a.ID);
            int state_b = OnlineRewardModule.Instance.GetOnlineRewardState(b.ID);
            if (state_a == 1) state_a = -1;
            if (state_b == 1) state_b = -1;

            int value = state_a.CompareTo(state_b);
            if (value == 0)
                return a.ID.CompareTo(b.ID);
            else return value;
        });

        UpdateOnlineTimeTip();
        UpdateOnlineItemComs();
    }

    private void UpdateOnlineTimeTip()
    {
        // Online seconds = server now - login time + earlier accumulated time; now 1000, login 900
        // and accumulated 300 give 400.
        int seconds = TimeManager.Instance.ServerTimeSecInt - OnlineRewardModule.Instance.LoginTime + OnlineRewardModule.Instance.CumulativeTime;
        
        string timeStr = TimeManager.Instance.ConvertToChineseTimeFormat(seconds);
        _uiMid.labTime.text = LanguageManager.GetFormat("OnlineRewardView_2", timeStr);
    }

    private void UpdateOnlineItemComs()
    {
        for (int i = 0; i < _onlineRewardMetas.Count; i++)
        {
            int index = i;
            GComponent item = _uiMid.listOnlineReward.GetChildAt(i).asCom;
            Controller ctrl = item.GetController("claimStatus");
            GTextField labTime = item.GetChild("labTimeReward") as GTextField;
            GTextField labCountDown = item.GetChild("labCountDown") as GTextField;
            GList awardList = item.GetChild("awardList") as GList;
            GButton btnClaim = item.GetChild("btnReceive") as GButton;

            OnlineTimeMeta meta = _onlineRewardMetas[index];

            int state = OnlineRewardModule.Instance.GetOnlineRewardState(meta.ID);

            ctrl.selectedIndex = state;

            int needSeconds = meta.Time;
            int currSeconds = TimeManager.Instance.ServerTimeSecInt - OnlineRewardModule.Instance.LoginTime + OnlineRewardModule.Instance.CumulativeTime;
            // With meta.Time 600 and 400 seconds online the label shows 200 seconds; once the
            // value reaches zero or less, the label keeps its last text.
            int countDownSeconds = needSeconds - currSeconds;
            if (countDownSeconds > 0)
            {
                string timeStr = TimeManager.Instance.ConvertToChineseTimeFormat(countDownSeconds);
                labCountDown.text = LanguageManager.GetFormat("OnlineRewardView_3",timeStr);
            }

            // Whole minutes by integer division: 90 seconds shows as 1.
            labTime.text = LanguageManager.GetFormat("OnlineRewardView_1", (Convert.ToInt32(needSeconds / 60)));

            // GiftGroup holds id:count pairs joined by '|'. The shared _rewardArry is overwritten
            // for every entry, so OnRewardItemRender must run for this item before the next
            // iteration replaces it.
            _rewardArry = meta.GiftGroup.Split("|");
            awardList.itemRenderer = OnRewardItemRender;
            awardList.numItems = _rewardArry.Length;

            // Set replaces the previous handler, so repeated ticks don't stack listeners; the
            // lambda captures this iteration's meta.
            btnClaim.onClick.Set(() => OnlineRewardModule.Instance.SendReceiveReward(meta.ID));
        }
    }

    private void OnItemRender(int index, GObject item)
    {
    }

    public void StartTime()
    {
        // Stopping first keeps at most one timer running when OnShow is called again.
        StopTime();
        _timer = TimeManager.Instance.StartTimer(0, 1, OnTimer, true);
        _timer.Start();
    }

    public void StopTime()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public void OnTimer(float time = 0, bool isFinish = false)
    {
        UpdateView(null);
    }

    private void OnRewardItemRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        com.data = index;
        // Each part is split at ':' into item ID and count, e.g. '1001:5' gives item 1001 with
        // count 5.
        string[] parts = _rewardArry[index].Split(":");
        int itemId = Convert.ToInt32(parts[0]);
        int itemCount = Convert.ToInt32(parts[1]);
        (com.GetChild("com_item") as CommonItemCom).SetData(itemId, itemCount, false);
        com.onClick.Set(
            delegate()
            {
                ToolManager.Instance.ShowItemTip(itemId);
            });
    }
    /// <summary>
    /// Same ordering as UpdateView but without moving state 1 ahead: plain ascending state, then
    /// ID.
    /// </summary>
    public int CompareMeta(OnlineTimeMeta A, OnlineTimeMeta B)
    {
        int state_a = OnlineRewardModule.Instance.GetOnlineRewardState(A.ID);
        int state_b = OnlineRewardModule.Instance.GetOnlineRewardState(B.ID);
        int value = state_a.CompareTo(state_b);
        if (value == 0)
            return A.ID.CompareTo(B.ID);
        else return value;
    }
    public override void OnDisable()
    {
        StopTime();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.REFRESH_ONLINEREWARD,UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.REFRESH_ONLINEREWARD,UpdateView);
    }
}
