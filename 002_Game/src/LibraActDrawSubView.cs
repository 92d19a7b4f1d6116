/*
 * Runs the scales draw page: it shows the pool rewards, the progress toward the payout, the chance
 * and size of that payout, a countdown and the recent reward events, and it sends single or
 * ten-draw requests. OnShow loads the activity config into _actMeta and asks for activity info.
 * The events registered in OnAddUIListener then refill _itemList, _recordList and the progress
 * strings, which GetTipStr reads later. A draw click must pass the _isLock guard and CheckLimit,
 * then either sends at once or goes through a cost check and an optional quick purchase. SendBuy
 * sets _isLock, and a delayed StopPlayAnimation clears it and resets the spine pose.
 */
using FairyGUI;
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// 天秤抽奖界面
/// </summary>
public class LibraActDrawSubView : UISubViewBase
{
    /// <summary>
    /// Built in OnInitUIMid; every widget access goes through it, so OnCreate and the rest need it
    /// first.
    /// </summary>
    private MidLibraActDrawSubView _uiMid;                          //ui
    /// <summary>
    /// Countdown ticker started by UpdateTime; StopTimer nulls it, so a restart never leaves two
    /// tickers running.
    /// </summary>
    private Timer _timer;                                           //计时器
    /// <summary>
    /// True while the countdown text is shown, so OnTimer blanks the label once when the next time
    /// passes instead of on every tick.
    /// </summary>
    private bool _countGodTime;                                     //是否结算下一次神灵时间
    /// <summary>
    /// Controller on the single-draw button; UpdateBtnState sets it to 1 when free draws remain and
    /// to 0 otherwise.
    /// </summary>
    private Controller _ctFree;                                     //是否有免费次数
    /// <summary>
    /// Set by UpdateBaseReward from the model's ActId; it is null until the first OnShow, and
    /// CheckLimit, GetTipStr and UpdatePoolReward all read it.
    /// </summary>
    private LibraMeta _actMeta;                                     //活动配置

    /// <summary>
    /// Sorted pool items from the model; the reward list renders at most the first five.
    /// </summary>
    private List<SortItemInfo> _itemList = new List<SortItemInfo>();//奖池第5档奖励物品列表
    /// <summary>
    /// Assigned in the prefab load callback, so it is null until the prefab arrives; PlayAnimation
    /// skips while it is null.
    /// </summary>
    private SkeletonAnimation _spineTianPing;                       //天秤动效
    /// <summary>
    /// Reward events shown in order, with the last one scrolled into view.
    /// </summary>
    private List<NetCmd.GreedScalesRewardEvent> _recordList = new List<NetCmd.GreedScalesRewardEvent>();//奖励事件表现
    /// <summary>
    /// Filled from the loaded prefab; the list stays empty before that, so the Play and Stop loops
    /// do nothing.
    /// </summary>
    private List<ParticleSystem> _particleSystem = new List<ParticleSystem>();//中奖特效
    /// <summary>
    /// Set by SendBuy and cleared only by StopPlayAnimation; while it is set, both buy buttons show
    /// the "too frequent" tip and return.
    /// </summary>
    private bool _isLock;                                           //界面锁

