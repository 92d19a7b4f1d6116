/*
 * Lists every pending reward retrieval from the recovery model, one RewardRecoveryItemCom per
 * dictionary key. It also shows the remaining free count and an empty-state controller, and ticks
 * a countdown to the next server day. The whole list is rebuilt on show and whenever
 * RewardRetrievalUpdate fires.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Constant;



public class RewardRecoveryView : UIPanelBase
{
    private MidRewardRecoveryView _uiMid;
    private List<int> _keys;
    double _lastUpdataTime = 0;

    Dictionary<GObject, RewardRecoveryItemCom> _items = new Dictionary<GObject, RewardRecoveryItemCom>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidRewardRecoveryView(view);

        _uiMid.list.itemRenderer = OnListItemRenderer;
    }

    public override void OnCreate(object obj = null)
    {
        InitMoneyBar(_uiMid.comMoneyBar, new MoneyTypeInfo[] { MoneyType.Diamond});
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);

        _uiMid.btnTips.onClick.Add(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Retrieve_Tips");
        });
    }

    public override void OnShow(object obj = null)
    {
        UpdateUI();
    }

    public void UpdateUI(object obj = null)
    {
        // The key snapshot must be taken before numItems is set, because setting it calls
        // OnListItemRenderer, which indexes _keys by row position.
        _keys = Singleton<RewardRecoveryModel>.Instance.RewardRetrievalInfo.Keys.ToList();
        _uiMid.list.numItems = Singleton<RewardRecoveryModel>.Instance.RewardRetrievalInfo.Count;
        _uiMid.count.SetVar("count", Singleton<RewardRecoveryModel>.Instance.GetFreeNum().ToString()).FlushVars();
        // Controller page 1 is the empty state, chosen only when there are no entries.
        _uiMid.cNull.selectedIndex = Singleton<RewardRecoveryModel>.Instance.RewardRetrievalInfo.Count == 0 ? 1 : 0;
    }

    private void OnListItemRenderer(int index, GObject item)
    {
        if (_items.TryGetValue(item, out var com) == false)
        {
            com = item as RewardRecoveryItemCom;
            _items.Add(item, com);
        }
        int key = _keys[index];
        int retrievalCount = Singleton<RewardRecoveryModel>.Instance.RewardRetrievalInfo[key];
        com.SetData(key, retrievalCount);
    }

    public override void OnUpdate()
    {
        // Throttles the countdown to twice a second of server time: at time 100.2 the next refresh
        // is set for 100.7, and earlier frames return here. The initial value of 0 lets the first
        // frame through.
        if (_lastUpdataTime - Singleton<TimeManager>.Instance.ServerTimeSecDouble > 0)
        {
            return;
        }
        _lastUpdataTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 0.5;

        int time = Singleton<TimeManager>.Instance.GetServerToNextDayTime();
        _uiMid.time.SetVar("timeStr", Singleton<TimeManager>.Instance.ConvertSecToTimeStr(time)).FlushVars();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RewardRetrievalUpdate, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RewardRetrievalUpdate, UpdateUI);
    }
}
