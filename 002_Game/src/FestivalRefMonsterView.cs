/*
 * Shows the refresh-monster festival activity. It lists the monsters gathered from every open
 * activity row, each with a count from the model and the event drops active right now, plus a
 * countdown and a teleport button. OnShow loads the open rows, asks the server for fresh data and
 * starts a one-second countdown. The FestivalRefMonsterChanged event rebuilds the monster list,
 * and OnDisable stops the timer.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using System;
using System.Collections.Generic;
using TALNEZOGame;

public class FestivalRefMonsterView : UIPanelBase
{
    private MidFestivalRefMonsterView _uiMid;
    private Timer _timer;
    private int _endTime;
    private List<IMeta> _listMeta;
    private List<int> _listMonsterIds;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalRefMonsterView(view);
        // The renderer and button handler are bound once here. The list only sets numItems
        // afterwards, which makes the renderer run per row.
        _uiMid.listItem.itemRenderer = this.OnListItemRenderer;
        _uiMid.btnGo.onClick.Set(this.onClickBtnGo);
    }

    public override void OnCreate(object _obj = null)
    {
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.FestivalRefMonsterChanged, this.OnDataChanged);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FestivalRefMonsterChanged, this.OnDataChanged);
    }

    public override void OnShow(object _obj = null)
    {
        // The open activity rows drive the teleport target, the description texts and the monster
        // list.
        _listMeta = Singleton<FestivalRefMonsterModel>.Instance.GetAllOpenMetas();
        if (_listMeta.Count < 0)
        {
            return;
        }

        // Asks the server for current activity data; the FestivalRefMonsterChanged listener
        // rebuilds the list when the model changes.
        Singleton<FestivalActivityModule>.Instance.SendRefMonsterActivityInfo();
        _endTime = Singleton<FestivalRefMonsterModel>.Instance.GetEndTime();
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

    private void onClickBtnGo(EventContext context)
    {
        // Does nothing when no activity row is open.
        if (_listMeta.Count <= 0)
        {
            return;
        }

        var con = _listMeta[0] as RefMonsterActivityMeta;
        // The teleport target is the ConveyId of the first open row only.
        int conveyId = con.ConveyId;
        Singleton<CharModule>.Instance.SendTransmitReq(conveyId, 1);
    }

    private void InitView()
    {
        if (_listMeta.Count > 0)
        {
            var con = _listMeta[0] as RefMonsterActivityMeta;
            _uiMid.textDes_1.text = con.TimeText;
            _uiMid.textDes_2.text = con.DesText;
        }

        UpdateListItem();
        UpdateTimer();
    }

    private void UpdateListItem()
    {
        // The HashSet removes monsters shared by several rows, and sorting gives the list a stable
        // ascending id order.
        HashSet<int> listMonsterIds = new HashSet<int>();
        for (int i = 0; i < _listMeta.Count; i++)
        {
            var con = _listMeta[i] as RefMonsterActivityMeta;
            var listCur = Singleton<FestivalRefMonsterModel>.Instance.GetMonsterIdList(con);
            for (int m = 0; m < listCur.Count; m++)
            {
                listMonsterIds.Add(listCur[m]);
            }
        }

        _listMonsterIds = listMonsterIds.OrderBy(x => x).ToList();
        _uiMid.listItem.numItems = _listMonsterIds.Count;
    }

    private void OnListItemRenderer(int index, GObject item)
    {
        int monsterId = _listMonsterIds[index];
        var monsterDao = Singleton<DaoManager>.Instance.GetDao<MonsterDao>(DBName.MonsterDB);
        MonsterMeta con = monsterDao.Query(monsterId) as MonsterMeta;
        GTextField title = item.asCom.GetChild("textTitle").asTextField;
        GTextField des = item.asCom.GetChild("textDes").asTextField;
        GList lr = item.asCom.GetChild("listReward").asList;
        title.text = con.MonsterName;
        var info = Singleton<FestivalRefMonsterModel>.Instance.GetRefMonsterInfo(monsterId);
        // Monsters with no info in the model show a count of "0".
        des.text = info == null ? "0" : info.MonsterCount.ToString();
        List<ItemInfo> listItems = new List<ItemInfo>();
        HashSet<int> eventDropSet = new HashSet<int>();
        // EventDropGroup is read as "groupId:..."; with no ':' the row shows no drops.
        string[] arr = con.EventDropGroup.Split(":");
        if (arr.Length > 1)
        {
            int groupId = int.Parse(arr[0]);
            var list = Singleton<DaoManager>.Instance.GetDao<EventDropDao>(DBName.EventDropDB).QueryAll();
            for (int i = 0; i < list.Count; i++)
            {
                var meta = list[i] as EventDropMeta;
                // A drop counts only if its Id equals the group id, its OpenTimevalue has been
                // reached and its time window is open right now. Duplicate item ids collapse in
                // the set.
                if (meta.Id == groupId &&
                    Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(meta.OpenTimevalue))
                {
                    int beginTime = 0, endTime = 0;
                    Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue,
                        ref beginTime, ref endTime);
                    if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(beginTime, endTime))
                    {
                        int id = meta.ItemId;
                        eventDropSet.Add(id);
                    }
                }
            }
        }

        var idx = eventDropSet.ToList();
        for (int i = 0; i < idx.Count; i++)
        {
            // Drops are shown by item id with quantity 0.
            listItems.Add(new ItemInfo(idx[i], 0));
        }

        // The lambda captures this row's listItems, so every reward list renders its own monster's
        // drops.
        lr.itemRenderer = (itemIndex, itemObj) =>
        {
            var itemCom = itemObj as CommonItemCom;
            var itemInfo = listItems[itemIndex];
            itemCom.SetData(itemInfo, true);
            itemCom.AddClickShowTip();
        };
        lr.SetVirtual();
        lr.numItems = listItems.Count;
    }

    private void UpdateTimer()
    {
        StartTimer();
    }

    /// <summary>
    /// Any previous timer is stopped first, so only one countdown runs.
    /// </summary>
    private void StartTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }

        _timer = Singleton<TimeManager>.Instance.StartTimer(0d, 1f, OnTimer);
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
        // Remaining time is recomputed from server time on every tick instead of from leftTime.
        var curTime = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        // Once the end time has passed, the timer stops and the countdown text is cleared. At
        // exactly zero, a zero countdown is still shown.
        if (curTime < 0)
        {
            StopTimer();
        }
        else
        {
            _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2",
                Singleton<TimeManager>.Instance.GetCountdownTime(curTime, true, true));
        }
    }
}
