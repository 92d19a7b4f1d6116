/*
 * Drives one row of the festival daily recharge list. SetData reads the tier config and today's
 * recharged amount, then fills the reward list, progress bar and counter text and sets the row
 * state. The threshold in cfg.Reward also serves as the claim value sent by the get button and as
 * the key matched against the list of claimed rewards.
 */
using FairyGUI;
using NetCmd;
using System.Collections.Generic;

public class FestivalDailyChargeItem
{
    private GComponent com;
    private Controller cStatus;
    private GTextField textNeedRechargeNum;
    private GList rewardList;
    private GProgressBar progressBar;
    private GButton btnGet;
    private DailyChargeV2Meta cfg;
    private int index;
    List<DailyRecharges> awardStateList;
    private List<ItemInfo> rewardCfgs;
    private GTextField processText;

    /// <summary>
    /// Looks up the child parts by name once. The reward list is virtual and renders from
    /// rewardCfgs, which SetData fills before it sets numItems.
    /// </summary>
    public FestivalDailyChargeItem(GComponent com)
    {
        this.com = com;

        cStatus = com.GetController("cStatus");
        textNeedRechargeNum = com.GetChild("textNeedRechargeNum").asTextField;
        rewardList = com.GetChild("rewardList").asList;
        rewardList.itemRenderer = OnRewardListRender;
        rewardList.SetVirtual();
        progressBar = com.GetChild("programBar").asProgress;
        btnGet = com.GetChild("btnGet").asButton;
        btnGet.onClick.Set(OnBtnGetClick);
        processText = com.GetChild("processText").asTextField;

    }

    private void OnBtnGetClick(EventContext context)
    {
        // SetData must have run first so that cfg is set. The tier threshold is what gets sent as
        // the claim.
        Singleton<FestivalActivityModule>.Instance.SendAddUpReward(int.Parse(cfg.Reward));
    }

    private void OnRewardListRender(int index, GObject item)
    {
        var rewardCfg = rewardCfgs[index];
        (item as CommonItemCom).SetData(rewardCfg.itemId, rewardCfg.itemCount, false);
        (item as CommonItemCom).AddClickShowTip();
    }

    public void SetData(int index,DailyChargeV2Meta dailyChargeMeta)
    {
        cfg = dailyChargeMeta;
        this.index = index;
        this.awardStateList = Singleton<FestivalActivityDailyChargeModel>.Instance.GetDailyAddupRewardList();

        // cfg.Reward is parsed as an integer recharge threshold, and a non-numeric value throws
        // here.
        int needAmount = int.Parse(cfg.Reward);
        this.rewardCfgs = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(cfg.Award);
        textNeedRechargeNum.text = LanguageManager.GetFormat("DailyRecharge_1", GlobalVar.MONEY_SYMBOL, needAmount);
        rewardList.numItems = rewardCfgs.Count;

        progressBar.max = needAmount;
        int rechargedNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        // Bar and text both cap at the threshold: needing 30 with 45 recharged shows a full bar
        // and "30/30". The text is also floored at 0.
        progressBar.value = rechargedNum >= progressBar.max ? progressBar.max : rechargedNum;
        processText.text = System.Math.Clamp(rechargedNum, 0, needAmount).ToString() + "/" + needAmount;
        bool isGet = false;
        // A tier counts as claimed when any entry's Num equals its threshold.
        for (int i = 0; i < awardStateList.Count; i++)
        {
            if (awardStateList[i].Num == int.Parse(cfg.Reward))
            {
                isGet = true;
                break;
            }
        }

        // Controller states are 1 for claimed (row grayed), 2 for claimable and 0 for not reached
        // (button disabled).
        bool isCanGet = false;
        if (isGet)// 已经领取【领取%】
        {
            cStatus.selectedIndex = 1;
            btnGet.enabled = true;
            com.grayed = true;
        }
        else
        {
            if (rechargedNum >= int.Parse(cfg.Reward))   // 显示领取
            {
                cStatus.selectedIndex = 2;
                btnGet.enabled = true;
                isCanGet = true;
            }
            else                                          // 显示前往【前往%】
            {
                cStatus.selectedIndex = 0;
                btnGet.enabled = false;
            }
            com.grayed = false;
        }
        // The red point shows only in the claimable state.
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnGet, isCanGet, 25f, 0f);

    }

    
}
