/*
 * Lists the weekly box gift rows read from the SpecialEventsGameBoxDB table and shows each row's
 * progress and claimed state from the hero's week data. Rows are loaded once in OnCreate. OnShow
 * and the update listeners then refresh boxData and reset the list count, which re-runs the item
 * renderer. A full bar sends a claim request to the game module, and a claimed row makes its get
 * button untouchable.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;

public class BoxAwardSubView : UISubViewBase
{
    private MidBoxAwardSubView _uiMid;
    private GameBoxWeekData boxData;
    /// <summary>
    /// Filled once in OnCreate and filtered in OnShow; the list count and renderer index both come
    /// from it.
    /// </summary>
    private List<SpecialEventsGameBoxMeta> gifts = new List<SpecialEventsGameBoxMeta>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidBoxAwardSubView(view);
    }

    /// <summary>
    /// 创建完成初始化界面的内容
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _uiMid.list.itemRenderer = OnListItemRenderer;
        List<IMeta> datas = Singleton<DaoManager>.Instance.QueryAll(DBName.SpecialEventsGameBoxDB);
        for (int i = 0; i < datas.Count; i++)
        {
            SpecialEventsGameBoxMeta meta = datas[i] as SpecialEventsGameBoxMeta;
            gifts.Add(meta);
        }
    }

    public override void OnShow(object obj = null)
    {
        // The type-1 row is kept only while GameBoxFirstReward() returns 0; any other value drops
        // it below.
        bool haveFirstData = Singleton<HeroModel>.Instance.GameBoxFirstReward() == 0;
        boxData = Singleton<HeroModel>.Instance.GetGameBoxWeekData();
        if (!haveFirstData)
        {
            // Only the first type-1 entry is removed, and the loop stops there. Because gifts
            // persists across shows, later shows find no type-1 entry left and remove nothing
            // more.
            for (int i = 0; i < gifts.Count; i++)
            {
                if (gifts[i].GiftType == 1)
                {
                    gifts.RemoveAt(i);
                    break;   
                }
            }
        }

        _uiMid.list.numItems = gifts.Count;
    }

    /// <summary>
    /// Shared by the UI event and the property observer below. It reloads week data before
    /// recounting so the renderer reads fresh values.
    /// </summary>
    public void UpdataUI(object obj)
    {
        boxData = Singleton<HeroModel>.Instance.GetGameBoxWeekData();
        _uiMid.list.numItems = gifts.Count;
    }
    
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.BoxAppDataUpdata, UpdataUI);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_GameBoxWeekData, UpdataUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.BoxAppDataUpdata, UpdataUI);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_GameBoxWeekData, UpdataUI);
    }

    /// <summary>
    /// Gift types choose the bar and the claimed flag. Type 1 is reached when RunAccount &gt; 0.
    /// Type 2 is reached when today's first run came after the server's daily reset. Types 3 and 4
    /// need RunAccount of 3 and 5. Other types leave the bar and isGet as the reused item had them.
    /// </summary>
    private void OnListItemRenderer(int index, GObject item)
    {
        var gifMeta = gifts[index];
        GComponent comp = item as GComponent;
        GProgressBar bar = comp.GetChild("bar").asProgress;
        GList items = comp.GetChild("items").asList;
        GTextField name = comp.GetChild("name").asTextField;
        GLoader get = comp.GetChild("btnGet").asLoader;
        GImage isget = comp.GetChild("isGet").asImage;

        Singleton<UIHelper>.Instance.SetItemList(items, gifMeta.Gift);
        name.text = gifMeta.GiftName;
        bar.min = 0;
        if (gifMeta.GiftType == 1)
        {
            bar.max = 1;
            if (boxData.RunAccount > 0)
            {
                bar.value = 1;
            }
            else
            {
                bar.value = 0;
            }

            isget.visible = Singleton<HeroModel>.Instance.GameBoxFirstReward() > 0;
        }
        else if (gifMeta.GiftType == 2)
        {
            bar.max = 1;
            int resetTime = Singleton<TimeManager>.Instance.GerServerTodayResetTime();
            if (boxData.DailyFirstRunTime > (ulong)resetTime)
            {
                bar.value = 1;
            }
            else
            {
                bar.value = 0;
            }

            isget.visible = Singleton<HeroModel>.Instance.GameBoxDailyReward() > 0;
        }
        else if (gifMeta.GiftType == 3)
        {
            bar.max = 3;
            // For example, with RunAccount 2 this row shows 2 of 3, and clicking it shows the
            // Global_UI_3 tip instead of sending a claim.
            bar.value = boxData.RunAccount;
            isget.visible = boxData.IsGetWeek3;
        }
        else if (gifMeta.GiftType == 4)
        {
            bar.max = 5;
            bar.value = boxData.RunAccount;
            isget.visible = boxData.IsGetWeek5;
        }

        get.touchable = !isget.visible;

        // Set replaces the previous handler, so a recycled list item holds only this row's
        // closure.
        get.onClick.Set(() =>
        {
            if (bar.value >= bar.max)
            {
                Singleton<GameModule>.Instance.SendGameBoxGetOpt(1, gifMeta.GiftType);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Global_UI_3");
            }
        });
    }
}
