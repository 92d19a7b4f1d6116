/*
 * Shows the festival login reward tiers, each with progress, its rewards and a claim button, along
 * with a countdown to the event's end. OnShow loads the open metas and the end time from
 * FestivalLoginRewardsModel, sorts and renders the list, and starts a one-second timer. A
 * FestivalLoginRewardsDataChanged event sorts and redraws again. Each row compares the model's
 * single current value with its tier target and reads the claim flag to pick its state. Claiming
 * sends the current activity id and the tier's SectionID through FestivalActivityModule, and
 * OnDisable stops the timer.
 */
using System.Collections.Generic;
using FairyGUI;
using TALNEZOGame;

public class FestivalLoginRewardsView : UIPanelBase
{
    private MidFestivalLoginRewardsView _uiMid;
    private Timer _timer;
    private int _endTime;
    private List<IMeta> _listMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalLoginRewardsView(view);
        _uiMid.listItem.itemRenderer = OnItemRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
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
        _listMeta = Singleton<FestivalLoginRewardsModel>.Instance.GetAllOpenMetas();
        _endTime = Singleton<FestivalLoginRewardsModel>.Instance.GetEndTime();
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

    private void InitView()
    {
        UpdateListItem();
        UpdateTimer();
    }

    private void UpdateListItem()
    {
        // Sorts _listMeta in place by claim flag, ascending, then by ID. Since flag 1 is treated
        // as claimed, a tier with flag 0 comes before a claimed one; tiers with equal flags keep
        // ascending ID order.
        _listMeta.Sort((a, b) =>
        {
            var metaA = a as CyclicActivitiesMeta;
            var metaB = b as CyclicActivitiesMeta;
            var flaga = Singleton<FestivalLoginRewardsModel>.Instance.GetFlag(metaA.SectionID);
            var flagb = Singleton<FestivalLoginRewardsModel>.Instance.GetFlag(metaB.SectionID);
            if (flaga == flagb)
                return metaA.ID - metaB.ID;
            return flaga - flagb;
        });
        _uiMid.listItem.numItems = _listMeta.Count;
    }

    private void UpdateTimer()
    {
        StartTimer();
    }


    private void OnItemRenderer(int index, GObject item)
    {
        var tempMeta = _listMeta[index] as CyclicActivitiesMeta;
        var itemInfos = Singleton<FestivalLoginRewardsModel>.Instance.GetListItemInfo(tempMeta.ID);

        var ctrlType = item.asCom.GetController("ctrlType");
        var textDes = item.asCom.GetChild("textDes").asTextField;
        var programBar = item.asCom.GetChild("programBar").asProgress;
        var textProcess = item.asCom.GetChild("textProcess").asTextField;
        var listReward = item.asCom.GetChild("listReward").asList;
        // The nested renderer captures this row's itemInfos and is reassigned on every render, so
        // a recycled row shows its own rewards.
        listReward.itemRenderer = (_index, _item) =>
        {
            var itemInfo = itemInfos[_index];
            (_item as CommonItemCom).SetData(itemInfo);
            (_item as CommonItemCom).AddClickShowTip();
        };
        listReward.SetVirtual();
        var btnNoGet = item.asCom.GetChild("btnNoGet").asButton;
        var btnGet = item.asCom.GetChild("btnGet").asButton;

        // One current value is shared by all tiers; only the target differs per row.
        var curValue = Singleton<FestivalLoginRewardsModel>.Instance.GetCurrvalue();
        var target = tempMeta.CheckNum;

        // The {0} placeholder in TargText gets the target number wrapped in a color tag.
        textDes.text = string.Format(tempMeta.TargText, $"[color=#DE9A49]{tempMeta.CheckNum}[/color]");
        programBar.max = target;
        programBar.value = curValue;
        textProcess.text = $"{curValue}/{target}";
        listReward.numItems = itemInfos.Count;

        var claimFlag = Singleton<FestivalLoginRewardsModel>.Instance.GetFlag(tempMeta.SectionID);

        bool isRed = false;
        // There are three states. A reached target with flag 1 shows the claimed text on
        // controller page 1. A reached target that is not yet claimed shows the claim button on
        // page 0. An unreached target, such as current 3 against CheckNum 5, shows the not-reached
        // text on page 1.
        if (curValue >= target)
        {
            if (claimFlag == 1)
            {
                ctrlType.selectedIndex = 1;
                btnNoGet.title = LanguageManager.Get("FestivalLoginRewards_7");
                // The handler is cleared so a recycled row cannot keep a claim action from its
                // previous tier.
                btnGet.onClick.Clear();
            }
            else
            {
                ctrlType.selectedIndex = 0;
                btnGet.title = LanguageManager.Get("FestivalLoginRewards_6");
                btnGet.onClick.Set(() =>
                {
                    // The activity id is read when the button is clicked, not when the row is
                    // rendered.
                    var festivalActivityID = Singleton<FestivalLoginRewardsModel>.Instance.GetCurActivityID();
                    Singleton<FestivalActivityModule>.Instance.SendGetFestivalReward(festivalActivityID, tempMeta.SectionID);
                });
            }
        }
        else
        {
            ctrlType.selectedIndex = 1;
            btnNoGet.title = LanguageManager.Get("FestivalLoginRewards_5");
            btnGet.onClick.Clear();
        }

        // isRed is not changed in any branch, so this call always passes false for the button's
        // red point.
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnGet, isRed);
    }


    private void StartTimer()
    {
        // Any running timer is stopped before a new one starts, so only one ticks.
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
        // A negative remaining time stops the timer and clears the text; zero still shows a
        // countdown.
        var leftSecond = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (leftSecond < 0)
        {
            StopTimer();
            return;
        }

        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(leftSecond));
    }
}
