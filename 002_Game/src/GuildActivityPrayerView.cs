/*
 * Shows the guild prayer dialog: two GuildPrayerItem widgets, one for each prayer config, and a
 * remaining-count label. Each widget takes its reward list and cost from a GuildActivityMeta once,
 * at creation, and its two buttons send request type 1 or 2. UpdateView recomputes the remaining
 * count on show and when property 1128 changes. A GuildPrayerRefresh event carrying 1 or 2 opens a
 * reward popup built from the matching config.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class GuildActivityPrayerView : UIPanelBase
{
    MidGuildActivityPrayerView _uiMid;

    GuildPrayerItem _viewItem1;
    GuildPrayerItem _viewItem2;
    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildActivityPrayerView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        // This dialog's close button sits inside viewBg.
        InitBtnClose(_uiMid.viewBg.GetChild("btnClose").asButton);

        _viewItem1 = new GuildPrayerItem();
        _viewItem1.Awake(_uiMid.viewItem1);
        _viewItem1.Show();

        _viewItem2 = new GuildPrayerItem();
        _viewItem2.Awake(_uiMid.viewItem2);
        // Sets the second widget's cUi controller to page 1; the first widget stays on page 0.
        _viewItem2.SetType(1);
        _viewItem2.Show();


        // The configs are bound only here, not on each show.
        _viewItem1.SetData(Singleton<GuildActivityModule>.Instance.GetPrayer1Cfg());
        _viewItem2.SetData(Singleton<GuildActivityModule>.Instance.GetPrayer2Cfg());
    }

    public override void OnShow(object obj = null)
    {
        UpdateView();
    }

    void UpdateView(object obj = null)
    {
        int max = Singleton<GuildActivityModule>.Instance.GetPrayerMaxCount();
        // Remaining is the base maximum minus the prayers already used.
        long remainNum = max - Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_NewGuildPrayNum);

        int tavernNum = Singleton<RechargeModule>.Instance.GetPrivilege("guildpray");

        // Without a privilege bonus the label reads remaining/max, red at zero or below and green
        // otherwise.
        if (tavernNum == 0)
        {
            if (remainNum <= 0)
            {
                _uiMid.labCount.text = string.Format("[color=#FF0000]{0}[/color]/{1}", remainNum, max);
            }
            else
            {
                _uiMid.labCount.text = string.Format("[color=#00FF00]{0}[/color]/{1}", remainNum, max);
            }
        }
        else
        {
            int basNum = max;
            // 权限拓展
            max += tavernNum;
            // Recomputed against the raised maximum; for example, base 3, bonus 2 and 4 used give
            // 1/5 (3+2) in green.
            remainNum = max - Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_NewGuildPrayNum);

            if (remainNum <= 0)
            {
                _uiMid.labCount.text = string.Format("[color=#FF0000]{0}[/color]/{1}  ({2}+[color=#00FF00]{3}[/color])", remainNum, max, basNum, tavernNum);
            }
            else
            {
                _uiMid.labCount.text = string.Format("[color=#00FF00]{0}[/color]/{1}  ({2}+[color=#00FF00]{3}[/color])", remainNum, max, basNum, tavernNum);
            }
        }
    }

    void ShowRewardPanel(object obj)
    {
        // The event payload must be a boxed int; values other than 1 and 2 show nothing.
        int index = (int)obj;

        if (index == 1)
        {
            GuildActivityMeta prayer1 = Singleton<GuildActivityModule>.Instance.GetPrayer1Cfg();
            List<ItemInfo> items = new List<ItemInfo>();
            for (int i = 0; i < prayer1.PreReward.Count; i++)
            {
                // PreReward entries are cloned, and GroupReward entries are added as they are.
                items.Add(prayer1.PreReward[i].Clone());
            }
            items.AddRange(prayer1.GroupReward);
            Singleton<ToolManager>.Instance.ShowItemReward(items, "");
        }
        else if (index == 2)
        {
            GuildActivityMeta prayer2 = Singleton<GuildActivityModule>.Instance.GetPrayer2Cfg();
            List<ItemInfo> items = new List<ItemInfo>();
            for (int i = 0; i < prayer2.PreReward.Count; i++)
            {
                items.Add(prayer2.PreReward[i].Clone());
            }
            items.AddRange(prayer2.GroupReward);
            Singleton<ToolManager>.Instance.ShowItemReward(items, "");
        }
    }

    public override void OnAddUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1128, UpdateView);
        AddListener(UIEventType.GuildPrayerRefresh, ShowRewardPanel);
    }

    public override void OnRemoveUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1128, UpdateView);
        RemoveListener(UIEventType.GuildPrayerRefresh, ShowRewardPanel);
    }
}

/// <summary>
/// Widget for one prayer option: a cost icon and amount, a reward list, and two buttons that send
/// request types 1 and 2.
/// </summary>
public class GuildPrayerItem : UIViewBase
{
    Controller _cUi;
    GList _viewPrize;
    GButton _btnPrayer1;
    GButton _btnPrayer2;
    GTextField _labCost;
    GLoader _costIcon;
    

    /// <summary>
    /// Cost item id, kept for the tip that opens from the cost icon.
    /// </summary>
    int _costItem;
    public override void OnCreate(object obj = null)
    {
        _cUi = view.GetController("cUi");

        _viewPrize = view.GetChild("viewPrize").asList;
        _viewPrize.itemRenderer = OnItemRender;

        _btnPrayer1 = view.GetChild("btnPrayer1").asButton;
        _btnPrayer1.onClick.Set(OnClickPrayer1);

        _btnPrayer2 = view.GetChild("btnPrayer2").asButton;
        _btnPrayer2.onClick.Set(OnClickPrayer2);

        GLabel viewCost = view.GetChild("viewCost").asLabel;
        _costIcon = viewCost.GetChild("icon").asLoader;
        _labCost = viewCost.GetChild("labCost").asTextField;
        _costIcon.onClick.Set(OnClickCostIocn);
    }

    void OnItemRender(int index, GObject item)
    {
        CommonItemCom com = item.asCom as CommonItemCom;
        // A null entry leaves its cell as it was.
        ItemInfo info = _rewards[index];
        if (info != null)
        {
            com.SetData(info.itemId, info.itemCount, info.itemBind);
            com.AddClickShowTip();
        }
    }

    /// <summary>
    /// Rewards shown in _viewPrize; filled by SetData and read by OnItemRender.
    /// </summary>
    List<ItemInfo> _rewards = new List<ItemInfo>();
    public void SetType(int type)
    {
        _cUi.selectedIndex = type;
    }

    void OnClickPrayer1(EventContext context)
    {
        Singleton<GuildActivityModule>.Instance.SendPrayOrDonate(1);
    }

    void OnClickPrayer2(EventContext context)
    {
        Singleton<GuildActivityModule>.Instance.SendPrayOrDonate(2);
    }

    public void SetData(GuildActivityMeta data)
    {
        // Cleared first, so calling SetData again replaces the rewards instead of adding to them.
        _rewards.Clear();

        int[] consumes = data.Consume;
        _costItem = Convert.ToInt32(consumes[0]);
        _costIcon.url = Singleton<ToolManager>.Instance.GetItemIconById(_costItem);
        _labCost.text = consumes[1].ToString();

        for (int i = 0; i < data.PreReward.Count; i++)
        {
            _rewards.Add(data.PreReward[i].Clone());
        }

        // GroupReward may be null, in which case it is skipped.
        List<ItemInfo> rewords = data.GroupReward;
        if (rewords != null)
        {
            _rewards.AddRange(rewords);
        }

        // Setting numItems makes the list call OnItemRender for each entry.
        _viewPrize.numItems = _rewards.Count;
    }

    void OnClickCostIocn()
    {
        Singleton<ToolManager>.Instance.ShowItemTip(_costItem);
    }
}
