/*
 * Lists guild events from GuildModel.GuildEventList in a virtual list, turning each event into a
 * time string and a localized description. OnShow asks the server for events and renders the
 * current cached list straight away. GuildMyGuildEventChange re-runs the count update, which
 * re-renders the rows. Each row looks up its event template by id and fills the format
 * placeholders from the event's string parameters, replacing some parameters with buff or
 * localized names.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Module.Guild;

public class EventPage : UIViewBase
{
    private GList _eventList;
    /// <summary>
    /// Holds the wrapper last created per rendered index; reused row objects get a new wrapper on
    /// each render.
    /// </summary>
    private Dictionary<int, EventListItem> _itemList;

    public override void OnCreate(object obj = null)
    {
        _itemList = new Dictionary<int, EventListItem>();

        _eventList = view.GetChild("EventList").asList;
        _eventList.itemRenderer = OnListRenderer;
        _eventList.SetVirtual();
    }

    private void OnListRenderer(int index, GObject gObj)
    {
        GComponent component = gObj as GComponent;
        if (component != null)
        {
            EventListItem compItem = new EventListItem();
            compItem.Awake(component, this);
            _itemList[index] = compItem;
            // The index goes straight into GuildModel's list, so the row count set in
            // SetEventListItemCountAndRefresh must match that list.
            GuildEvent eventRcvData = Singleton<GuildModel>.Instance.GuildEventList[index];
            GuildEventMeta gem = Singleton<DaoManager>.Instance.Query(DBName.GuildEventDB, eventRcvData.Id) as GuildEventMeta;
            String eventDes;
            GuildEventItemData data;
            // Without a template, the row shows error text, logs the id, and returns before Show
            // is called.
            if (gem == null)
            {
                GuildEventItemData errorData = new GuildEventItemData()
                {
                    Time = "Error",
                    EventDes = string.Format("参数错误 无法取到公会事件数据 事件ID = {0}", eventRcvData.Id)
                };
                Logger.LogWarning(string.Format("公会事件参数错误 无法取到公会事件数据 事件ID => {0}", eventRcvData.Id));
                compItem.SetData(errorData);
                return;
            }

            // For id 11, the second parameter is a buff combination id, and its buff's name
            // replaces that parameter in the text; the first and third parameters pass through
            // unchanged.
            if (eventRcvData.Id == 11)
            {
                int buffCombinationID = int.Parse(eventRcvData.Params[1]);
                BuffCombinationMeta buffCombinationMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, buffCombinationID) as BuffCombinationMeta;
                BuffMeta buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, buffCombinationMeta.GetBuffIDInGuildChamber()) as BuffMeta;
                eventDes = string.Format(gem.Event, eventRcvData.Params[0], buffMeta.Name, eventRcvData.Params[2]);
            }
            else
            {
                // All other ids pass every parameter, in order, as format arguments.
                eventDes = string.Format(gem.Event, eventRcvData.Params.ToArray());
            }
     
            data = new GuildEventItemData()
            {
                Time = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(eventRcvData.Time, "yyyy/MM/dd HH:mm"),
                EventDes  = eventDes
            };
            // These ids rebuild the text with localized names. Building keys add one to the
            // parameter, so parameter "2" reads "Guild_Build_Name_3"; duty keys append the raw
            // parameter.
            switch (eventRcvData.Id)
            {
                case 6://建筑名称
                    data.EventDes = string.Format(gem.Event, eventRcvData.Params[0],
                        LanguageManager.Get("Guild_Build_Name_" + (int.Parse(eventRcvData.Params[1]) + 1)), eventRcvData.Params[2]);
                    break;
                case 7://职位名称
                    data.EventDes = string.Format(gem.Event, eventRcvData.Params[0], eventRcvData.Params[1],
                        LanguageManager.Get("GuildDutyName_" + eventRcvData.Params[2]));
                    break;
                case 12://建筑名称
                    data.EventDes = string.Format(gem.Event,
                        LanguageManager.Get("Guild_Build_Name_" + (int.Parse(eventRcvData.Params[0]) + 1)), eventRcvData.Params[1]);
                    break;
            }
            compItem.SetData(data);
            compItem.Show();
        }
    }

    /// <summary>
    /// UI界面显示
    /// </summary>
    /// <param name="pageIdx"></param>
    /// <param name="obj"></param>
    public override void OnShow(int pageIdx, object obj = null)
    {
        // The request and the render are independent: the list first shows cached events, then
        // refreshes whenever GuildMyGuildEventChange is raised.
        Singleton<GuildModel>.Instance.SendGetGuildEventReq();
        RefreshList();
    }

    private void RefreshList(object obj = null)
    {
        SetEventListItemCountAndRefresh();
    }

    void SetEventListItemCountAndRefresh(int? num = null)
    {
        // When num is given, the count is capped at num; otherwise the full count is used, and a
        // null list yields zero rows either way. RefreshList passes no cap.
        if (num != null)
        {
            //避免配置的统计量大于实际数据的统计量
            _eventList.numItems = Singleton<GuildModel>.Instance.GuildEventList != null && Singleton<GuildModel>.Instance.GuildEventList.Count > num ?
                (int)num : Singleton<GuildModel>.Instance.GuildEventList != null ? Singleton<GuildModel>.Instance.GuildEventList.Count : 0;
        }
        else
        {
            _eventList.numItems = Singleton<GuildModel>.Instance.GuildEventList != null ? Singleton<GuildModel>.Instance.GuildEventList.Count : 0;
        }
    }    

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GuildMyGuildEventChange, RefreshList);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildMyGuildEventChange, RefreshList);
    }
}
