/*
 * Lets the player choose how many activity battle-pass levels to buy, prices the experience that
 * purchase needs and previews the rewards it would bring. The number field's text holds the chosen
 * count. The add, subtract and focus-out handlers clamp it and then call RefreshBuyBtnPrice. That
 * method turns the count into a target level, finds the missing experience, writes the price into
 * the buy button and rebuilds both reward lists through RefreshOnChangeValue and RefashionAward.
 * RefreshPage loads the current activity config and closes the panel when the last reward row's
 * experience is already reached. Buying sends AddExp after a bound-diamond count check.
 */
using System.Collections.Generic;
using System;
using FairyGUI;

public class ActivityLevelBuyView : UIPanelBase
{
    private MidLevelBuyView _uiMid;
    /// <summary>
    /// Merged items shown by ListReward: rewards of unclaimed levels above the current level and up
    /// to the target level. This list is replaced, not appended to, on each RefashionAward.
    /// </summary>
    List<ItemInfo> canGetRewardList = new List<ItemInfo>(); 
    /// <summary>
    /// Merged advanced rewards of every level above the current one, shown by ListPass whatever the
    /// chosen count.
    /// </summary>
    List<ItemInfo> proPassRewardList = new List<ItemInfo>(); 
    private GTextField textNumExpBuy;
    private GButton btnAdd;
    private GButton btnSub;
    private GTextField txtNum;
    
    private PassControlMeta nowActCfg;
    /// <summary>
    /// Most levels that can be bought: the last reward row's level minus the current level, set in
    /// RefreshPage.
    /// </summary>
    private int AddLimit;
    /// <summary>
    /// Experience still missing to reach the target level; it is reset to zero at the start of each
    /// price refresh and stays zero when nothing matches.
    /// </summary>
    private int AddExp;
    
    /// <summary>
    /// Fetched lazily by whichever of the three refresh methods runs first, then reused.
    /// </summary>
    private PassRewardDao passRewardDao;
    public override void OnInitUIMid()
    {
        _uiMid = new MidLevelBuyView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        textNumExpBuy = _uiMid.numControl.GetChild("inputNum") as GTextInput;
        // Typed input is only validated when focus leaves the field, not on each keystroke.
        textNumExpBuy.onFocusOut.Set(OnNumControlTextChanged);
        btnAdd = _uiMid.numControl.GetChild("btnAdd").asButton;
        btnAdd.onClick.Set(OnBtnAddClick);
        btnSub = _uiMid.numControl.GetChild("btnSub").asButton;
        btnSub.onClick.Set(OnBtnSubClick);
        _uiMid.btnPrice.onClick.Set(OnBtnBuyClick);
        // Both renderers index into the field lists, so each list's numItems must be set after its
        // list is filled, which RefashionAward does last.
        _uiMid.ListReward.itemRenderer = OnListRewardRender;
        _uiMid.ListPass.itemRenderer = OnListPassRender;
    }

    private void OnListPassRender(int index, GObject item)
    {
        // ListPass cells wrap the item component in a child named "item", while ListReward cells
        // are the item component itself.
        var litem =item.asCom.GetChild("item") as CommonItemCom;
        var itemInfo = proPassRewardList[index];
        litem.SetData(itemInfo);
        litem.AddClickShowTip();
    }

    private void OnListRewardRender(int index, GObject item)
    {
        var litem = item.asCom as CommonItemCom;
        var itemInfo = canGetRewardList[index];
        litem.SetData(itemInfo);
        litem.AddClickShowTip();
    }

    private void OnBtnBuyClick(EventContext context)
    {
        // AddExp comes from the last RefreshBuyBtnPrice, so a count whose target matches no reward
        // row leads to the tip branch.
        if (AddExp > 0)
        {
            Action checkCb = () =>
            {
                Singleton<BattlePassModule>.Instance.SendBuyActivityPassExpReq(AddExp);
                Hide(); 
            };
            // The price is read from the int stored in btnPrice.data rather than parsed from its
            // text; the request and Hide run only through checkCb.
            Singleton<ItemModel>.Instance.CheckItemCount(Constant.MoneyType.BindDiamond.ItemId, (int)_uiMid.btnPrice.data, checkCb);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyExp_0"));
        }
    }

    private void OnBtnSubClick(EventContext context)
    {
        // The count never goes below 1: "1" stays "1", and "3" becomes "2".
        if(int.Parse(textNumExpBuy.text) - 1 <= 0)
        {
            textNumExpBuy.text = "1";
        }
        else
        {
            textNumExpBuy.text = (int.Parse(textNumExpBuy.text) - 1).ToString();
        }
        RefreshBuyBtnPrice();
    }

