/*
 * Lets the player buy battle pass levels with bind diamonds. A number control chooses how many
 * levels to add, held between 1 and AddLimit. RefreshPage loads the season config, closes the
 * panel at max level, sets the limit and resets the count to 1. Every count change runs
 * RefreshBuyBtnPrice, which turns the target level into experience and a price, then rebuilds the
 * claimable and pro-pass reward lists through RefreshOnChangeValue and RefashionAward. Buying
 * sends the experience request and hides the panel, and a BattlePassExpRefresh event also hides
 * it.
 */
using System.Collections.Generic;
using FairyGUI;

public class LevelBuyView : UIPanelBase
{
    //ui元素夹具
    private MidLevelBuyView _uiMid;
    //增加的经验
    private GTextField textNumExpBuy;
    //添加按钮
    private GButton btnAdd;
    //减少按钮
    private GButton btnSub;
    //数量文本
    private GTextField txtNum;

    // 当前配置
    private PassControlMeta nowActCfg;

    // 可以设置的数量
    private int AddLimit;
    // 添加的经验
    private int AddExp;
    //奖励物品
    private List<ItemInfo> canGetRewardList = new List<ItemInfo>();
    /// <summary>
    /// Holds the advanced rewards of every level above the current one, shown in ListPass.
    /// </summary>
    private List<ItemInfo> proPassRewardList = new List<ItemInfo>();
    /// <summary>
    /// Fetched on first use by whichever refresh method runs first, then reused.
    /// </summary>
    private PassRewardDao passRewardDao = null;
    public override void OnInitUIMid()
    {
        _uiMid = new MidLevelBuyView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        //获得组件缓存
        textNumExpBuy = _uiMid.numControl.GetChild("inputNum") as GTextInput;
        // The typed count is only validated and priced when the field loses focus.
        textNumExpBuy.onFocusOut.Set(OnNumControlTextChanged);
        btnAdd = _uiMid.numControl.GetChild("btnAdd").asButton;
        btnAdd.onClick.Set(OnBtnAddClick);
        btnSub = _uiMid.numControl.GetChild("btnSub").asButton;
        btnSub.onClick.Set(OnBtnSubClick);
        _uiMid.btnPrice.onClick.Set(OnBtnBuyClick);

        //生成奖励列表
        _uiMid.ListReward.itemRenderer = OnListRewardRender;
        // ListReward shows rewards the purchase would make claimable, and ListPass shows the pro
        // pass rewards still ahead.
        _uiMid.ListPass.itemRenderer = OnListPassRender;


    }

    private void OnListPassRender(int index, GObject item)
    {
        // ListPass items wrap the CommonItemCom in an "item" child, while ListReward items are
        // CommonItemCom themselves.
        var com = item.asCom.GetChild("item") as CommonItemCom;
        com.SetData(proPassRewardList[index]);
        com.AddClickShowTip();
    }

    private void OnListRewardRender(int index, GObject item)
    {
        var com = item as CommonItemCom;
        com.SetData(canGetRewardList[index]);
        com.AddClickShowTip();
    }

    //购买按钮触发
    private void OnBtnBuyClick(EventContext context)
    {
        //购买经验
        if (AddExp > 0)
        {
            // Sends the bought experience, not a level count, then closes the panel.
            System.Action buyCall = () =>
            {
                Singleton<BattlePassModule>.Instance.SendBuyPassExpReq(AddExp);
                //购买成功后、关闭
                Hide();
            };
            //经验购买的货币
            Singleton<ItemModel>.Instance.CheckItemCount(Constant.MoneyType.BindDiamond.ItemId, (int)_uiMid.btnPrice.data, buyCall);
        }
        else
        {
            // AddExp stays 0 when no config level reaches the target, so only a tip is shown.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyExp_0"));
        }

    }

    /*
     * 进度条按钮
     * 
     */
    private void OnBtnSubClick(EventContext context)
    {
        // The count never drops below 1; pressing minus at "1" leaves "1".
        if (int.Parse(textNumExpBuy.text) - 1 <= 0)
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
        // At or above AddLimit, the count is pinned to the limit and a tip is shown.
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
        int inputNum;
        // Unparsable text leaves inputNum at 0, which then falls into the branch that resets it to
        // "1".
        int.TryParse(textNumExpBuy.text, out inputNum);
        if (inputNum >= AddLimit)
        {
            textNumExpBuy.text = AddLimit.ToString();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyExp_1"));
        }
        else if (inputNum - 1 <= 0)
        {
            textNumExpBuy.text = "1";
        }
        RefreshBuyBtnPrice();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        RefreshPage();
        textNumExpBuy.text = "1";
        RefreshBuyBtnPrice();
    }