    /// <summary>
    /// Progress as a two-decimal string capped at 100, written by UpdatePoolReward and read by
    /// GetTipStr.
    /// </summary>
    private string _poolPercent;            //奖池进度
    /// <summary>
    /// Payout chance string from the matching jackpot band, or "0%" when no band matches.
    /// </summary>
    private string _rewardRate;             //奖励概率
    /// <summary>
    /// Reward count of the matching band; it keeps its old value when no band matches.
    /// </summary>
    private int _rewardNum;                 //奖励数量
    /// <summary>
    /// Spine animation picked by UpdatePoolReward from the progress band and played by
    /// PlayAnimation.
    /// </summary>
    private string _animName = "idle2-1";   //动效名
    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidLibraActDrawSubView(view);
    }
    /// <summary>
    /// 创建界面
    /// </summary>
    /// <param name="obj">参数</param>
    public override void OnCreate(object obj = null)
    {
        // Wires the buttons and list renderers once. The prefab load starts here, so the spine and
        // particles may arrive after the first OnShow.
        _ctFree = _uiMid.btnBuy1.GetController("ctFree");
        _uiMid.btnBuy1.onClick.Set(OnClickBuy1);
        _uiMid.btnBuy2.onClick.Set(OnClickBuy2);
        _uiMid.listReward.itemRenderer = OnRewardItemRender;
        _uiMid.listRecord.itemRenderer = OnRecordItemRender;
        InitTianPingAnimation();
        _uiMid.btnDetail.onClick.Set(OnClickDetail);
        _uiMid.btnRate.onClick.Set(OnClickRate);
    }

    /// <summary>
    /// 点击概率
    /// </summary>
    private void OnClickRate()
    {
        // The help body is built by GetTipStr at click time, from whatever UpdatePoolReward last
        // stored.
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("", "", GetTipStr(), LanguageManager.Get("LibraAct_06"));
    }
    /// <summary>
    /// 冒泡信息
    /// </summary>
    /// <returns></returns>
    public string GetTipStr()
    {
        // Writes three lines from the cached progress fields and a header line. It then writes one
        // line per item of the current pool, showing that item's weight as a share of the pool's
        // total weight.
        var sb = new StringBuilder();
        sb.AppendLine(LanguageManager.GetFormat("LibraAct_07", _poolPercent));//当前累计进度：<color=#ff6c00>{0}%</color>
        sb.AppendLine(LanguageManager.GetFormat("LibraAct_08", _rewardRate));  //当前触发天罚概率：<color=#ff6c00>{0}%</color>"
        sb.AppendLine(LanguageManager.GetFormat("LibraAct_09", _rewardNum));   //当前触发天罚获得奖励：<color=#ff6c00>{0}</color>"
        sb.AppendLine(LanguageManager.Get("LibraAct_10"));//【当前概率信息】"
        var itemList = Singleton<DaoManager>.Instance.QueryAll(DBName.LibraItemDB);
        var myPoolList = new List<LibraItemMeta>();
        // Sums the weights only for rows whose PoolID equals _actMeta.PoolId. If no row matches,
        // the second loop never runs, so a zero sum is never used as a divisor.
        var sumProb = 0;
        decimal sumTipRate = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            var meta = itemList[i] as LibraItemMeta;
            if (meta.PoolID == _actMeta.PoolId)
            {
                myPoolList.Add(meta);
                sumProb += meta.probInfo.rate;
            }
        }
        for (int i = 0; i < myPoolList.Count; i++)
        {
            var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, myPoolList[i].ItemId) as ItemMeta;
            var lItemMeta = myPoolList[i];

            // Each share is rounded to two decimals. For example, with weights 1, 1 and 1 the sum
            // is 3, and each share is 33.33.
            var tipRate = System.Math.Round(lItemMeta.probInfo.rate / (decimal)sumProb * 100m, 2);

            // The last item gets 100 minus the shares shown so far, so the column adds to exactly
            // 100: in the example, 100 - 66.66 = 33.34.
            if (i == myPoolList.Count - 1)
            {
                tipRate = 100m - sumTipRate;
            }

            sumTipRate += tipRate;
            sb.AppendLine(LanguageManager.GetFormat("LibraAct_11", itemMeta.Name, lItemMeta.probInfo.rewardNum, tipRate));
        }
        return sb.ToString();

    }
    /// <summary>
    /// 动效
    /// </summary>
    private void InitTianPingAnimation()
    {
        // Loads the scales prefab into graphLibra at scale 100 and position zero. The callback
        // keeps its spine and particle systems and stops the particles.
        Singleton<UIPrefabManager>.Instance.ShowUIPrefab(_uiMid.graphLibra, "Prefab/UI/Activity/tianPing.prefab", (GameObject go) =>
        {
            _spineTianPing = go.GetComponentInChildren<SkeletonAnimation>();
            _particleSystem = go.GetComponentsInChildren<ParticleSystem>().ToList();
            ResetEffect();
        }, false, false, new Vector3 (100,100,100), Vector3.zero);
    }
    /// <summary>
    /// 点击奖池详情
    /// </summary>
    /// <param name="context"></param>
    private void OnClickDetail(EventContext context)
    {
        // Opens the full pool preview panel.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LibraActRewardView);
    }
    /// <summary>
    /// 渲染单个奖励
    /// </summary>
    private void OnRewardItemRender(int index, GObject item)
    {
        // The index stays below numItems, which UpdatePoolReward caps at five and at the list
        // length.
        var itemInfo = _itemList[index];
        var comItem = item as CommonItemCom;
        comItem.SetData(itemInfo, true);
        comItem.AddClickShowTip();//显示tips

        // The pool id comes from LibraActModel here, while GetTipStr filters by _actMeta.PoolId.
        var libraItemId = LibraItemDao.ConvertId(Singleton<LibraActModel>.Instance.PoolId, itemInfo.PrizeId);
        var libraMeta = Singleton<DaoManager>.Instance.Query(DBName.LibraItemDB, libraItemId) as LibraItemMeta;

        // Any entry whose IsGrand is not 1 shows the LibraAct_05 text in place of its count.
        if (libraMeta.IsGrand != 1)
        {
            comItem.SetCountText(LanguageManager.Get("LibraAct_05"));//"保底"
        }
    }
    /// <summary>
    /// 渲染奖励事件
    /// </summary>
    private void OnRecordItemRender(int index, GObject item)
    {
        // The model builds the row text from the event.
        var record = _recordList[index];
        (item as GLabel).text = Singleton<LibraActModel>.Instance.GetRewardTipStr(record);
    }

    /// <summary>
    /// 检查限制
    /// </summary>
    private bool CheckLimit(int times)
    {
        // Returns true to block the draw. With a limit of 100 and 95 draws used, a ten-draw is
        // blocked because 5 < 10, while a single draw is allowed.
        var sendCount = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GreedScalesDrawCount);
        if (sendCount >= _actMeta.TimesLimit || _actMeta.TimesLimit - sendCount < times)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("LibraActErr_10912");//传输已达活动次数上限
            return true;
        }
        return false;
    }
    /// <summary>
    /// 点击单抽
    /// </summary>
    private void OnClickBuy1()
    {
        if (_isLock)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("CarnivalView_3");//操作频繁
            return;
        }
        if (CheckLimit(1))
        {
            return;
        }
        //有免费次数,直接购买
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GreedScalesFreeCount) <= 0)
        {
            // Sends one draw directly, and StopPlayAnimation frees the lock one second later.
            SendBuy(1);
            Singleton<TimeManager>.Instance.DelayDoByTime(1, () =>
            {
                StopPlayAnimation();
            });
        }
        //没有免费需要检查扣费
        else
        {
            // Goes through the currency check and a possible quick purchase.
            ClickBuy(1);
        }
    }
    /// <summary>
    /// 点击十连
    /// </summary>
    private void OnClickBuy2()
    {
        if (_isLock)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("CarnivalView_3");//操作频繁
            return;
        }
        if (CheckLimit(10))
        {
            return;
        }
        // A ten-draw always goes through the currency check.
        ClickBuy(10);
    }

    private void ClickBuy(int times)
    {
        // The total cost is the draw count times the per-draw cost: for example, 10 draws at 5
        // each cost 50.
        var costNum = times * _actMeta.Cost.itemCount;
        if (Singleton<ItemModel>.Instance.GetItemCount(_actMeta.Cost.itemId) >= costNum)
        {
            SendBuy(times);
            // The unlock waits 7 seconds for ten draws. SendBuy also schedules its own
            // StopPlayAnimation at 7.7 seconds, after its last request.
            var delay = times > 1 ? 7 : 1;
            Singleton<TimeManager>.Instance.DelayDoByTime(delay, () =>
            {
                StopPlayAnimation();
            });
        }
        else
        {
            // With too few items, the shortfall is offered as a quick purchase.
            CheckQuickPurchase(costNum, times);
        }
    }
    /// <summary>
    /// 播放动效
    /// </summary>
    void PlayAnimation()
    {
        // Skips while the spine is unloaded or the skip toggle is checked. It stops the particles
        // first, so OnLibraActDraw can replay them.
        if (_spineTianPing != null && _uiMid.btnSkip.selected==false)
        {
            ResetEffect();
            _spineTianPing.AnimationState.SetAnimation(0, _animName, false);
        }
    }
    /// <summary>
    /// 发送协议
    /// </summary>
    /// <param name="count"></param>
    void SendBuy(int count)
    {
        // The lock is set before any request goes out.
        _isLock = true;
        if (count == 10)
        {
            // Sends ten single-draw requests 0.7 seconds apart, at 0.7, 1.4 and so on up to 7.0
            // seconds, and unlocks at 7.7 seconds.
            float time = 0.7f;
            for (int i = 0; i < 10; i++)
            {
                Singleton<TimeManager>.Instance.DelayDoByTime(time, () =>
                {
                    Singleton<LibraActModule>.Instance.SendReqLibraActDraw(1);
                    PlayAnimation();
                });
                time += 0.7f;
            }
            Singleton<TimeManager>.Instance.DelayDoByTime(time,()=> {
                StopPlayAnimation();
            });
            // StartTenDraw runs at once, before the first delayed request fires.
            Singleton<LibraActModel>.Instance.StartTenDraw();//重置抽中计数的10抽
        }
        else
        {
            // A single draw starts the animation, then sends the request right away; the caller
            // schedules the unlock.
            PlayAnimation();
            Singleton<LibraActModule>.Instance.SendReqLibraActDraw((uint)count);
        }
    }
    /// <summary>
    /// 检查快速购买
    /// </summary>
    /// <param name="drawCount"></param>
    void CheckQuickPurchase(int costNum, int drawCount)
    {
        // The shortfall is the cost minus the items owned. For example, a cost of 50 with 20 owned
        // means 30 are bought at the shop price each.
        var intPurchase = _actMeta.QuickPurchase;
        var count = (int)Singleton<ItemModel>.Instance.GetItemCount(_actMeta.Cost.itemId);
        var shopCfg = Singleton<DaoManager>.Instance.Query(DBName.ShoppingDB, intPurchase) as ShoppingMeta;
        var price = shopCfg.OriginalPrice.itemCount;
        var needNum = costNum - count;
        if (_uiMid.btnAutoBuy.selected==false)
        {
            // Without auto-buy, a confirm dialog shows the total price, and the diamond check runs
            // only after the player confirms.
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Store_7", needNum * price, null, null, null, null), () => {
                //钻石不够购买
                if (!Singleton<ItemModel>.Instance.CheckItemCount(shopCfg.OriginalPrice.itemId, needNum * price, true))
                    return;
                QuickPurchaseAndDraw(drawCount, intPurchase, needNum, price, shopCfg.Award.itemId);
            });
        }
        else
        {
            //钻石不够购买
            if (!Singleton<ItemModel>.Instance.CheckItemCount(shopCfg.OriginalPrice.itemId, needNum * price, true))
                return;
            // With auto-buy checked, the confirm dialog is skipped.
            QuickPurchaseAndDraw(drawCount, intPurchase, needNum, price, shopCfg.Award.itemId);
        }
    }
    /// <summary>
    /// 快速购买抽卡
    /// </summary>
    void QuickPurchaseAndDraw(int drawCount, int intPurchase, int needNum, int price, int shopItemId)
    {
        // The draws are scheduled 0.3 seconds after the purchase request is sent.
        Singleton<StoreModule>.Instance.SendBuyMallItem(intPurchase, needNum, Constant.MoneyType.Diamond.ItemId, shopItemId);
        Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () =>
        {
            if (drawCount == 1)
            {
                // A single draw unlocks one second after it is sent.
                SendBuy(1);
                Singleton<TimeManager>.Instance.DelayDoByTime(1, () =>
                {
                    StopPlayAnimation();
                });
            }
            else
            {
                // Runs drawCount separate SendBuy(1) calls 0.7 seconds apart. Those calls schedule
                // no unlock, so the final delay does: for 10 draws, the last send is at 7.0
                // seconds and the unlock at 7.7 seconds, counted after the 0.3-second wait.
                Singleton<LibraActModel>.Instance.StartTenDraw();//重置抽中计数的10抽
                float time = 0.7f;
                for (int i = 0; i < drawCount; i++)
                {
                    Singleton<TimeManager>.Instance.DelayDoByTime(time, () =>
                    {
                        SendBuy(1);
                    });
                    time += 0.7f;
                }
                Singleton<TimeManager>.Instance.DelayDoByTime(time, () =>
                {
                    StopPlayAnimation();
                });
            }
        });
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="obj">参数</param>
    public override void OnShow(object obj = null)
    {
        // UpdateBaseReward must run before UpdateLimitCount, because UpdateLimitCount reads
        // _actMeta.TimesLimit.
        ReqActInfo();           //发送协议请求活动数据
        UpdateBaseReward();     //更新单抽描述
        UpdateTime();           //更新时间
        UpdateBtnState();       //更新按钮状态
        ResetEffect();          //重置粒子特效
        UpdateLimitCount();     //更新总限制次数
    }
    /// <summary>
    /// 请求活动信息
    /// </summary>
    void ReqActInfo()
    {
        Singleton<LibraActModule>.Instance.SendReqLibraActInfo();
    }
    /// <summary>
    /// 更新时间
    /// </summary>
    void UpdateTime()
    {
        // The ticker runs only while the activity has not ended and the next payout time is still
        // ahead. Otherwise the time view switches to state 1.
        StopTimer();
        if (Singleton<LibraActModel>.Instance.ActEndTime > Singleton<TimeManager>.Instance.ServerTimeSecInt &&
            Singleton<LibraActModel>.Instance.GetNextGodTime() > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer);
            _uiMid.ctShowTime.selectedIndex = 0;
        }
        else
        {
            _uiMid.ctShowTime.selectedIndex = 1;
        }
    }
    /// <summary>
    /// 更新单抽描述
    /// </summary>
    void UpdateBaseReward()
    {
        //基础抽卡配置
        _actMeta = Singleton<DaoManager>.Instance.Query(DBName.LibraDB, Singleton<LibraActModel>.Instance.ActId) as LibraMeta;

        //单抽物品
        var commonBase = _uiMid.comBaseReward as CommonItemCom;
        // Shows the base reward of a single draw.
        commonBase.SetData(_actMeta.Base, true);
        commonBase.AddClickShowTip();//点击显示tips

        //消耗货币
        var icon = Singleton<ToolManager>.Instance.GetItemIconById(_actMeta.Cost.itemId);
        _uiMid.labCost1.icon = icon;
        // The two cost labels show the single and tenfold cost: for example, a cost of 5 shows x5
        // and x50.
        _uiMid.labCost1.text = string.Format("x{0}", _actMeta.Cost.itemCount);
        _uiMid.labCost2.icon = icon;
        _uiMid.labCost2.text = string.Format("x{0}", _actMeta.Cost.itemCount*10);
    }
    /// <summary>
    /// 更新奖池相关表现
    /// </summary>
    void UpdatePoolReward(object obj = null)
    {
        _itemList = Singleton<LibraActModel>.Instance.GetSortItemList();
        // Shows at most five rewards.
        _uiMid.listReward.numItems = System.Math.Min(_itemList.Count, 5);

        // Casting to float avoids integer division. For example, 45 of 100 gives 45, which picks
        // idle2-1; 60 picks idle2-2; 95 picks idle2-3.
        var poolPercent = (float)Singleton<LibraActModel>.Instance.TotalItemCount / _actMeta.UpLimit * 100f;
        //天平位置
        if (poolPercent < 49)
            _animName = "idle2-1";
        else if (poolPercent < 89)
            _animName = "idle2-2";
        else
            _animName = "idle2-3";

        // Reset before searching the bands.
        _rewardRate = "0%";
        for (int i = 0; i < _actMeta.JackpotList.Count; i++)
        {
            var jackpotInfo = _actMeta.JackpotList[i];
            // The band bounds are divided by 100 and compared inclusively, and the first match
            // wins. For example, a miniProg of 5000 means 50 percent. A prob of 2500 is shown as
            // 25.00.
            if (poolPercent >= (jackpotInfo.miniProg / 100f) && poolPercent <= (jackpotInfo.maxProg / 100f))
            {
                _rewardRate = (jackpotInfo.prob / 10000f*100).ToString("F2");
                _rewardNum = jackpotInfo.rewardNum;
                break;
            }
        }

        //奖池进度
        if (poolPercent > 100f)
            poolPercent = 100f;

        // The cap to 100 comes after the band search, so progress above 100 can still match a
        // band.
        _poolPercent = poolPercent.ToString("F2");

        _uiMid.txtGodProg.text = LanguageManager.GetFormat("LibraAct_03", _poolPercent);//"累计进度 ： {0}%"
        _uiMid.txtRewardRate.text = LanguageManager.GetFormat("LibraAct_08", _rewardRate);
        _uiMid.txtRewardCount.text = LanguageManager.GetFormat("LibraAct_09", _rewardNum);
    }
    /// <summary>
    /// 更新奖励事件
    /// </summary>
    void UpateRecord(object obj = null)
    {
        // The list is replaced with the model's list, and the newest event is scrolled into view
        // when any exist.
        _recordList = Singleton<LibraActModel>.Instance.GetRewardEventList();
        _uiMid.listRecord.numItems = _recordList.Count;
        if (_recordList.Count > 0)
            _uiMid.listRecord.ScrollToView(_recordList.Count - 1);
    }
    /// <summary>
    /// 更新按钮状态
    /// </summary>
    void UpdateBtnState(object obj = null)
    {
        var count = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GreedScalesFreeCount);
        // With free draws left, controller index 1 is selected and labCost1 is shown.
        _ctFree.selectedIndex = count > 0 ? 1 : 0;
        _uiMid.labCost1.visible = count > 0;
    }
    /// <summary>
    /// 计时器
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    private void OnTimer(float arg1, bool arg2)
    {
        // Once the activity has ended, the ticker stops and shows the DungeonDetail_10 text.
        if (Singleton<LibraActModel>.Instance.ActEndTime <= Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            StopTimer();
            _uiMid.txtGodTime.text = LanguageManager.Get("DungeonDetail_10");
            return;
        }
        
        if(Singleton<LibraActModel>.Instance.GetNextGodTime() > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            if(_countGodTime == false)
            {
                _countGodTime = true;
            }

            // Refreshes the countdown to the next payout on every tick.
            _uiMid.txtGodTime.text = LanguageManager.GetFormat("LibraAct_01", Singleton<TimeManager>.Instance.ConvertSecToTimeStr(Singleton<LibraActModel>.Instance.GetNextGodTime()));//"触发下一次神灵时间：{0}"
        }
        else
        {
            // When the next payout time has passed, the label is blanked once.
            if (_countGodTime == true)
            {
                _countGodTime = false;
                _uiMid.txtGodTime.text = "";
            }
        }
    }
    /// <summary>
    /// 结束计时
    /// </summary>
    private void StopTimer()
    {
        // Safe to call repeatedly; it does nothing when no timer is running.
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    /// <summary>
    /// 活动信息
    /// </summary>
    void OnLibraActInfo(object obj = null)
    {
        // An activity info reply refreshes both the event list and the pool view.
        UpateRecord();
        UpdatePoolReward();
    }
    /// <summary>
    /// 拉动成功
    /// </summary>
    /// <param name="obj"></param>
    void OnLibraActDraw(object obj = null)
    {
        // A draw success event starts every particle system of the prefab.
        for (int i = 0; i < _particleSystem.Count; i++)
        {
            _particleSystem[i].Play();
        }
    }
    /// <summary>
    /// 重置特效
    /// </summary>
    private void ResetEffect()
    {
        for (int i = 0; i < _particleSystem.Count; i++)
        {
            _particleSystem[i].Stop();
        }
    }
    /// <summary>
    /// 停止动效
    /// </summary>
    void StopPlayAnimation()
    {
        // Clears the draw lock, drops the spine tracks and returns the skeleton to its setup pose.
        _isLock = false;
        _spineTianPing.AnimationState.ClearTracks();
        _spineTianPing.skeleton.SetToSetupPose();
    }
    /// <summary>
    /// 更新限制
    /// </summary>
    /// <param name="obj"></param>
    void UpdateLimitCount(object obj = null)
    {
        var count = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GreedScalesDrawCount);
        // Shows the draws used against _actMeta.TimesLimit.
        _uiMid.labLimit.text = LanguageManager.GetFormat("MagicTips_04", count, _actMeta.TimesLimit);
    }
    /// <summary>
    /// 添加监听
    /// </summary>
    public override void OnAddUIListener()
    {
        // Each listener here is removed in OnRemoveUIListener.
        AddListener(UIEventType.OnLibraActInfo, OnLibraActInfo);
        AddListener(UIEventType.OnLibraActPoolItem, UpdatePoolReward);
        AddListener(UIEventType.OnLibraActRewardEvent, UpateRecord);
        AddListener(UIEventType.OnLibraActDraw, OnLibraActDraw);
        PropertyObserverManager.Instance.AddMineListener(PropCode.Attr_GreedScalesFreeCount, UpdateBtnState);
        PropertyObserverManager.Instance.AddMineListener(PropCode.Attr_GreedScalesDrawCount, UpdateLimitCount);
    }
    /// <summary>
    /// 移除监听
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnLibraActInfo, OnLibraActInfo);
        RemoveListener(UIEventType.OnLibraActPoolItem, UpdatePoolReward);
        RemoveListener(UIEventType.OnLibraActRewardEvent, UpateRecord);
        RemoveListener(UIEventType.OnLibraActDraw, OnLibraActDraw);
        PropertyObserverManager.Instance.RemoveMineListener(PropCode.Attr_GreedScalesFreeCount, UpdateBtnState);
        PropertyObserverManager.Instance.RemoveMineListener(PropCode.Attr_GreedScalesDrawCount, UpdateLimitCount);
        // Also stops the countdown ticker, so it does not run while the listeners are off.
        StopTimer();
    }
}
