/*
 * Shows the help panel for season military rank gains: the player's progress toward each daily
 * gain cap, and the season privilege lines when that function is open. OnCreate wires the shared
 * background, the close button and the link handlers. UpdataUI builds every text from SeasonModel,
 * HeroModel and SeasonPrivilegeModel. It runs on each show and again whenever the player's PvP
 * score property changes, through the listener that OnAddUIListener adds and OnRemoveUIListener
 * removes.
 */
using FairyGUI;
using System;

public class SeasonMilitaryHelpView : UIPanelBase
{
    private MidSeasonMilitaryHelpView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonMilitaryHelpView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        var comp = _uiMid.viewBg as CommmonBgCom2;
        comp.Init(this, "");
        comp.InitBtnClose();

        // Both privilege texts share one link handler, and the clicked link string arrives in
        // context.data.
        _uiMid.txtPrivilege1.onClickLink.Set(OnClickTxtLink);
        _uiMid.txtPrivilege2.onClickLink.Set(OnClickTxtLink);
    }
    private void OnClickTxtLink(EventContext context)
    {
        // If the privilege panel is already open, following the link again is skipped and only
        // this help panel closes.
        if (UIMgr.Instance.PanelIsShow(UIDefine.SeasonPrivilegeView))
        {
            Hide();
        }
        else
        {
            ToolManager.Instance.ClickLink((string)context.data);
            Hide();
        }
    }
    public override void OnShow(object obj = null)
    {
        UpdataUI();
    }
    public void UpdataUI(object obj = null)
    {
        SeasonStagePvpScoreMeta scoreMeta = SeasonModel.Instance.GetCurStagePvpScoreMeta();
        // Either missing config makes the method log and return before any text is set, so the
        // labels keep whatever they showed last time.
        if (scoreMeta == null)
        {
            Logger.LogError("SeasonModel获取SeasonStagePvpScore配置为空");
            return;
        }
        var curMilitaryRankMeta = SeasonModel.Instance.GetMilitaryRankMeta();
        if (curMilitaryRankMeta == null)
        {
            Logger.LogError("SeasonModel获取MilitaryRank配置为空");
            return;
        }
        var money = HeroModel.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
        // The upgrade group is shown only while the total recharge is below scoreMeta.LimitMoney,
        // and it is hidden once the total reaches that value.
        if (money < scoreMeta.LimitMoney)//充值达到购买条件
        {
            _uiMid.upGruup.visible = true;
        }
        else
        {
            _uiMid.upGruup.visible = false;
        }
        // When the privilege function is closed, both privilege texts are hidden and subMax keeps
        // the rank's full LimitSubScore.
        var funIsOpen = FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.SeasonPrivilege);
        _uiMid.txtPrivilege1.visible = funIsOpen;
        _uiMid.txtPrivilege2.visible = funIsOpen;
        var subMax = curMilitaryRankMeta.LimitSubScore;
        if (funIsOpen)
        {
            var isBuy = SeasonPrivilegeModel.Instance.HasBuyCurSeasonPrivilege();
            var addP = SeasonPrivilegeModel.Instance.GetPrivilege("addpvpscoremax");
            var subP = SeasonPrivilegeModel.Instance.GetPrivilege("subpvpscoremax");
            // Only an owned privilege lowers the cap. For example, subMax 200 and subP 25 give 200
            // - 200*25/100 = 150. Without the purchase the texts use the other language keys and
            // the cap stays at 200.
            if (isBuy)
            {
                _uiMid.txtPrivilege1.text = LanguageManager.GetFormat("SeasonPrivilege_7", addP);
                _uiMid.txtPrivilege2.text = LanguageManager.GetFormat("SeasonPrivilege_8", subP);
                subMax -= (subMax * subP / 100);
            }
            else
            {
                _uiMid.txtPrivilege1.text = LanguageManager.GetFormat("SeasonPrivilege_9", addP);
                _uiMid.txtPrivilege2.text = LanguageManager.GetFormat("SeasonPrivilege_10", subP);
            }
        }
        // Each line clamps the current amount into 0..max before formatting, so 120 gained against
        // a max of 100 is passed to GetCostStr as 100 and 100.
        _uiMid.dailyLimit.text = LanguageManager.GetFormat("Season_77", ToolManager.Instance.GetCostStr(System.Math.Clamp(SeasonModel.Instance.MilitaryAddExp, 0, SeasonModel.Instance.MilitaryAddExpMax), SeasonModel.Instance.MilitaryAddExpMax));
        // The kill line uses subMax, which already includes any privilege reduction worked out
        // above.
        _uiMid.dailyKillLimit.text = LanguageManager.GetFormat("Season_78", ToolManager.Instance.GetCostStr(System.Math.Clamp(SeasonModel.Instance.MilitarySubExpMin, 0, subMax), subMax));
        _uiMid.upTips.text = LanguageManager.GetFormat("Season_79", GlobalVar.MONEY_SYMBOL, scoreMeta.LimitMoney, scoreMeta.LimitPer);
        _uiMid.territoryLimit.text = LanguageManager.GetFormat("Season_80", ToolManager.Instance.GetCostStr(System.Math.Clamp(SeasonModel.Instance.MilitaryAddTerExp, 0, SeasonModel.Instance.MilitaryAddTerExpMax), SeasonModel.Instance.MilitaryAddTerExpMax));
        _uiMid.fieldLimit.text = LanguageManager.GetFormat("Season_81", ToolManager.Instance.GetCostStr(System.Math.Clamp(SeasonModel.Instance.MilitaryAddWildExp, 0, SeasonModel.Instance.MilitaryAddWildExpMax), SeasonModel.Instance.MilitaryAddWildExpMax));
    }
    public override void OnAddUIListener()
    {
        PropertyObserverManager.Instance.AddMineListener((int)PropCode.Attr_PvPScore, UpdataUI);
    }
    public override void OnRemoveUIListener()
    {
        PropertyObserverManager.Instance.RemoveMineListener((int)PropCode.Attr_PvPScore, UpdataUI);
    }

}
