/*
 * Shows the guild donation dialog from the donation config: the cost item and amount, donation
 * progress, and three reward rows whose icons open item tips. UpdateView runs on show and again
 * when property 1129 changes, through the listener registered in OnAddUIListener. The donate
 * button only sends request type 3; the view redraws only through that listener or a new show.
 */
using FairyGUI;
using System;
using UnityEngine;
using Game;

public class GuildActivityDonationView : UIPanelBase
{
    MidGuildActivityDonationView _uiMid;

    /// <summary>
    /// Count labels inside the three prize views and the cost view, found once in OnCreate.
    /// </summary>
    GTextField _labGet1;
    GTextField _labGet2;
    GTextField _labGet3;
    GTextField _labCost;
    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildActivityDonationView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);

        _labGet1 = _uiMid.viewPrize1.GetChild("labCost").asTextField;
        _labGet2 = _uiMid.viewPrize2.GetChild("labCost").asTextField;
        _labGet3 = _uiMid.viewPrize3.GetChild("labCost").asTextField;
        _labCost = _uiMid.viewCost.GetChild("labCost").asTextField;

        _uiMid.btnDonation.onClick.Set(OnClickDonation);
        _uiMid.btnHide.onClick.Set(OnClickHide);
    }

    void OnClickHide(EventContext context)
    {
        Hide();
    }

    void OnClickDonation(EventContext context)
    {
        Singleton<GuildActivityModule>.Instance.SendPrayOrDonate(3);
    }

    public override void OnShow(object obj = null)
    {
        UpdateView();
    }

    void UpdateView(object obj = null)
    {
        GuildActivityMeta data = Singleton<GuildActivityModule>.Instance.GetDonationCfg();

        int[] consumes = data.Consume;
        // Consume holds the cost item id at index 0 and the amount per donation at index 1.
        int itemId = Convert.ToInt32(consumes[0]);
        string icon = Singleton<ToolManager>.Instance.GetItemIconById(itemId);

        _uiMid.imgIcon1.url = icon;

        // Set replaces the earlier handler, so repeated UpdateView calls keep a single tip handler
        // on each icon.
        _uiMid.imgIcon1.onClick.Set(delegate ()
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });

        //计算捐赠次数
        long donateNum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_NewGuildDonateNum);
        // The double reward group is visible only before the first donation.
        _uiMid.groupDouble.visible = donateNum == 0;

        // Progress is the donation count times the cost per donation, over NumOfTimes; for
        // example, 2 donations at a cost of 50 show 100 over NumOfTimes.
        _uiMid.labPro.text = string.Format("{0}/{1}", donateNum * consumes[1], data.NumOfTimes);

        // The rows read PreReward[0], GroupReward[0] and GroupReward[1], so the config needs at
        // least that many entries.
        _labGet1.text = data.PreReward[0].itemCount.ToString();
        _labGet2.text = data.GroupReward[0].itemCount.ToString();
        _labGet3.text = data.GroupReward[1].itemCount.ToString();
        _labCost.text = data.Consume[1].ToString();

        _uiMid.viewPrize1.icon = Singleton<ToolManager>.Instance.GetItemIconById(data.PreReward[0].itemId);
        _uiMid.viewPrize1.GetChild("icon").asLoader.onClick.Set(delegate ()
        {
            Singleton<ToolManager>.Instance.ShowItemTip(data.PreReward[0].itemId);
        });
        // The id swap below changes only the icon and the tip; the count label above still uses
        // the config entry.
        int gRewardId = data.GroupReward[0].itemId;
        if (gRewardId == 4001)//金币
        {
            gRewardId = 4002;//绑定金币
        }
        _uiMid.viewPrize2.icon = Singleton<ToolManager>.Instance.GetItemIconById(gRewardId);
        _uiMid.viewPrize2.GetChild("icon").asLoader.onClick.Set(delegate ()
        {
            Singleton<ToolManager>.Instance.ShowItemTip(gRewardId);
        });

        int gRewardId2 = data.GroupReward[1].itemId;
        if (gRewardId2 == 4001)//金币
        {
            gRewardId2 = 4002;//绑定金币
        }

        _uiMid.viewPrize3.icon = Singleton<ToolManager>.Instance.GetItemIconById(gRewardId2);
        _uiMid.viewPrize3.GetChild("icon").asLoader.onClick.Set(delegate ()
        {
            Singleton<ToolManager>.Instance.ShowItemTip(gRewardId2);
        });

        _uiMid.viewCost.icon = icon;
        _uiMid.viewCost.GetChild("icon").asLoader.onClick.Set(delegate ()
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });
    }

    public override void OnAddUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1129, UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1129, UpdateView);
    }
}
