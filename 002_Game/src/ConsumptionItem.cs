/*
 * One reward tier row of the cumulative-spend event. SetData compares the hero's
 * Attr_SpecialGiftNum total with the tier's Num threshold, then drives the status controller,
 * progress bar, labels, reward list and red point. The receive button sends the tier's Day to
 * ConsumptionModule. OnCreate must run before SetData because it binds the renderer that reads
 * curItemData.
 */
using FairyGUI;
using System;
using System.Collections.Generic;

public class ConsumptionItem : UIPanelBase
{
    private MidConsumptionItem _uiMid;

    private SpecialGiftMeta consumptionCfg;

    private List<ItemInfo> curItemData;

    public override void OnInitUIMid()
    {
        _uiMid = new MidConsumptionItem(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnReceive.onClick.Set(OnClickBuy);
        _uiMid.listPrize.itemRenderer = OnItemRender;
    }

    private void OnItemRender(int index, GObject item)
    {
        (item as CommonItemCom).SetData(curItemData[index].itemId, curItemData[index].itemCount, false, true);
        (item as CommonItemCom).AddClickShowTip();
    }

    private void OnClickBuy(EventContext context)
    {
        ConsumptionModule.Instance.SendGetPrize(consumptionCfg.Day);
    }

    //刷新数据
    public void SetData(object obj = null)
    {
        // A null config still makes the row visible, but the method returns before any widget is
        // refreshed, so the previous content stays on screen.
        consumptionCfg = (SpecialGiftMeta)obj;
        view.visible = true;
        if (consumptionCfg == null)
        {
            return;
        }
        int totalRechardNum = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_SpecialGiftNum);
        // 判断是否满足条件
        bool canGetPrize = totalRechardNum >= consumptionCfg.Num;
        _uiMid.labCountDown.text = "";
        // Claimed takes priority over claimable: state 2 once the Day's prize is taken, 1 when the
        // total reaches Num, otherwise 0 with the progress text. Only state 1 lights the red point
        // below.
        if (ConsumptionModule.Instance.IsConsumptionGetPrize(consumptionCfg.Day))
        {
            _uiMid.cStatus.selectedIndex = 2;
        }
        else if (canGetPrize)
        {
            _uiMid.cStatus.selectedIndex = 1;
        }
        else
        {
            _uiMid.cStatus.selectedIndex = 0;
            _uiMid.proBar.value = Math.Min(consumptionCfg.Num, totalRechardNum);
            _uiMid.labCountDown.text = string.Format(LanguageManager.Get("Consumption_Ui_2"), totalRechardNum, consumptionCfg.Num);
        }
        _uiMid.proBar.max = consumptionCfg.Num;
        // Clamped to Num: with Num 500, a total of 320 shows 320/500 and a total of 800 shows
        // 500/500.
        _uiMid.proBar.value = Math.Min(consumptionCfg.Num, totalRechardNum);
        _uiMid.labTimeReward.text = string.Format(LanguageManager.Get("Consumption_Ui_1"), consumptionCfg.Num);
        // curItemData is replaced before numItems is set, because setting numItems calls
        // OnItemRender for each index.
        curItemData = ToolManager.Instance.ConvertStringToItemInfoList(consumptionCfg.Reward, "|", ":");
        _uiMid.listPrize.numItems = curItemData.Count;
        RedManager.Instance.SetBtnRedPointState(_uiMid.btnReceive, _uiMid.cStatus.selectedIndex == 1, 20f);
    }
}