    #region 数据刷新
    private void RefreshBuyBtnPrice()
    {
        // 战令经验折算比例
        var scale = nowActCfg.Scale;
        // 当前进度
        var nowLevel = Singleton<BattlePassModel>.Instance.GetSeasonNowPassLevel();
        // Level and experience are read fresh from the model on each price update.
        var nowExp = Singleton<BattlePassModel>.Instance.GetSeasonNowPassExp();
        //计算目标领取进度
        var targetLv = nowLevel + int.Parse(textNumExpBuy.text);
        // AddExp is reset so a target beyond every config level does not keep the previous amount.
        AddExp = 0;
        //设置配置
        if (int.Parse(textNumExpBuy.text) <= 0)
        {
            _uiMid.btnPrice.text = "0";
            _uiMid.btnPrice.data = 0;
            _uiMid.textBuyLevel.SetVar("buyLevel", textNumExpBuy.text).SetVar("endLevel", nowLevel.ToString()).FlushVars();
            RefreshOnChangeValue();
            return;
        }

        if (passRewardDao == null)
        {
            passRewardDao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        }
        //获取当前奖励配置
        List<PassRewardMeta> rewardConfig = passRewardDao.QueryPassRewardByActId(Constant.EnumBattlePass.Season, nowActCfg.ID);

        //获取差值
        for (int i = 0; i < rewardConfig.Count; i++)
        {
            // The first entry at or above the target sets the experience needed. For example, at
            // level 5 with 420 experience and a count of 2, the target is 7. If level 7 needs 600,
            // AddExp is 180, and with a Scale of 2 the price is 360.
            if (rewardConfig[i].Level >= targetLv)
            {
                AddExp = rewardConfig[i].Exp - nowExp;
                break;
            }
        }
        //计算初始价格
        _uiMid.btnPrice.text = (AddExp * scale).ToString();
        // The numeric price is stored on the button for OnBtnBuyClick.
        _uiMid.btnPrice.data = AddExp * scale;
        //刷新显示文本
        _uiMid.textBuyLevel.SetVar("buyLevel", textNumExpBuy.text).SetVar("endLevel", (nowLevel + int.Parse(textNumExpBuy.text)).ToString()).FlushVars();
        RefreshOnChangeValue();
    }

    //刷新页面
    private void RefreshPage(object obj = null)
    {
        // A BattlePassRefresh event carrying true is ignored by this panel.
        if (obj != null && (bool)obj)
        {
            return;
        }
        //获得当前controlMeta
        nowActCfg = Singleton<BattlePassModel>.Instance.GetSeasonNowPassConfig();

        // 当前进度
        var nowLevel = Singleton<BattlePassModel>.Instance.GetSeasonNowPassLevel();
        var nowExp = Singleton<BattlePassModel>.Instance.GetSeasonNowPassExp();
        //计算目标领取进度
        var targetLv = nowLevel + int.Parse(textNumExpBuy.text);

        canGetRewardList.Clear();
        proPassRewardList.Clear();

        // Without a config, the reward lists stay cleared and the rest of the refresh is skipped.
        if (nowActCfg == null)
        {
            return;
        }

        if (passRewardDao == null)
        {
            passRewardDao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        }

        //获取当前奖励配置
        List<PassRewardMeta> rewardAllCfg = passRewardDao.QueryPassRewardByActId(Constant.EnumBattlePass.Season, nowActCfg.ID);

        //判断当前是否已经满级
        if (rewardAllCfg[rewardAllCfg.Count - 1].Exp <= nowExp)
        {
            // At max level there is nothing to buy, so the panel shows a tip and closes itself.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyUI_1"));
            Hide();
            return;
        }
        //计算当前能够获得的奖励
        RefashionAward(rewardAllCfg, nowLevel, targetLv);
        // The limit is the number of levels left. With a last level of 50 and current level 47, at
        // most 3 can be bought.
        AddLimit = rewardAllCfg[rewardAllCfg.Count - 1].Level - nowLevel;
        textNumExpBuy.text = "1";
        RefreshBuyBtnPrice();
    }

