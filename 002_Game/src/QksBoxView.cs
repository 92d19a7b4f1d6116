/*
 * Runs the Qks box draw wheel: twelve slots are filled from the model's open box configs, and the
 * panel shows round progress, an event countdown and red dots. The one-draw and ten-draw buttons
 * check stock, round and item cost, buy any shortfall with diamonds if needed, and then send the
 * draw request. Server events drive the rest. A change event refreshes slots, and the reward event
 * maps drawn ids to slots. With skip enabled the rewards show at once; otherwise a staggered sweep
 * plays across timeSum, drawn slots are highlighted and the reward popup appears afterwards.
 * InitView must run before any draw, because costs are read from the first loaded config.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// Pairs a box config with its draw chance, used when building the tips text.
/// </summary>
public class QksTipsData
{
    /// <summary>
    /// Chance as a percentage from 0 to 100.
    /// </summary>
    public float pro;
    public QksBoxMeta meta;
}

public class QksBoxView : UIPanelBase
{
    MidQksBoxView _uiMid;
    /// <summary>
    /// Open box configs in slot order; index 0 supplies the consume item and quick-purchase id for
    /// every draw cost.
    /// </summary>
    private List<IMeta> _listMetas;
    /// <summary>
    /// Slots in wheel order; a slot's index sets both its sweep delay and its key in the reward
    /// highlight map.
    /// </summary>
    private List<QksBoxItem> _listBoxItems;
    /// <summary>
    /// Event end time in seconds, compared with the server clock on each timer tick.
    /// </summary>
    int endTime;
    Timer timer;
    /// <summary>
    /// The sweep delay steps are derived from this, e.g. 2 s over 12 slots gives about 0.167 s
    /// between slots.
    /// </summary>
    private float timeSum = 2f;  //本轮动画总时长

    public override void OnInitUIMid()
    {
        _uiMid = new MidQksBoxView(view);

        // Twelve fixed slot widgets; any slot without a config is given null data in InitView.
        _listBoxItems = new List<QksBoxItem>()
        {
            new QksBoxItem(_uiMid.item1),
            new QksBoxItem(_uiMid.item2),
            new QksBoxItem(_uiMid.item3),
            new QksBoxItem(_uiMid.item4),
            new QksBoxItem(_uiMid.item5),
            new QksBoxItem(_uiMid.item6),
            new QksBoxItem(_uiMid.item7),
            new QksBoxItem(_uiMid.item8),
            new QksBoxItem(_uiMid.item9),
            new QksBoxItem(_uiMid.item10),
            new QksBoxItem(_uiMid.item11),
            new QksBoxItem(_uiMid.item12)
        };

        _uiMid.btnShop.onClick.Set(OnClickBtnShop);
        _uiMid.btnGet1.onClick.Set(OnClickBtnGet1);
        _uiMid.btnGet10.onClick.Set(OnClickBtnGet10);
        _uiMid.btnTips.onClick.Set(OnClickBtnTips);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        InitMoneyBar(_uiMid.comMoneyBar);
        
    }

    public override void OnAddUIListener()
    {
        // Paired with RemoveListener in OnRemoveUIListener so that events stop when the panel
        // stops listening.
        AddListener(UIEventType.FestivalActivityQikasChanged, OnQikasChanged);
        AddListener(UIEventType.FestivalActivityQikasGetRewards, OnQikasAewards);    
        AddListener(UIEventType.OnBagChange, OnBagChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FestivalActivityQikasChanged, OnQikasChanged);
        RemoveListener(UIEventType.FestivalActivityQikasGetRewards, OnQikasAewards);
        RemoveListener(UIEventType.OnBagChange, OnBagChange);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        if (!Singleton<QksBoxModel>.Instance.IsOpen())
        {
            Hide();
            return;
        }
        InitView();
    }

    public override void OnHide()
    {
    }
    public override void OnDisable()
    {
        // Stops the countdown so it no longer writes to textTime after the panel is disabled.
        StopTimer();
    }

    void OnQikasChanged(object obj)
    {
        // With skip off, the refresh is left to the delayed callback in OnQikasAewards so that
        // slots are not redrawn during the sweep.
        if (_uiMid.checkBoxSkipAnimation.selected)
        {
            UpdateView();
        }
        UpdateBtnsRedPoint();
    }

    void OnQikasAewards(object obj)
    {
        if (obj != null && obj is NetCmd.QikasData)
        {
            NetCmd.QikasData data = obj as NetCmd.QikasData;
            List<ItemInfo> listItem = new List<ItemInfo>();
            Dictionary<int, QksBoxItem> dicQksBoxImte = new Dictionary<int, QksBoxItem>();
            // Each drawn id is matched to a slot config, and every item in that config's AwardPool
            // (entries split by ';', fields by ':') is added, so a box drawn twice contributes its
            // items twice.
            for (int i = 0; i < data.Idlist.Count; i++)
            {
                int curId = data.Idlist[i].Id;
                for (int j = 0; j < _listBoxItems.Count; j++)
                {
                    QksBoxItem item = _listBoxItems[j];
                    QksBoxMeta meta = item._qksBoxMeta;
                    if (meta != null && meta.Id == curId)
                    {
                        List<ItemInfo> lstItemInfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.AwardPool, ";", ":", true);
                        for (int k = 0; k < lstItemInfo.Count; k++)
                        {
                            listItem.Add(lstItemInfo[k]);
                            // Keyed by slot index so that a slot drawn several times is
                            // highlighted once.
                            if (!dicQksBoxImte.TryGetValue(j, out _))
                            {//list顺序为转盘顺序
                                dicQksBoxImte.Add(j, item);
                            }

                        }
                    }
                }
            }
            if (_uiMid.checkBoxSkipAnimation.selected)
            {

                Singleton<ToolManager>.Instance.ShowItemReward(listItem);
                UpdateView();
            }
            else
            {

                // Blocks input for 2 s while the sweep plays.
                MonoSingleton<UIMgr>.Instance.ShowUILockMask("QkShowRewards", 2f);
                PlayerGetEffect();
                // Timeline: the sweep runs from 0 to timeSum, drawn slots are highlighted at
                // timeSum, and the rewards show with a refresh one second later (2 s and 3 s with
                // the default).
                Singleton<TimeManager>.Instance.DelayDoByTime(timeSum, () =>
                {
                    foreach (var item in dicQksBoxImte)
                    {
                        item.Value.PlayEff_2();
                    }
                });
                Singleton<TimeManager>.Instance.DelayDoByTime(timeSum + 1f, () =>
                {
                    Singleton<ToolManager>.Instance.ShowItemReward(listItem);
                    UpdateView();
                });
            }
        }
    }

    void OnBagChange(object obj)
    {
        UpdateQksScoreRedPoint();
    }

    void OnClickBtnShop(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.QksBoxShopView);
    }
    void OnClickBtnGet1(EventContext context)
    {
        SendGetReward(1);
    }
    void OnClickBtnGet10(EventContext context)
    {
        SendGetReward(10);
    }
    void OnClickBtnTips(EventContext context)
    {
        // The text starts with the GlobalText header, and one line is appended for each box that
        // still has stock.
        GlobalTextMeta gmeta = (GlobalTextMeta)Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "QKS_tips");
        string str = gmeta.TalkShow;
        int totalQiks = 0;
        List<QksTipsData> listQksTipsData = new List<QksTipsData>();
        for (int i = 0; i < _listMetas.Count; i++)
        {
            QksBoxMeta qmeta = _listMetas[i] as QksBoxMeta;
            NetCmd.QikasId qikasId = Singleton<QksBoxModel>.Instance.GetQikasIdForId(qmeta.Id);
            int limitNum = qmeta.CurrentLimitNum;
            int usedNum = 0;
            if (qikasId != null)
            {
                usedNum = qikasId.Num;
            }
            // Only boxes below their current limit add their Opp weight, e.g. weights 10, 30 and
            // 60 give 10%, 30% and 60%.
            if (usedNum < limitNum)
            {
                totalQiks += qmeta.Opp;
                QksTipsData qd = new QksTipsData();
                qd.meta = qmeta;
                listQksTipsData.Add(qd);
            }
        }
        for (int i = 0; i < listQksTipsData.Count; i++)
        {
            QksTipsData qd = listQksTipsData[i];
            float pro = (float)qd.meta.Opp / totalQiks * 100;
            qd.pro = pro;
        }
        // Sorts ascending by chance, with ties broken by id; scaling the chance by 10000 lets it
        // outweigh the id, e.g. 10% with id 5 becomes 100005.
        listQksTipsData.Sort((QksTipsData a, QksTipsData b) =>
        {
            int aBoxId = a.meta.Id; int bBoxId = b.meta.Id;
            return (int)((a.pro * 10000 + aBoxId) - (b.pro * 10000 + bBoxId));
        });
        for (int i = 0; i < listQksTipsData.Count; i++)
        {
            QksTipsData qd = listQksTipsData[i];
            QksBoxMeta qmeta = qd.meta;
            List<ItemInfo> lstItemInfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(qmeta.AwardPool, ";", ":", true);
            if (lstItemInfo.Count > 0)
            {
                ItemInfo item = lstItemInfo[0];
                ItemMeta imeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, item.itemId) as ItemMeta;
                string name = imeta.Name;
                string count = item.itemCount.ToString();
                NetCmd.QikasId qikasId = Singleton<QksBoxModel>.Instance.GetQikasIdForId(qmeta.Id);
                int usedNum = 0;
                if (qikasId != null)
                {
                    usedNum = qikasId.Num;
                }
                // Remaining stock is clamped at 0.
                string surplus = Math.Max(qmeta.CurrentLimitNum - usedNum, 0).ToString();
                // When the header is empty, the first line is written without a leading newline;
                // the chance is divided by 100 so that P2 shows it as a percentage with two
                // decimals, e.g. 12.5 shows as 12.50%.
                if (string.IsNullOrEmpty(str) == true)
                {
                    str = string.Format("{0}x{1}     {2}     {3:P2}", name, count, LanguageManager.GetFormat("FestivalQksBox_2", surplus), qd.pro / 100d);
                }
                else
                {
                    str = string.Format("{0}\n{1}x{2}     {3}    {4:P2}", str, name, count, LanguageManager.GetFormat("FestivalQksBox_2", surplus), qd.pro / 100d);
                }
            }
        }
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById(null, null, str, "", false);
    }

    void InitView()
    {
        // Slots beyond the number of configs get null so that stale data is cleared.
        _listMetas = Singleton<QksBoxModel>.Instance.GetAllOpenMetas();
        for (int i = 0; i < _listBoxItems.Count; i++)
        {
            if (i < _listMetas.Count)
            {
                _listBoxItems[i].SetData(_listMetas[i] as QksBoxMeta);
            }
            else
            {
                _listBoxItems[i].SetData(null);
            }
        }
        InitMoneyBar();
        InitCost();
        UpdateView();
    }
    void InitCost()
    {
        // Consume is "itemId:count" and is taken from the first config; the labels show fixed
        // multipliers rather than the parsed count.
        QksBoxMeta qmeta = _listMetas[0] as QksBoxMeta;
        string[] consume = qmeta.Consume.Split(":");
        int itemid = int.Parse(consume[0]);
        int count = int.Parse(consume[1]);

        ItemMeta meta = ((ItemDao)Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB)).Query(itemid) as ItemMeta;
        _uiMid.itemCost_1.icon = meta.IconId;
        _uiMid.itemCost_1.title = "X1";
        _uiMid.itemCost_10.icon = meta.IconId;
        _uiMid.itemCost_10.title = $"X 10";
    }

    void InitMoneyBar()
    {
        moneyBar.SetMoneyTypes(Constant.MoneyType.QksItem_1, Constant.MoneyType.Diamond, Constant.MoneyType.QksScore);
    }

    void UpdateView()
    {
        // Each refresh reloads the end time and restarts the countdown.
        endTime = Singleton<QksBoxModel>.Instance.GetEndTime();
        StartTimer();
        UpdateRound();
        UpdateItems();
        UpdateBtnsRedPoint();
        UpdateQksScoreRedPoint();
    }
    void UpdateRound()
    {
        int totalround = Singleton<QksBoxModel>.Instance.GetMaxRoud();
        int curRound = Singleton<QksBoxModel>.Instance.GetQikasCurRounds();
        int curMaxRound = Singleton<QksBoxModel>.Instance.GetCurMaxRound();
        int leftGiftNum = Singleton<QksBoxModel>.Instance.GetCurLeftGiftNum();
        // Every round is finished when the current and unlocked rounds both reach the total and no
        // gifts are left; the round tips are hidden and the finished text is shown.
        if (curRound >= totalround && curMaxRound >= totalround && leftGiftNum == 0)
        {
            _uiMid.textTips_3.visible = false;
            _uiMid.textTips_4.visible = false;
            _uiMid.textTips_5.visible = false;
            _uiMid.textTips_6.visible = false;
            _uiMid.textRank.text = LanguageManager.Get("FestivalQksBox_9");
        }
        else
        {
            _uiMid.textTips_3.text = LanguageManager.GetFormat("FestivalQksBox_7", totalround);
            _uiMid.textRank.text = LanguageManager.GetFormat("FestivalQksBox_1", curRound);
            _uiMid.textTips_5.text = LanguageManager.GetFormat("FestivalQksBox_6", curMaxRound, leftGiftNum);
            _uiMid.textTips_3.visible = true;
            _uiMid.textTips_4.visible = true;
            _uiMid.textTips_5.visible = true;
            // This tip shows when the current round is ahead of the unlocked round, the same
            // condition that blocks drawing.
            _uiMid.textTips_6.visible = curRound > curMaxRound;
        }
    }
    void UpdateItems()
    {
        for (int i = 0; i < _listBoxItems.Count; i++)
        {
            _listBoxItems[i].UpdateQikasId();
            _listBoxItems[i].UpdateItem();
        }
    }

    void UpdateBtnsRedPoint()
    {
        int bgw = 60;
        int bgh = 10;
        int curMaxRound = Singleton<QksBoxModel>.Instance.GetCurMaxRound();
        // Both red dots are off when the current round has not unlocked yet or nothing remains;
        // otherwise each dot depends on holding one or ten draws' worth of the consume item.
        if (Singleton<QksBoxModel>.Instance.GetQikasCurRounds() > curMaxRound)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet1, false, bgw, bgh);
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet10, false, bgw, bgh);
            return;
        }
        if (Singleton<QksBoxModel>.Instance.GetRemainItemCount() <= 0)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet1, false, bgw, bgh);
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet10, false, bgw, bgh);
            return;
        }
        QksBoxMeta qmeta = _listMetas[0] as QksBoxMeta;
        string[] consume = qmeta.Consume.Split(":");
        int itemid = int.Parse(consume[0]);
        int count = int.Parse(consume[1]);

        if (Singleton<ItemModel>.Instance.CheckItemCount(itemid, count) == true)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet1, true, bgw, bgh);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet1, false, bgw, bgh);
        }

        if (Singleton<ItemModel>.Instance.CheckItemCount(itemid, count * 10) == true)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet10, true, bgw, bgh);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGet10, false, bgw, bgh);
        }
    }
    void UpdateQksScoreRedPoint()
    {
        int bgw = 30;
        int bgh = 10;
        bool isRed = Singleton<QksBoxModel>.Instance.CheckRedPointShop();
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnShop, isRed, bgw, bgh);
    }

    void SendGetReward(int count)
    {
        // Checks run in order: nothing left, more draws than remain, round not unlocked, then item
        // cost.
        int remain = Singleton<QksBoxModel>.Instance.GetRemainItemCount();
        if (remain <= 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalQksBox_5"));
            return;
        }
        if (count > remain)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalQksBox_3"));
            return;
        }
        //未开始轮次不可抽取
        int curMaxRound = Singleton<QksBoxModel>.Instance.GetCurMaxRound();
        if (Singleton<QksBoxModel>.Instance.GetQikasCurRounds() > curMaxRound)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalQksBox_8"));
            return;
        }

        QksBoxMeta qmeta = _listMetas[0] as QksBoxMeta;
        string[] consume = qmeta.Consume.Split(":");
        int itemid = int.Parse(consume[0]);
        int consumeCount = int.Parse(consume[1]);

        // E.g. a cost of 1 with 10 draws needs 10; holding 3 means buying 7, and the prompt shows
        // 7 times the unit diamond price.
        int needCount = consumeCount * count;
        if (Singleton<ItemModel>.Instance.CheckItemCount(itemid, needCount) == true)
        {
            Singleton<QksBoxModule>.Instance.SendBuyQikas(count);
        }
        else
        {
            int haveCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemid);
            int intQuickPurchase = int.Parse(qmeta.QuickPurchase);
            ShoppingMeta shopCfg = Singleton<DaoManager>.Instance.Query(DBName.ShoppingDB, intQuickPurchase) as ShoppingMeta;
            int oneDiamondPrice = shopCfg.OriginalPrice.itemCount;
            
            int needNum = needCount - haveCount;
            if (_uiMid.checkBoxAutoBuy.selected)
            {
                Singleton<StoreModule>.Instance.SendBuyMallItem(intQuickPurchase, needNum, Constant.MoneyType.Diamond.ItemId, shopCfg.Award.itemId);
                // The draw request follows the purchase request after a fixed 0.3 s delay rather
                // than waiting for its result.
                Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () =>
                {
                    Singleton<QksBoxModule>.Instance.SendBuyQikas(count);
                });
            }
            else
            {
                // Without auto-buy, the purchase and the delayed draw run only if the player
                // confirms.
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Store_7", needNum * oneDiamondPrice), 
                     () =>
                     {
                         Singleton<StoreModule>.Instance.SendBuyMallItem(intQuickPurchase, needNum, Constant.MoneyType.Diamond.ItemId, shopCfg.Award.itemId);
                         Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () =>
                         {
                             Singleton<QksBoxModule>.Instance.SendBuyQikas(count);
                         });
                     }
                );
            }
        }


    }

    void StartTimer()
    {
        // Any running timer is stopped first, so repeated UpdateView calls leave a single
        // countdown.
        if (timer != null)
        {
            timer.Stop();
            timer = null;
        }
        timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer, true);
    }

    void StopTimer()
    {
        // Clears the countdown text as well as stopping the timer.
        _uiMid.textTime.text = "";
        if (timer != null)
        {
            timer.Stop();
            timer = null;
        }
    }
    void OnTimer(float leftTime, bool state)
    {
        // Seconds left are the end time minus server time; a negative value stops the timer and
        // clears the text, while zero still displays.
        int leftsec = endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (leftsec < 0)
        {
            StopTimer();
            return;
        }
        _uiMid.textTime.text = LanguageManager.GetFormat("FestivalQksBox_4", Singleton<TimeManager>.Instance.GetCountdownTime(leftsec));

    }


    void PlayerGetEffect()
    {
        for (int i = 0; i < _listBoxItems.Count; i++)
        {
            // Slot i starts at timeSum / slot count × i, e.g. slot 6 of 12 starts at 1.0 s, so the
            // sweep crosses the wheel within timeSum.
            _listBoxItems[i].PlayEff_1((timeSum / _listBoxItems.Count) * i);
        }
    }
}
