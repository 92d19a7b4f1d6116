/*
 * Runs the Lucky Bingo activity panel: a 25-cell number board, twelve line awards, single and
 * ten-times draws, a shop entry and an end-time countdown. Board and award state come from
 * LuckyBingoModel, and draws go to LuckyBingoModule. The server's award event animates the newly
 * hit cells and lines, locks input for the animation time, then opens the reward panel and
 * refreshes. When the skip toggle is on, animations are skipped and the refresh comes from the
 * info event instead. Bag changes only update the red points on the draw buttons.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using NetCmd;
//=============================================================================
// Module Name: LuckyBingoView
// Description: 玩法Bingo
//=============================================================================

/// <summary>
/// 玩法Bingo
/// </summary>
public class LuckyBingoView : UIPanelBase
{
    #region UI变量
    private MidLuckyBingoView _uiMid;
    /// <summary>
    /// Maps a 1-based cell id to the number shown in that cell. It is replaced from the model in
    /// UpdateBingoItemList and read both by the renderer and when building reward numbers.
    /// </summary>
    private Dictionary<int, int> _dicNum = new Dictionary<int, int>();   //<id, num>
    /// <summary>
    /// Index i holds the award button for line order i + 1. Both the award animation and the
    /// all-claimed check in SendGetReward rely on this order.
    /// </summary>
    private List<GButton> _listBingoAwardItems = new List<GButton>();
    /// <summary>
    /// Server time in seconds at which the activity ends. It is set in InitView before the timer
    /// starts, because OnTimer reads it.
    /// </summary>
    private int _endTime;
    #endregion

    #region 继承函数
    public override void OnInitUIMid()
    {
        _uiMid = new MidLuckyBingoView(view);
        _listBingoAwardItems = new List<GButton>() {
            _uiMid.awardItem01, _uiMid.awardItem02, _uiMid.awardItem03, _uiMid.awardItem04, _uiMid.awardItem05, _uiMid.awardItem06,
            _uiMid.awardItem07, _uiMid.awardItem08, _uiMid.awardItem09, _uiMid.awardItem010, _uiMid.awardItem011, _uiMid.awardItem012

        };
        _uiMid.bingoItemList.itemRenderer = OnBingoItemListRender;
        _uiMid.bingoItemList.onClickItem.Set(OnClickBingoItemList);
        _uiMid.one.onClick.Set(OnClickBtnOne);
        _uiMid.ten.onClick.Set(OnClickBtnTen);
        _uiMid.btnShop.onClick.Set(OnClickBtnShop);
        _uiMid.help.onClick.Set(OnClickBtnTips);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
    }
    #endregion
    /// <summary>
    /// 添加UI消息监听
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnBingoRandNum, OnBingoRandNum); 
        AddListener(UIEventType.OnBingoInfo, OnBingoInfo);
        AddListener(UIEventType.OnBingoAward, OnBingoAward);
        AddListener(UIEventType.OnBagChange, OnBagItemCount);
    }

    /// <summary>
    /// 移除UI消息监听
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnBingoRandNum, OnBingoRandNum);
        RemoveListener(UIEventType.OnBingoInfo, OnBingoInfo);
        RemoveListener(UIEventType.OnBingoAward, OnBingoAward);
        RemoveListener(UIEventType.OnBagChange, OnBagItemCount);
    }


    public override void OnShow(object obj = null)
    {
        if(!Singleton<LuckyBingoModel>.Instance.IsOpen())
        {
            Hide();
            return;
        }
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

    }
    #region 事件回调
    private void OnBagItemCount(object obj)
    {
        bool isChange = false;
        // The payload is read as the set of changed item ids. Red points are recomputed only when
        // the draw cost item is among them.
        HashSet<int> itemIds = obj as HashSet<int>;
        if (itemIds != null)
        {
            var cost = Singleton<LuckyBingoModel>.Instance.GetCfgMeta().Cost;
            string[] s_cost = cost.Split(':');
            int costItemId = int.Parse(s_cost[0]);
            int costItemNum = int.Parse(s_cost[1]);
            foreach (int itemId in itemIds)
            {
                if(itemId == costItemId)
                {
                    isChange = true;
                    break;
                }
            }
        }
        if (isChange)
        {
            UpdateBtnsRedPoint();
        }
    }
    private void OnBingoRandNum(object obj)
    {
    }

    private void OnBingoInfo(object obj)
    {
        // With skip off, the refresh runs from the delayed callback in OnBingoAward, so the board
        // does not jump to the new state before the animation finishes.
        if (_uiMid.btnSkip.selected)
        {
            UpdateView();
        }
    }

    private void OnBingoAward(object obj)
    {
        if (obj == null) return;
        if (obj is NetCmd.BingGoData)
        {
            float playTime = 0;
            NetCmd.BingGoData bingoData = obj as NetCmd.BingGoData;
            List<NetCmd.BingGo> idList = new List<NetCmd.BingGo>();
            List<int> numList = new List<int>();
            if (bingoData.Idlist != null && bingoData.Idlist.Count > 0)
            {
                for (int i = 0; i < bingoData.Idlist.Count; i++)
                {
                    idList.Add(bingoData.Idlist[i]);
                    int id = bingoData.Idlist[i].Id;
                    int randNum;
                    // Cells missing from _dicNum get -1, so numList always has one entry per hit
                    // cell, in the same order as idList.
                    if (_dicNum.TryGetValue(id, out randNum))
                    {
                        numList.Add(randNum);
                    }
                    else
                    {
                        numList.Add(-1);
                    }
                }
            }
            List<NetCmd.BingGo> awardList = new List<NetCmd.BingGo>();
            if (bingoData.Binggolist != null && bingoData.Binggolist.Count > 0)
            {
                for (int i = 0; i < bingoData.Binggolist.Count; i++)
                {
                    awardList.Add(bingoData.Binggolist[i]);
                }
            }
            List<ItemInfo> showItermInfo = new List<ItemInfo>();
            if (!_uiMid.btnSkip.selected)
            {
                if(idList.Count > 0)
                {
                    // The lock time is built from what will animate. Cells add 0.25 s and lines
                    // add 1.2 s, so a draw that hits both locks for 1.45 s, and the reward panel
                    // opens after that same delay.
                    playTime += 0.25f;
                }
                if (awardList.Count > 0)
                {
                    playTime += 1.2f;
                }
                MonoSingleton<UIMgr>.Instance.ShowUILockMask("LuckyBingoShowRewards", playTime);
            }
            if (idList.Count > 0)
            {
                var scoreInfo = Singleton<LuckyBingoModel>.Instance.GetCfgMeta().Award;
                // The Award config is parsed with "|" between items and ":" inside an item. Each
                // item is then scaled by the number of hit cells through GetMulti, so three hits
                // give GetMulti(3).
                List<ItemInfo> infos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(scoreInfo, "|", ":", true);
                for (int i = 0; i < infos.Count; i++)
                {
                    var itemInfo = infos[i].GetMulti(idList.Count);
                    showItermInfo.Add(itemInfo);
                }
                if (!_uiMid.btnSkip.selected)
                {
                    for (int i = 0; i < idList.Count; ++i)
                    {
                        var id = idList[i].Id;
                        // Cell ids are 1-based while list children are 0-based, hence id - 1.
                        var item = _uiMid.bingoItemList.GetChildAt(id - 1).asCom;
                        var trans = item.GetTransition("bingo");
                        var titleText = item.GetChild("title").asTextField;
                        var ctSelect = item.GetController("ctSelect");
                        trans.Play(() =>
                        {
                            // The cell is marked selected only after its "bingo" transition ends,
                            // and only if nothing has already selected it.
                            if (ctSelect.selectedIndex == 0)
                            {
                                ctSelect.selectedIndex = 1;
                            }
                        });
                    }
                }
            }
            for (int i = 0; i < awardList.Count; i++)
            {
                var order = awardList[i].Id;
                BingoMeta meta = Singleton<LuckyBingoModel>.Instance.GetMetaForOrder(order);
                var info = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(meta.Bingo, ":", true);
                showItermInfo.Add(info);
                if (!_uiMid.btnSkip.selected)
                {
                    // A line's order is 1-based, so order 3 uses _listBingoAwardItems[2]. Its t0
                    // transition plays once after a 0.25 s delay, then ctType 1 marks the line as
                    // claimed.
                    var awardItem = _listBingoAwardItems[order - 1];
                    var trans = awardItem.GetTransition("t0");
                    var ctType = awardItem.GetController("ctType");
                    trans.Play(1, 0.25f, () =>
                    {
                        ctType.selectedIndex = 1;
                    });
                }
            }
            if (!_uiMid.btnSkip.selected)
            {
                Singleton<TimeManager>.Instance.DelayDoByTime(playTime, () =>
                {
                    if(showItermInfo.Count > 0)
                    {
                        ParamLuckyBingoRewardView param = new ParamLuckyBingoRewardView(numList, showItermInfo);
                        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LuckyBingoRewardView, 0, false, param);
                    }
                    // UpdateView runs inside the delay so it comes after the animations and the
                    // reward panel. In skip mode this method never refreshes, and the update comes
                    // from OnBingoInfo.
                    UpdateView();
                });
            }
            else
            {
                // With skip on, there is no lock mask and no delay: the reward panel opens at once
                // if anything was won.
                if (showItermInfo.Count > 0)
                {
                    ParamLuckyBingoRewardView param = new ParamLuckyBingoRewardView(numList, showItermInfo);
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LuckyBingoRewardView, 0, false, param);
                }
            }
        }
    }
    /// <summary>
    /// 商店
    /// </summary>
    /// <param name="context"></param>
    private void OnClickBtnShop(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LuckyBingoShopView);
    }

    /// <summary>
    /// 说明
    /// </summary>
    /// <param name="context"></param>
    private void OnClickBtnTips(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("bingo_tips");
    }
    /// <summary>
    /// 单抽
    /// </summary>
    /// <param name="context"></param>
    private void OnClickBtnOne(EventContext context)
    {
        SendGetReward(1);
    }
    /// <summary>
    /// 十连抽
    /// </summary>
    /// <param name="context"></param>
    private void OnClickBtnTen(EventContext context)
    {
        SendGetReward(10);
    }

    private void OnClickBingoItemList(EventContext context)
    {

    }
    #endregion

    #region 功能函数
    private void InitView()
    {
        // InitView reads the end time first because StartTimer's ticks compute the countdown from
        // it. UpdateBingoItemList also loads _dicNum before the award list and the board are
        // drawn.
        _endTime = Singleton<LuckyBingoModel>.Instance.GetEndTime();
        InitMoneyBar();
        InitCost();
        StartTimer();
        UpdateBingoItemList();
        UpdateBingoAwardList();
        UpdateRound();
        UpdateBtnsRedPoint();
    }
    //初始化货币栏
    private void InitMoneyBar()
    {
        List<MoneyTypeInfo> moneyTypes = new List<MoneyTypeInfo>();
        moneyTypes.Add(Constant.MoneyType.Diamond);
        moneyTypes.Add(Constant.MoneyType.LuckyBingoCoin);
        moneyTypes.Add(Constant.MoneyType.LuckyBingoScore);
        InitMoneyBar(_uiMid.moneybar, moneyTypes.ToArray());
    }

    private void InitCost()
    {
        var cost = Singleton<LuckyBingoModel>.Instance.GetCfgMeta().Cost;
        string[] s_cost = cost.Split(':');
        int costItemId = int.Parse(s_cost[0]);
        int costItemNum = int.Parse(s_cost[1]);
        ItemMeta costMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(costItemId) as ItemMeta;
        _uiMid.itemCost_1.icon = costMeta.IconId;
        // The labels are fixed text; the actual cost per draw is computed from Cost in
        // SendGetReward.
        _uiMid.itemCost_1.title = "X1";
        _uiMid.itemCost_10.icon = costMeta.IconId;
        _uiMid.itemCost_10.title = "X 10";
    }


    private void UpdateView()
    {
        UpdateBingoItemList();
        UpdateBingoAwardList();
        UpdateRound();
        UpdateBtnsRedPoint();
    }

    private void UpdateRound()
    {
        var maxRound = Singleton<LuckyBingoModel>.Instance.GetMaxRound();
        var curRound = Singleton<LuckyBingoModel>.Instance.GetCurRound();
        var curMaxRound = Singleton<LuckyBingoModel>.Instance.GetCurMaxRound();
        // Rounds past maxRound mean the activity is finished. Otherwise, textRank_1 shows when the
        // current round is beyond curMaxRound, the highest round currently reachable.
        if(curRound > maxRound)
        {
            _uiMid.textRank.text = LanguageManager.Get("LuckyBingo_9");
            _uiMid.textRank_1.visible = false;
        }
        else
        {
            _uiMid.textRank.text = LanguageManager.GetFormat("LuckyBingo_1", curRound);
            _uiMid.textRank_1.visible = curRound > curMaxRound;
        }
        _uiMid.textTips_3.text = LanguageManager.GetFormat("LuckyBingo_3", maxRound);
        _uiMid.textTips_4.text = LanguageManager.Get("LuckyBingo_4");
        _uiMid.textTips_5.text = LanguageManager.GetFormat("LuckyBingo_5", curMaxRound);
        _uiMid.textTips_6.text = LanguageManager.Get("LuckyBingo_6");
    }

    private void UpdateBingoItemList()
    {
        _dicNum = Singleton<LuckyBingoModel>.Instance.GetDicRandNums();
        // The board always has 25 cells. Setting numItems re-renders every cell with the freshly
        // loaded _dicNum.
        _uiMid.bingoItemList.numItems = 25;
    }

    private void UpdateBingoAwardList()
    {
        for (int i = 0; i < _listBingoAwardItems.Count; i++)
        {
            var item = _listBingoAwardItems[i];
            var titleText = item.GetChild("title").asTextField;
            var icon = item.GetChild("icon").asLoader;
            var ctType = item.GetController("ctType");
            int order = i + 1;
            BingoMeta meta = Singleton<LuckyBingoModel>.Instance.GetMetaForOrder(order);
            ItemInfo itemInfo = meta.GetBingoAwardItemInfo();
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId, true) as ItemMeta;
            icon.url = itemMeta.IconId;
            titleText.text = itemInfo.itemCount.ToString();
            BingGo bingGo = Singleton<LuckyBingoModel>.Instance.GetBinggolistData(order);
            int maxRound = Singleton<LuckyBingoModel>.Instance.GetMaxRound();
            // Once the activity is finished, every line shows as claimed. Otherwise a line shows
            // as claimed only when the model holds Binggolist data for its order.
            if(Singleton<LuckyBingoModel>.Instance.GetCurRound() > maxRound)
            {
                ctType.selectedIndex = 1;
            }
            else if (bingGo == null)
            {
                ctType.selectedIndex = 0;
            }
            else
            {
                ctType.selectedIndex = 1;
            } 
            // Set replaces the previous click handler, so repeated refreshes do not stack
            // tooltips. Each closure keeps the itemInfo from its own iteration.
            item.onClick.Set(() => {
                Singleton<ToolManager>.Instance.ShowItemTip(itemInfo.itemId);
            });
        }
    }

    private void OnBingoItemListRender(int index, GObject item)
    {
        var com = item.asCom;
        var titleText = com.GetChild("title").asTextField;
        var ctSelect = com.GetController("ctSelect");
        int id = index + 1;
        int randNum;
        // A cell without a number in _dicNum keeps whatever title text it already had.
        if (_dicNum.TryGetValue(id, out randNum))
        {
            titleText.text = randNum.ToString();
        }
        NetCmd.BingGo idInfo = Singleton<LuckyBingoModel>.Instance.GetIdListData(id);
        int maxRound = Singleton<LuckyBingoModel>.Instance.GetMaxRound();
        // After the last round the board is cleared: no cell is selected and numbers are hidden.
        if (Singleton<LuckyBingoModel>.Instance.GetCurRound() > maxRound) 
        {
            ctSelect.selectedIndex = 0;
            titleText.visible = false;
        }
        else 
        {
            titleText.visible = true;
            if (idInfo == null)
            {
                ctSelect.selectedIndex = 0;
            }
            else
            {
                ctSelect.selectedIndex = 1;
            }
        } 
    }

    private void UpdateBtnsRedPoint()
    {
        var addY = 60;
        var addX = 10;
        int curRound = Singleton<LuckyBingoModel>.Instance.GetCurRound();
        int curMaxRound = Singleton<LuckyBingoModel>.Instance.GetCurMaxRound();
        // Both red points are turned off while the current round is beyond curMaxRound, matching
        // the LuckyBingo_7 rejection in SendGetReward.
        if (curRound > curMaxRound)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.one, false, addY, addX);
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.ten, false, addY, addX);
            return;
        }
        var cost = Singleton<LuckyBingoModel>.Instance.GetCfgMeta().Cost;
        string[] s_cost = cost.Split(':');
        int costItemId = int.Parse(s_cost[0]);
        int costItemNum = int.Parse(s_cost[1]);
        if (Singleton<ItemModel>.Instance.CheckItemCount(costItemId, costItemNum, false))
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.one, true, addY, addX);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.one, false, addY, addX);
        }
        // The ten-draw red point needs ten times the single cost. For example, with a cost of
        // "5001:1", ten items of 5001 are needed.
        if (Singleton<ItemModel>.Instance.CheckItemCount(costItemId, costItemNum * 10, false))
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.ten, true, addY, addX);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.ten, false, addY, addX);
        }
    }

    private void SendGetReward(int count)
    {
        var curRound = Singleton<LuckyBingoModel>.Instance.GetCurRound();
        var curMaxRound = Singleton<LuckyBingoModel>.Instance.GetCurMaxRound();
        var maxRound = Singleton<LuckyBingoModel>.Instance.GetMaxRound();
        if (curRound > maxRound)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("LuckyBingo_9"));
            return;
        }
        // On the final round, drawing is still allowed until all twelve lines are claimed. Once
        // every line has Binggolist data, the same finished tip is shown.
        if (curRound >= maxRound)
        {
            bool isPass = true;
            for (int i = 0; i < _listBingoAwardItems.Count; i++)
            {
                int order = i + 1;
                if (Singleton<LuckyBingoModel>.Instance.GetBinggolistData(order) == null)
                {
                    isPass = false;
                    break;
                }
            }
            if (isPass)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("LuckyBingo_9"));
                return;
            }
        }
        // A round beyond curMaxRound is not reachable yet, so the draw is refused with the
        // LuckyBingo_7 tip.
        if(curRound > curMaxRound)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("LuckyBingo_7"));
            return;
        }
        var cost = Singleton<LuckyBingoModel>.Instance.GetCfgMeta().Cost;
        string[] s_cost = cost.Split(':');
        int costItemId = int.Parse(s_cost[0]);
        // Cost is "itemId:count" per draw. A ten-draw with count 1 needs 10.
        int needItemNum = int.Parse(s_cost[1]) * count;
        if (Singleton<ItemModel>.Instance.CheckItemCount(costItemId, needItemNum, false))
        {
            MonoSingleton<UIMgr>.Instance.ShowUILockMask("LuckyBingoSeneRewards", 0.5f);
            Singleton<LuckyBingoModule>.Instance.SendBingoExtract(count);
        }
        else
        {
            var CostMeta = Singleton<LuckyBingoModel>.Instance.GetCfgMeta();
            var hasItemNum = (int)Singleton<ItemModel>.Instance.GetItemCount(costItemId, false);//拥有的道具数量
            var purchase = CostMeta.QuickPurchase;
            var intPurchase = Int32.Parse(purchase);
            var shopCfg = Singleton<DaoManager>.Instance.Query(DBName.ShoppingDB, intPurchase, true) as ShoppingMeta;
            var prce = shopCfg.OriginalPrice.itemCount;//价格
            // Only the shortfall is bought. For example, needing 10 while holding 3 buys 7, and
            // the confirmation shows 7 times the shop's OriginalPrice count.
            var buyNum = needItemNum - hasItemNum;
            if (_uiMid.btnAutoBuy.selected)
            {
                // The draw request is sent 0.3 s after the purchase request, on a timer rather
                // than on a purchase reply.
                Singleton<StoreModule>.Instance.SendBuyMallItem(intPurchase, buyNum, Constant.MoneyType.Diamond.ItemId, shopCfg.Award.itemId);
                Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () =>
                {
                    MonoSingleton<UIMgr>.Instance.ShowUILockMask("LuckyBingoSeneRewards", 0.5f);
                    Singleton<LuckyBingoModule>.Instance.SendBingoExtract(count);
                });
            }
            else
            {
                // Without auto-buy, the same purchase and delayed draw run only after the player
                // confirms the dialog.
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Store_7", buyNum * prce), 
                    () =>
                {
                    Singleton<StoreModule>.Instance.SendBuyMallItem(intPurchase, buyNum, Constant.MoneyType.Diamond.ItemId, shopCfg.Award.itemId);
                        Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () =>
                    {
                        MonoSingleton<UIMgr>.Instance.ShowUILockMask("LuckyBingoSeneRewards", 0.5f);
                        Singleton<LuckyBingoModule>.Instance.SendBingoExtract(count);
                    });
                }, 
                    null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
            }
        }
    }

    #region 计时器
    private Timer _timer = null;
    private void StartTimer()
    {
        // Any running timer is stopped first, so showing the panel again does not start a second
        // countdown.
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer);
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
        // The tick ignores its arguments and recomputes the remaining seconds from _endTime and
        // server time. Once that goes negative, the panel closes and the timer is stopped, which
        // also clears the time text.
        int leftTimeSec = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (leftTimeSec < 0)
        {
            Hide();
            StopTimer();
            return;
        }
        _uiMid.textTime.text = LanguageManager.GetFormat("LuckyBingo_2", Singleton<TimeManager>.Instance.GetCountdownTime(leftTimeSec,true,true));
    }
    #endregion
    #endregion
}
