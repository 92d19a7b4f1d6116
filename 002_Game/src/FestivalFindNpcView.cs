/*
 * Shows the festival find-NPC activity: the activity row, chosen by the model's ActId, supplies
 * the time and description text and a teleport id. The NPC entries come from every FindNPCCtrlDB
 * row whose GroupId equals the activity's FindNPCId. Each list row shows the NPC's name, its
 * rewards and its refTime text. The go button sends a transmit request for the activity's
 * ConveyId, and a one-second timer counts down to the model's EndTime.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using TALNEZOGame;
public class FestivalFindNpcView : UIPanelBase {

    private MidFestivalFindNpcView _uiMid;
    private Timer _timer;
    private int _endTime;
    private FindNPCActivityMeta _actMeta;
    /// <summary>
    /// NPC entries gathered from every matching control row in table order; list rows index
    /// straight into it.
    /// </summary>
    private List<FindNpcInfo> _findNpcInfos = new List<FindNpcInfo>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalFindNpcView(this.view);
    }

    public override void OnCreate(object _obj = null)
    {
        // The renderer and button handler are wired once at creation rather than on every show.
        _uiMid.listItem.itemRenderer = OnListItemRenderer;
        _uiMid.btnGo.onClick.Set(onClickBtnGo);
    }

    public override void OnShow(object _obj = null) {
        _actMeta = Singleton<DaoManager>.Instance.Query(DBName.FindNPCActivityDB, Singleton<FestivalFindNpcModel>.Instance.ActId) as FindNPCActivityMeta;
        // Without an activity row the method returns at once, leaving the list, texts and
        // countdown as they were.
        if(_actMeta == null) {
            return;
        }
        // Controller index 0 is used when a teleport id is set (ConveyId above 0) and index 1 when
        // it is not.
        _uiMid.ctShowGo.selectedIndex = _actMeta.ConveyId > 0 ? 0 : 1;
        // Cleared before gathering so showing the panel again does not add the same entries twice.
        _findNpcInfos.Clear();
        var findNPCCtrlMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.FindNPCCtrlDB);
        for(int i = 0, max = findNPCCtrlMetas.Count; i < max; i++) {
            var findNPCCtrlMeta = findNPCCtrlMetas[i] as FindNPCCtrlMeta;
            if(findNPCCtrlMeta.GroupId == _actMeta.FindNPCId) {
                _findNpcInfos.AddRange(findNPCCtrlMeta.FindNpcInfos);
            }
        }
        // List size is set only after every matching group has been gathered, so rows never index
        // past the collected entries.
        _uiMid.listItem.numItems = _findNpcInfos.Count;
        _endTime = Singleton<FestivalFindNpcModel>.Instance.EndTime;
        InitView();
    }

    public override void OnEnable() {

    }

    public override void OnHide() {
    }

    public override void OnDisable() {
        StopTimer();
    }

    private void onClickBtnGo(EventContext context) {
        if(_actMeta == null) {
            return;
        }
        int conveyId = _actMeta.ConveyId;
        // Uses the ConveyId of the activity row loaded in the last OnShow.
        Singleton<CharModule>.Instance.SendTransmitReq(conveyId, 1);
    }

    private void InitView() {
        if(_actMeta != null) {
            _uiMid.textDes_1.text = _actMeta.TimeText;
            _uiMid.textDes_2.text = _actMeta.DesText;
        }
        UpdateTimer();
    }

    private void OnListItemRenderer(int index, GObject item) {
        var findNpcInfo = _findNpcInfos[index];
        string npcId = findNpcInfo.NpcId;
        var npcListMeta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, npcId) as NpcListMeta;
        var textTitle = item.asCom.GetChild("textTitle").asTextField;
        var textDes = item.asCom.GetChild("textDes").asTextField;
        var listReward = item.asCom.GetChild("listReward").asList;
        textTitle.text = npcListMeta.NpcName;
        // Fills the row's reward sub-list from this NPC entry's Rewards through UIHelper.
        Singleton<UIHelper>.Instance.SetItemList(listReward, findNpcInfo.Rewards);
        textDes.text = findNpcInfo.refTime;
    }

    private void UpdateTimer() {
        StartTimer();
    }

    private void StartTimer() {
        // Any earlier timer is stopped first so only one countdown runs.
        if(_timer != null) {
            _timer.Stop();
            _timer = null;
        }
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer, true);
    }

    private void StopTimer() {
        _uiMid.textTime.text = "";
        if(_timer != null) {
            _timer.Stop();
            _timer = null;
        }
    }

    private void OnTimer(float leftTime, bool state) {
        // Remaining seconds are end time minus server time; once that goes negative the countdown
        // text is cleared and the timer stops.
        int _leftTime = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if(_leftTime < 0) {
            StopTimer();
            return;
        }
        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(_leftTime, true, true));
    }

}
