/*
 * Shows one page of festival exchange offers of type TYPE_1, plus a countdown to the activity's
 * end. On each show it fetches the open offer rows and the end time from FestivalExchangeModel. It
 * then sizes a virtual list whose renderer builds each row from that offer's config and the server
 * info. Each row's get button acts on flags worked out at render time. A
 * FestivalExchangeDataChanged event only resets the list size, so rows are rebuilt from current
 * data. A one-second timer from TimeManager drives the countdown until it runs out or the panel is
 * disabled.
 */
using System.Collections.Generic;
using System;
using TALNEZOGame;


public class FestivalExchangeView : UIPanelBase {
    private MidFestivalExchangeView _uiMid;
    /// <summary>
    /// Handle of the running one-second countdown; null when no countdown is active, which
    /// StartTimer and StopTimer rely on.
    /// </summary>
    private Timer _timer;
    /// <summary>
    /// Activity end as a server time in seconds, compared with TimeManager.ServerTimeSecInt on
    /// every tick.
    /// </summary>
    private int _endTime;
    /// <summary>
    /// Offer rows for this page, reloaded on every show; the list row index is used directly as an
    /// index into this list.
    /// </summary>
    private List<IMeta> _listMeta;

    public override void OnInitUIMid() {
        _uiMid = new MidFestivalExchangeView(this.view);
        // As a virtual list, rows are created only for visible slots and filled through
        // OnItemRenderer, so the renderer must rebuild a row fully from its index each time.
        _uiMid.listItem.SetVirtual();
        _uiMid.listItem.itemRenderer = OnItemRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
        
    }