    private void OnBtnAddClick(EventContext context)
    {
        // The count stops at AddLimit with a tip. For example, with AddLimit 5, "5" stays "5" and
        // "4" becomes "5".
        if (int.Parse(textNumExpBuy.text) >= AddLimit)
        {
            textNumExpBuy.text = AddLimit.ToString();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyExp_1"));
        }
        else
        {
            textNumExpBuy.text = (int.Parse(textNumExpBuy.text) + 1).ToString(); 
        }
        RefreshBuyBtnPrice();
    }

    private void OnNumControlTextChanged(EventContext context)
    {
        int typedNum;
        // Non-numeric text is reset to "1" first, so the int.Parse calls below do not see it.
        if (!int.TryParse(textNumExpBuy.text, out typedNum))
        {
            textNumExpBuy.text = "1";
        }
        // With AddLimit 10, typing 25 gives "10" plus a tip, typing -3 gives "1", and typing 7 is
        // kept.
        if (int.Parse(textNumExpBuy.text) >= AddLimit)
        {
            textNumExpBuy.text = AddLimit.ToString();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyExp_1"));
        }
        else if(int.Parse(textNumExpBuy.text) - 1 <= 0)
        {
            textNumExpBuy.text = "1";
        }
        RefreshBuyBtnPrice();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        RefreshPage();
        textNumExpBuy.text = "1";
        // RefreshBuyBtnPrice reads nowActCfg.Scale, so the price is only refreshed once a config
        // exists.
        if (nowActCfg == null)
        {
            return;
        }
        RefreshBuyBtnPrice();
    }

    private void RefreshBuyBtnPrice()
    {
        // Price per experience point.
        int unit = nowActCfg.Scale;
        int nowLv = Singleton<BattlePassModel>.Instance.GetActivityNowPassLevel();
        int curHave = Singleton<BattlePassModel>.Instance.GetActivityNowPassExp();
        int result = nowLv + int.Parse(textNumExpBuy.text);
        AddExp = 0;
       
        // A count of zero or less shows a zero price and uses the current level as the end level.
        if (int.Parse(textNumExpBuy.text) <= 0)
        {
            _uiMid.btnPrice.text = "0";
            _uiMid.btnPrice.data = 0;
            _uiMid.textBuyLevel.SetVar("buyLevel", textNumExpBuy.text).SetVar("endLevel", nowLv.ToString()).FlushVars();
            RefreshOnChangeValue();
            return;
        }
        if (passRewardDao == null)
        {
            passRewardDao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        }
        // The loop takes the first row, in query order, whose level reaches the target. Example:
        // current experience 120, level 3, count 2 gives result 5. If the first row at level 5 or
        // above has Exp 300, AddExp is 180 and the price is 180 × Scale.
        var allCfg = passRewardDao.QueryPassRewardByActId(Constant.EnumBattlePass.Activity,nowActCfg.ID);
        for (int i = 0; i < allCfg.Count; i++)
        {
            if(allCfg[i].Level >= result)
            {
                AddExp = allCfg[i].Exp - curHave;
                break;
            }
        }
        _uiMid.btnPrice.text = (AddExp * unit).ToString();
        // The raw int is kept in data for the diamond check on purchase.
        _uiMid.btnPrice.data = AddExp * unit;
        _uiMid.textBuyLevel.SetVar("buyLevel", textNumExpBuy.text).SetVar("endLevel", (nowLv + int.Parse(textNumExpBuy.text)).ToString()).FlushVars();
        RefreshOnChangeValue();
    }