    /// <summary>
    /// Rebuilds only the reward lists for the current count, without touching price or limit.
    /// </summary>
    private void RefreshOnChangeValue()
    {
        //获得当前controlMeta
        nowActCfg = Singleton<BattlePassModel>.Instance.GetSeasonNowPassConfig();

        // 当前进度
        var nowLevel = Singleton<BattlePassModel>.Instance.GetSeasonNowPassLevel();
        //计算目标领取进度
        var targetLv = nowLevel + int.Parse(textNumExpBuy.text);

        canGetRewardList.Clear();
        proPassRewardList.Clear();

        if (passRewardDao == null)
        {
            passRewardDao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        }
        //获取当前奖励配置
        List<PassRewardMeta> rewardAllCfg = passRewardDao.QueryPassRewardByActId(Constant.EnumBattlePass.Season, nowActCfg.ID);
        RefashionAward(rewardAllCfg, nowLevel, targetLv);

    }

    /// <summary>
    /// Walks every config level above nowLevel. Each adds its advanced rewards to the pro preview.
    /// Levels up to targetLevel also add their unclaimed ordinary rewards, plus unclaimed advanced
    /// rewards when the pro pass is owned. For example, with nowLevel 5 and target 7, levels 6 and
    /// 7 fill the claimable list, and levels 6 to the last fill the preview.
    /// </summary>
    public void RefashionAward(List<PassRewardMeta> rewardAllCfg, int nowLevel, int targetLevel)
    {
        List<ItemInfo> tempReward = new List<ItemInfo>();
        List<ItemInfo> GetReward = new List<ItemInfo>();
        //刷新面板
        for (int i = 0; i < rewardAllCfg.Count; i++)
        {
            //是否领取了此等级的奖励
            var simpleReaward = Singleton<BattlePassModel>.Instance.GetSeasonNormalRewardStatus(rewardAllCfg[i].Level);
            var proReaward = Singleton<BattlePassModel>.Instance.GetSeasonProRewardStatus(rewardAllCfg[i].Level);
            //如果是未领取的奖励、放入
            if (rewardAllCfg[i].Level > nowLevel)
            {
                var advanced = rewardAllCfg[i].AdvancedRewards;
                for (int j = 0; j < advanced.Count; j++)
                {
                    tempReward.Add(advanced[j]);
                }
                // Only levels in the range above nowLevel up to targetLevel count as unlocked by
                // the purchase.
                if (rewardAllCfg[i].Level <= targetLevel)
                {
                    //能够领取的奖励
                    if (simpleReaward <= 0)
                    {
                        var sim = rewardAllCfg[i].OrdinaryRewards;
                        for (int j = 0; j < sim.Count; j++)
                        {
                            GetReward.Add(sim[j]);
                        }
                    }
                    // Advanced rewards count as claimable only for pro pass owners.
                    if (proReaward <= 0 && Singleton<BattlePassModel>.Instance.IsSeasonProBattlePass())
                    {
                        var pro = rewardAllCfg[i].AdvancedRewards;
                        for (int j = 0; j < pro.Count; j++)
                        {
                            GetReward.Add(pro[j]);
                        }
                    }
                }
            }
        }

        // Both lists are rebuilt through MargeItemRewards and then replace the fields the
        // renderers read.
        proPassRewardList = Singleton<ToolManager>.Instance.MargeItemRewards(tempReward);
        canGetRewardList = Singleton<ToolManager>.Instance.MargeItemRewards(GetReward);

        // Setting numItems after the fields are replaced makes the renderers index the new lists.
        _uiMid.ListReward.numItems = canGetRewardList.Count;
        _uiMid.ListPass.numItems = proPassRewardList.Count;

    }

    private void HideSelf(object obj = null)
    {
        // Registered for BattlePassExpRefresh, so the panel closes when that event arrives.
        Hide();
    }

    #region 基本框架接口

    public override void OnAddUIListener()
    {
        // RefreshPage handles BattlePassRefresh and HideSelf handles BattlePassExpRefresh. Both
        // are removed again in OnRemoveUIListener.
        AddListener(UIEventType.BattlePassRefresh, RefreshPage);
        AddListener(UIEventType.BattlePassExpRefresh, HideSelf);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.BattlePassRefresh, RefreshPage);
        RemoveListener(UIEventType.BattlePassExpRefresh, HideSelf);
    }

    #endregion
    #endregion

}