    public override void OnAddUIListener() {
        _uiMid.btnTips.onClick.Set(OnClickBtnTips);
        // Paired with the RemoveListener in OnRemoveUIListener so the handler is not left
        // registered after the panel's listeners are removed.
        AddListener(UIEventType.FestivalExchangeDataChanged, OnDataChanged);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.FestivalExchangeDataChanged, OnDataChanged);
    }

    public override void OnShow(object _obj = null) {
        // Fetched on every show, not only at creation, so offers that open or close between shows
        // are picked up.
        _listMeta = Singleton<FestivalExchangeModel>.Instance.GetAllOpenMetas(EnumFestivalExchangeType.TYPE_1);
        _endTime = Singleton<FestivalExchangeModel>.Instance.GetEndTime(EnumFestivalExchangeType.TYPE_1);
        InitView();
    }

    public override void OnEnable() {
    }

    public override void OnHide() {
    }

    public override void OnDisable() {
        // Stops the countdown so it does not keep ticking and writing to textTime while the panel
        // is not active.
        StopTimer();
    }

    private void OnDataChanged(object obj) {
        // Only the list size is reset; the end time and offer rows loaded in OnShow stay as they
        // were.
        UpdateListItem();
    }

    private void OnClickBtnTips(FairyGUI.EventContext context) {
        // The tip text comes from the GlobalTextDB row keyed "FestivalExchange_Tips", and the
        // popup is anchored on the tips button.
        var meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "FestivalExchange_Tips") as GlobalTextMeta;
        Singleton<ToolManager>.Instance.ShowDescription(
            LanguageManager.Get("ToolManager_11"), 
            meta.TalkShow,
            _uiMid.btnTips);
    }

    private void InitView() {
        UpdateListItem();
        UpdateTimer();
    }

    private void UpdateListItem() {
        // Setting numItems lets the list call OnItemRenderer for its rows, which recomputes
        // counts, red points and button flags.
        _uiMid.listItem.numItems = _listMeta.Count;
    }

    private void UpdateTimer() {
        StartTimer();
    }

    private void OnItemRenderer(int index, FairyGUI.GObject item) {
        var exchangeMeta = _listMeta[index] as FestivalExchangeMeta;
        var serverInfo = Singleton<FestivalExchangeModel>.Instance.GetServerInfo(exchangeMeta.Id);
        var needcontItemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(exchangeMeta.Needcont, "|", ":", false);
        // Only the first parsed reward entry is shown, so a Reward string with several entries
        // displays just the first.
        var rewardItemInfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(exchangeMeta.Reward, "|", ":", true)[0];
        var textDes = item.asCom.GetChild("textDes").asTextField;
        var list = item.asCom.GetChild("listMaterrial") as FairyGUI.GList;
        var comItem = item.asCom.GetChild("comItem") as CommonItemCom;
        var btnGet = item.asCom.GetChild("btnGet") as FairyGUI.GButton;
        // With no server info for this offer, zero exchanges are assumed.
        var sum = serverInfo == null ? 0 : serverInfo.Num;
        // Remaining count is clamped at zero, e.g. Maxcont 5 with Num 2 passes 3 and 5, while Num
        // 7 passes 0 and 5.
        textDes.text = LanguageManager.GetFormat("FestivalExchange_7", Math.Max(0, exchangeMeta.Maxcont - sum), exchangeMeta.Maxcont);

        // 固定兑换物品
        comItem.SetData(rewardItemInfo);
        comItem.AddClickShowTip();

        // The material sub-list always has four slots, because numItems is set to 4 right after
        // this, and this closure captures this row's needcontItemInfos so each slot reads the
        // right row's materials.
        list.itemRenderer = (_index, _item) => {
            var itemCom = _item.asCom.GetChild("comItem") as CommonItemCom;
            var imagePlus = _item.asCom.GetChild("imagePlus") as FairyGUI.GImage;
            // Slots past the number of required materials are hidden, e.g. with two materials
            // slots 2 and 3 are invisible.
            if (_index < needcontItemInfos.Count) {
                var itemInfo = needcontItemInfos[_index];
                int selfCount = (int)Singleton<ItemModel>.Instance.GetItemCountAllTypeBag(itemInfo.itemId);
                int needCount = itemInfo.itemCount;
                itemCom.SetData(itemInfo);
                itemCom.SetCountText(Singleton<ToolManager>.Instance.GetCostStr(selfCount, needCount));
                itemCom.AddClickShowTip();
                itemCom.visible = true;
            } else {
                itemCom.visible = false;
            }
            // The plus sign appears only between filled slots, e.g. with two materials only slot 0
            // shows it; with none, no slot shows it.
            imagePlus.visible = _index < needcontItemInfos.Count - 1;
        };

        // 兑换查询物品
        list.numItems = 4;
        // These flags are read once per render and captured by the click handler below, so a click
        // acts on the state as of the last time this row was rendered.
        var (isCanDo, isNotBindButSum, needDCount, isMaxCount) = Singleton<FestivalExchangeModel>.Instance.CanBeExchanged(exchangeMeta.ActId, exchangeMeta.Id);
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnGet, isCanDo);

        // 点击兑换中
        btnGet.onClick.Set(() => {
            // Checks run in a fixed order: the max-count tip takes precedence over the
            // not-possible tip, and only then is the request sent, with or without a confirmation.
            if (isMaxCount) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_3"));
                return;
            }
            if (!isCanDo) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalExchange_5"));
                return;
            }
            if (isCanDo && isNotBindButSum) {
                // When isNotBindButSum is set, the request is sent only after the user confirms a
                // prompt formatted with needDCount.
                Singleton<ToolManager>.Instance.ShowCheck("", 
                                                          LanguageManager.GetFormat("ToolManager_2", needDCount), 
                                                          () => {
                                                              Singleton<FestivalActivityModule>.Instance.SendGetFestivialExchangeRewards(exchangeMeta.Id);
                                                          },
                                                          null, 
                                                          UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, 
                                                          UIParamTipCheck.KeepType.Cancel, "FestivalExchangeRewards");
                return;
            }
            if (isCanDo && !isNotBindButSum) {
                Singleton<FestivalActivityModule>.Instance.SendGetFestivialExchangeRewards(exchangeMeta.Id);
                return;
            }
        });
    }

    private void StartTimer() {
        // Any previous timer is stopped first so that only one countdown ever ticks for this
        // panel.
        if (_timer != null) {
            _timer.Stop();
            _timer = null;
        }
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer, true);
    }

    private void StopTimer() {
        _uiMid.textTime.text = "";
        if (_timer != null) {
            _timer.Stop();
            _timer = null;
        }
    }

    private void OnTimer(float leftTime, bool state) {
        // For example, an end time of 1000 with server time 940 gives 60 seconds to format; once
        // server time passes 1000 the value goes negative and the countdown is cleared.
        int secondsLeft = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (secondsLeft < 0) {
            StopTimer();
            return;
        }
        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(secondsLeft, true, true));
    }
}