    private void RefreshPage(object obj = null)
    {
        // The same method also handles BattlePassRefresh events, and a true bool payload makes it
        // do nothing.
        if (obj != null && (bool)obj)
        {
            return;
        }

        nowActCfg = Singleton<BattlePassModel>.Instance.GetActivityNowPassConfig();
        var nowPersonalLevel = Singleton<BattlePassModel>.Instance.GetActivityNowPassLevel();
        var nowPersonalExp = Singleton<BattlePassModel>.Instance.GetActivityNowPassExp();
        // The target level is taken from the field's text as it is now, before the field is reset
        // to "1" below.
        int targetLevel = nowPersonalLevel + int.Parse(textNumExpBuy.text);
        canGetRewardList.Clear();
        proPassRewardList.Clear();
        if (nowActCfg == null)
        {
            return;
        }
        if (passRewardDao == null)
        {
            passRewardDao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        }
        var rewardAllCfg =passRewardDao.QueryPassRewardByActId(Constant.EnumBattlePass.Activity,nowActCfg.ID);
        // When the player's experience already covers the last row, a tip is shown and the panel
        // closes without building the lists.
        if (rewardAllCfg[rewardAllCfg.Count - 1].Exp <= nowPersonalExp)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyUI_1"));
            Hide();
            return;
        }
        RefashionAward(rewardAllCfg,nowPersonalLevel, targetLevel);
        // For example, a last row at level 30 and current level 12 give an AddLimit of 18.
        AddLimit = rewardAllCfg[rewardAllCfg.Count - 1].Level - nowPersonalLevel;
        textNumExpBuy.text = "1";
        RefreshBuyBtnPrice();
    }

    private void RefreshOnChangeValue()
    {
        // Re-reads the config and level so the previews follow the latest model state. It is
        // reached only through RefreshBuyBtnPrice, which already reads nowActCfg.
        nowActCfg = Singleton<BattlePassModel>.Instance.GetActivityNowPassConfig();
        var nowPersonalLevel = Singleton<BattlePassModel>.Instance.GetActivityNowPassLevel();
        var targetNum = int.Parse(textNumExpBuy.text);
        canGetRewardList.Clear();
        proPassRewardList.Clear();
        if (passRewardDao == null)
        {
            passRewardDao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        }
        var rewardAllCfg = passRewardDao.QueryPassRewardByActId(Constant.EnumBattlePass.Activity, nowActCfg.ID);
        int targetLevel = nowPersonalLevel + int.Parse(textNumExpBuy.text);
        RefashionAward(rewardAllCfg, nowPersonalLevel, targetLevel);
    }

    /// <summary>
    /// Builds the two lists in locals with the same names as the fields, merges them through
    /// MargeItemRewards, assigns the results to the fields and then sets both list counts.
    /// </summary>
    public void RefashionAward(List<PassRewardMeta> rewardAllCfg, int nowLevel, int targetLevel)
    {
        var proPassRewardList = new List<ItemInfo>();
        var canGetRewardList = new List<ItemInfo>();
        
        for (int i = 0; i < rewardAllCfg.Count; i++)
        {
            int normalStatus = Singleton<BattlePassModel>.Instance.GetActivityNormalRewardStatus(rewardAllCfg[i].Level);
            int proStatus = Singleton<BattlePassModel>.Instance.GetActivityProRewardStatus(rewardAllCfg[i].Level);
            // Example: current level 3, target 5, rows at levels 4, 5 and 6. The pass preview gets
            // the advanced rewards of 4, 5 and 6. The claim list gets the ordinary rewards of 4
            // and 5 whose normal status is 0 or below, and also their advanced rewards if the
            // player holds the pro pass.
            if (rewardAllCfg[i].Level>nowLevel)
            {
                var proPassRewardList1 = rewardAllCfg[i].AdvancedRewards;
                for (int j = 0; j < proPassRewardList1.Count; j++)
                {
                    proPassRewardList.Add(proPassRewardList1[j]);
                }
                if(rewardAllCfg[i].Level <= targetLevel)
                {
                    if (normalStatus<=0)
                    {
                        var ordinaryRewards = rewardAllCfg[i].OrdinaryRewards;
                        for (int j = 0; j < ordinaryRewards.Count; j++)
                        {
                            canGetRewardList.Add(ordinaryRewards[j]);
                        }
                    }

                    if (proStatus <= 0 && Singleton<BattlePassModel>.Instance.IsActivityProBattlePass() )
                    {
                        var advancedRewards = rewardAllCfg[i].AdvancedRewards;
                        for (int j = 0; j < advancedRewards.Count; j++)
                        {
                            canGetRewardList.Add(advancedRewards[j]);
                        }
                    }
                }
            }
        }
        this.proPassRewardList = Singleton<ToolManager>.Instance.MargeItemRewards(proPassRewardList);
        this.canGetRewardList = Singleton<ToolManager>.Instance.MargeItemRewards(canGetRewardList);
        // Counts are set last so the renderers read the merged lists.
        _uiMid.ListReward.numItems = this.canGetRewardList.Count;
        _uiMid.ListPass.numItems = this.proPassRewardList.Count;
    }

    private void HideSelf(object obj = null)
    {
        Hide();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.BattlePassRefresh, RefreshPage);
        // An experience refresh closes this panel rather than recalculating it.
        AddListener(UIEventType.BattlePassExpRefresh, HideSelf);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.BattlePassRefresh, RefreshPage);
        RemoveListener(UIEventType.BattlePassExpRefresh, HideSelf);
    }
}
