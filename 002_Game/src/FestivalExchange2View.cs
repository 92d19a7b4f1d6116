/*
 * Shows the festival exchange entries of type TYPE_2 in a virtual list, with a countdown to the
 * exchange end time. OnShow loads the open metas and end time from FestivalExchangeModel, fills
 * the list and starts a ticking timer, and OnDisable stops it. Each row shows the remaining
 * exchanges, up to four cost items with owned and needed counts, the first reward item, and a get
 * button. The button's click path follows a check result taken at render time. A
 * FestivalExchangeDataChanged event re-renders the rows so those results and counts refresh.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using TALNEZOGame;

public class FestivalExchange2View : UIPanelBase
{
    private MidFestivalExchange2View _uiMid;

    /// <summary>
    /// Countdown timer. At most one runs at a time, because StartTimer stops the previous one
    /// first.
    /// </summary>
    private Timer _timer;
    /// <summary>
    /// End of the exchange in server seconds, compared with ServerTimeSecInt on every tick.
    /// </summary>
    private int _endTime;

    private List<IMeta> _listMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalExchange2View(view);

        _uiMid.listItem.SetVirtual();
        _uiMid.listItem.itemRenderer = OnItemRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
    }

    public override void OnAddUIListener()
    {
        _uiMid.btnTips.onClick.Set(OnClickBtnTips);
        // The data listener is removed again in OnRemoveUIListener.
        AddListener(UIEventType.FestivalExchangeDataChanged, OnDataChanged);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FestivalExchangeDataChanged, OnDataChanged);
    }

    public override void OnShow(object _obj = null)
    {
        _listMeta = Singleton<FestivalExchangeModel>.Instance.GetAllOpenMetas(EnumFestivalExchangeType.TYPE_2);
        _endTime = Singleton<FestivalExchangeModel>.Instance.GetEndTime(EnumFestivalExchangeType.TYPE_2);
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
        this.UpdateListItem();
    }

    private void OnClickBtnTips(EventContext context)
    {
        // The help text comes from the GlobalTextDB row keyed for this exchange type.
        var globalTextMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "FestivalExchange_Tips2") as GlobalTextMeta;
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), globalTextMeta.TalkShow, _uiMid.btnTips, 300);
    }


    private void InitView()
    {
        UpdateListItem();
        UpdateTimer();
    }
    private void UpdateListItem()
    {
        _uiMid.listItem.numItems = _listMeta.Count;
    }
    private void UpdateTimer()
    {
        StartTimer();
    }

    private void OnItemRenderer(int index, GObject item)
    {
        var meta = _listMeta[index] as FestivalExchangeMeta;
        var serverData = Singleton<FestivalExchangeModel>.Instance.GetServerInfo(meta.Id);
        var needcontItemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.Needcont, "|", ":", false);
        // Only the first parsed reward item is shown.
        var rewardItemInfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.Reward)[0];

        GTextField textDes = item.asCom.GetChild("textDes").asTextField;
        GList listMaterrial = item.asCom.GetChild("listMaterrial") as GList;
        CommonItemCom comItem = item.asCom.GetChild("comItem") as CommonItemCom;
        GButton btnGet = item.asCom.GetChild("btnGet") as GButton;
        // A missing server record counts as zero exchanges. Remaining is floored at 0, so Maxcont
        // 5 with 7 done shows 0 of 5.
        int exchangedNum = serverData == null ? 0 : serverData.Num;
        textDes.text = LanguageManager.GetFormat("FestivalExchange_7", System.Math.Max(0, meta.Maxcont - exchangedNum), meta.Maxcont);

        comItem.SetData(rewardItemInfo, true);
        comItem.AddClickShowTip();
        // The material list has four fixed slots, and slots past the cost count are hidden. A plus
        // sign follows every cost but the last, so three costs show plus signs at slots 0 and 1.
        listMaterrial.itemRenderer = (_index, _item)=> {
            var _comItem = _item.asCom.GetChild("comItem") as CommonItemCom;
            var imagePlus = _item.asCom.GetChild("imagePlus") as GImage;
            if (_index < needcontItemInfos.Count)
            {
                var _itemInfo = needcontItemInfos[_index];
                int costAmount = (int)Singleton<ItemModel>.Instance.GetItemCountAllTypeBag(_itemInfo.itemId, false);
                int needAmount = _itemInfo.itemCount;
                _comItem.SetData(_itemInfo, true);
                _comItem.SetCountText(Singleton<ToolManager>.Instance.GetCostStr(costAmount, needAmount));
                _comItem.AddClickShowTip();
                _comItem.visible = true;
            }
            else
            {
                _comItem.visible = false;
            }
            imagePlus.visible = _index < needcontItemInfos.Count - 1;
        };
        listMaterrial.numItems = 4;

        // Computed once per render and captured by the click handler, so a click reflects the
        // state at the last re-render.
        var (isCanDo, isNotBindButSum, needDCount, isMaxCount) = Singleton<FestivalExchangeModel>.Instance.CanBeExchanged(meta.ActId, meta.Id);
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnGet, isCanDo);
        btnGet.onClick.Set(() => {
            // The checks run in order: limit reached, then cannot exchange, then exchangeable but
            // needing a confirmation that shows needDCount, and otherwise the request is sent
            // directly.
            if (isMaxCount)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_3"));
                return;
            }

            if (!isCanDo)  
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_5"));
                return;
            }

            if (isCanDo && isNotBindButSum)   
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("ToolManager_2", needDCount), () =>
                {
                    Singleton<FestivalActivityModule>.Instance.SendGetFestivialExchangeRewards(meta.Id);
                },
                    null, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0,
                    UIParamTipCheck.KeepType.Cancel, "FestivalExchangeRewards");
                return;
            }

            if (isCanDo && !isNotBindButSum)  
            {
                Singleton<FestivalActivityModule>.Instance.SendGetFestivialExchangeRewards(meta.Id);
            }
        });
    }

    private void StartTimer()
    {
        if (null != _timer)
        {
            _timer.Stop();
            _timer = null;
        }
        // Any running timer is stopped just above, so a restart never leaves two timers ticking.
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
    }

    private void StopTimer()
    {
        // Clears the countdown text even when no timer is running.
        _uiMid.textTime.text = "";
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    private void OnTimer(float leftTime, bool state)
    {
        // Remaining time is recomputed from server time rather than taken from the tick arguments.
        // For example, an end of 1000 with server time 940 shows 60 seconds, formatted. Once the
        // value goes negative, the timer stops and the text clears.
        int leftTimeInt = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (leftTimeInt < 0)
        {
            StopTimer();
            return;
        }
        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(leftTimeInt));
    }
}
