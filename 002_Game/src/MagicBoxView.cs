/*
 * Drives the magic box wish panel: nine award boxes, one- and ten-wish buttons with their item
 * cost, a milestone bar of total-wish awards, the daily count and an activity countdown. OnShow
 * loads the config and pray data from MagicBoxModel and calls InitView, which binds the cost tips
 * and money bar and then runs every Update step. MagicBoxPrayDataChanged reruns them all, while
 * MagicBoxPrayItemChanged leaves the boxes and countdown alone. Many steps read treviAwards[0] for
 * activity-wide settings, so the config list must not be empty.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Proto;
using UnityEngine;



    public class MagicBoxView : UIPanelBase
    {
        private MidMagicBoxView _uiMid;

        /// <summary>
        /// Bar inside comBar whose width and max follow the largest revealed milestone; milestone
        /// buttons are added as its children.
        /// </summary>
        private GProgressBar nodeBar;
        

        /// <summary>
        /// Milestone buttons keyed by the award's Count, created once and reused; milestones not
        /// yet revealed are hidden, not removed.
        /// </summary>
        private Dictionary<int, GButton> nodeBtns = new Dictionary<int, GButton>();
        /// <summary>
        /// 活动结束倒计时，为0表示长期
        /// </summary>
        private int endTime;

        /// <summary>
        /// At most one countdown timer is held; StartTimer replaces it and StopTimer clears it.
        /// </summary>
        private Timer timer;

        private List<IMeta> treviAwards;

        private List<MagicBoxItemCom> listMagicBoxItemComs;

        /// <summary>
        /// Pray data from MagicBoxModel, matched by index to listMagicBoxItemComs.
        /// </summary>
        private List<MagicBoxData> _PraySelect;

        public override void OnInitUIMid()
        {
            _uiMid = new MidMagicBoxView(this.view);

            // Free labels start hidden; UpdateWishCount shows the one-wish label while a free wish
            // is available.
            _uiMid.btnWish_1.GetChild("textFree").visible = false;
            _uiMid.btnWish_10.GetChild("textFree").visible = false;
            nodeBar = _uiMid.comBar.GetChild("nodebar").asProgress;

            // Box order is fixed: PrayDatas[0] fills itemBox_7, [3] fills itemBox_4, [6] fills
            // itemBox_1, and so on, so the pray data needs at least nine entries.
            listMagicBoxItemComs = new List<MagicBoxItemCom>() { _uiMid.itemBox_7 as MagicBoxItemCom,
                                                                _uiMid.itemBox_8 as MagicBoxItemCom,
                                                                _uiMid.itemBox_9 as MagicBoxItemCom,
                                                                _uiMid.itemBox_4 as MagicBoxItemCom,
                                                                _uiMid.itemBox_5 as MagicBoxItemCom,
                                                                _uiMid.itemBox_6 as MagicBoxItemCom,
                                                                _uiMid.itemBox_1 as MagicBoxItemCom,
                                                                _uiMid.itemBox_2 as MagicBoxItemCom,
                                                                _uiMid.itemBox_3 as MagicBoxItemCom,
            };
        }

        public override void OnCreate(object _obj = null)
        {
            this.InitMaskLayer();

            this.InitMaskOnClickClose();

            this.InitBtnClose(_uiMid.btnClose);

            // Starts empty; OnShow replaces it with the current config.
            treviAwards = new List<IMeta>();
        }

        public override void OnAddUIListener()
        {
            _uiMid.btnProbability.onClick.Set(OnClickBtnProbability);
            _uiMid.btnAwardRecords.onClick.Set(OnClickBtnAwardRecouds);
            _uiMid.btnWish_1.onClick.Set(OnClickBtnWish_1);
            _uiMid.btnWish_10.onClick.Set(OnClickBtnWish_10);
            _uiMid.btnProbability.onClick.Set(OnClickBtnProbability);
            _uiMid.btnAwardRecords.onClick.Set(OnClickBtnAwardRecouds);
            _uiMid.btnTips.onClick.Set(OnClickTips);
            // These two event listeners are removed again in OnRemoveUIListener; the click
            // handlers use Set, so repeating the call replaces them instead of stacking them.
            this.AddListener(UIEventType.MagicBoxPrayDataChanged, OnMagicBoxPrayDataChanged);
            this.AddListener(UIEventType.MagicBoxPrayItemChanged, OnMagicBoxPrayItemChanged);
        }

        public override void OnRemoveUIListener()
        {
            this.RemoveListener(UIEventType.MagicBoxPrayDataChanged, OnMagicBoxPrayDataChanged);
            this.RemoveListener(UIEventType.MagicBoxPrayItemChanged, OnMagicBoxPrayItemChanged);
        }

        public override void OnShow(object _obj = null)
        {
            // Both must be loaded before InitView, which reads them.
            treviAwards = Singleton<MagicBoxModel>.Instance.GetCurCfg();
            _PraySelect = Singleton<MagicBoxModel>.Instance.PrayDatas;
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
            // Stops the countdown and clears its text while the panel is inactive.
            this.StopTimer();
        }

        private void OnMagicBoxPrayItemChanged(object obj)
        {
            UpdateWishCount();
            UpdateWishProgress();
            UpdateRecordView();
            UpdateActivityTimes();
        }

        private void OnMagicBoxPrayDataChanged(object obj)
        {
            UpdateView();
        }

        void OnClickBtnProbability(EventContext context)
        {
            // Probability help comes from the first config entry's Description.
            TreviAwardMeta meta = treviAwards[0] as TreviAwardMeta;
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById(null, null, meta.Description);
        }

        void OnClickBtnAwardRecouds(EventContext contenxt)
        {
            string content = Singleton<MagicBoxModel>.Instance.GetSaveWishRecordStr();
            // With no saved records a fixed message is shown instead.
            if (string.IsNullOrEmpty(content))
            {
                Singleton<ToolManager>.Instance.ShowInterfaceHelpById(null, null, LanguageManager.Get("MagicTips_06"));
                return;
            }
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById(null, null, content);
        }

        void OnClickTips(EventContext contenxt)
        {
            var datas = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "Trevi_tip") as GlobalTextMeta;
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById(null, null, datas.TalkShow);
        }

        /// <summary>
        /// Checks in order: a claimed milestone shows a tip for its reward item, a reached one
        /// sends a claim request, any other shows the same tip. Reward is 'itemId:count' and only
        /// the id is used. Example: Count 100, total 120, not claimed sends SendPrayDrayAward(100).
        /// </summary>
        void OnClickProBtn(int _index, TreviTotalAwardMeta _meta)
        {
            int totalCount = Singleton<MagicBoxModel>.Instance.GetTotalCount();
            if (Singleton<MagicBoxModel>.Instance.IsPrayDrawStateGot(_meta.Count))
            {
                string[] items = _meta.Reward.Split(':');
                Singleton<ToolManager>.Instance.ShowItemTip(int.Parse(items[0]));
                return;
            }
            //达成
            if (totalCount >= _meta.Count)
            {
                Singleton<MagicBoxModule>.Instance.SendPrayDrayAward(_meta.Count);
                return;
            }
            //未达成
            string[] _items = _meta.Reward.Split(':');
            Singleton<ToolManager>.Instance.ShowItemTip(int.Parse(_items[0]));
        }

        void OnClickBtnWish_1(EventContext contenxt)
        {
            DoSendPrayTakeOutAward(1);
        }

        void OnClickBtnWish_10(EventContext contenxt)
        {
            DoSendPrayTakeOutAward(10);
        }

        void InitView()
        {
            // Cost is 'itemId:amountPerWish'; if either part fails to parse, the method returns
            // before any binding or refresh runs.
            string[] _items = (treviAwards[0] as TreviAwardMeta).Cost.Split(":");
            int costItemId = 0;
            int oneWishCost = 0;
            if (!int.TryParse(_items[0], out costItemId))
            {
                return;
            }

            if (!int.TryParse(_items[1], out oneWishCost))
            {
                return;
            }

            // Both cost icons open the tip for the cost item; its parsed id is captured by the
            // lambdas.
            _uiMid.itemCost_1.onClick.Set(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(costItemId);
            });
            _uiMid.itemCost_10.onClick.Set(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(costItemId);
            });

            InitMoneyBar(_uiMid.moneyBar,
                        new MoneyTypeInfo[] {
                            Constant.MoneyType.Diamond,
                            Constant.MoneyType.MagicBoxCoin
                        });
            // The same refresh sequence as UpdateView follows the one-time bindings.
            this.UpdateMagicBoxs();
            this.UpdateWishCount();
            this.UpdateWishProgress();
            this.UpdateRecordView();
            this.UpdateActivityTime();
            this.UpdateActivityTimes();
        }

        private void UpdateView()
        {
            this.UpdateMagicBoxs();
            this.UpdateWishCount();
            this.UpdateWishProgress();
            this.UpdateRecordView();
            this.UpdateActivityTime();
            this.UpdateActivityTimes();
        }

        void UpdateMagicBoxs()
        {
            for (int i = 0; i < listMagicBoxItemComs.Count; i++)
            {
                // Each box gets its pray data by index plus the full config list so it can find
                // its own level.
                listMagicBoxItemComs[i].SetData(_PraySelect[i], this.treviAwards);
            }
        }

        void UpdateWishCount()
        {
            // Parses the cost the same way as InitView; a bad value leaves the cost display and
            // red dots unchanged.
            string[] _items = (treviAwards[0] as TreviAwardMeta).Cost.Split(":");
            int costItemId = 0;
            int oneWishCost = 0;
            if (!int.TryParse(_items[0], out costItemId))
            {
                return;
            }

            if (!int.TryParse(_items[1], out oneWishCost))
            {
                return;
            }
            int haveNum = (int)Singleton<ItemModel>.Instance.GetItemCount(costItemId);
            ItemMeta meta = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(costItemId) as ItemMeta;
            _uiMid.itemCost_1.icon = meta.IconId;
            // The ten-wish cost is always ten times one wish, even when one wish is free. Example:
            // cost 2 shows X2 and X20.
            _uiMid.itemCost_1.title = "X" + oneWishCost.ToString();
            _uiMid.itemCost_10.icon = meta.IconId;
            _uiMid.itemCost_10.title = "X" + (oneWishCost * 10).ToString();
            bool _isFreeTime = Singleton<MagicBoxModel>.Instance.HaveFreeTime();
            _uiMid.btnWish_1.GetChild("title").visible = !_isFreeTime;
            _uiMid.btnWish_1.GetChild("textFree").visible = _isFreeTime;
            // Red dots appear only while IsWishFull holds: with a free wish the one-wish dot is
            // always on and the ten-wish dot needs at least nine items held, otherwise one and
            // ten.
            if (Singleton<MagicBoxModel>.Instance.IsWishFull())
            {
                if (_isFreeTime) {
                    _uiMid.btnWish_1.GetChild("ImageRedDot").visible = true;
                    _uiMid.btnWish_10.GetChild("ImageRedDot").visible = haveNum >= 9;
                }
                else
                { 
                    _uiMid.btnWish_1.GetChild("ImageRedDot").visible = haveNum >= 1;
                    _uiMid.btnWish_10.GetChild("ImageRedDot").visible = haveNum >= 10;
                }
                
                return;
            }
            _uiMid.btnWish_1.GetChild("ImageRedDot").visible = false;
            _uiMid.btnWish_10.GetChild("ImageRedDot").visible = false;

        }

        void UpdateWishProgress() 
        {
            float barWidth = 1060f;
            float itemWidth =40f;
            // Pixels per wish: (1060 − 2 × 40) / 750 = 980 / 750 ≈ 1.31, leaving 40 px at each end
            // for node buttons.
            float runeWidth = (barWidth - itemWidth * 2f) / 750;

            TreviTotalAwardMeta lastMeta = null;
            int totalCount = Singleton<MagicBoxModel>.Instance.GetTotalCount();
            int max = 0;
            List<IMeta> allTotalAwards = Singleton<MagicBoxModel>.Instance.GetCurAllTotalAwards();
            List<IMeta> existsMetas = new List<IMeta>();
            // Only milestones whose Show threshold is reached count; max is their largest Count
            // and sets the bar length. Example: revealed Counts 50 and 300 give max 300 and width
            // ≈ 1.31 × 300 + 80 = 472.
            for (int i = 0; i < allTotalAwards.Count; i++)
            {
                TreviTotalAwardMeta tempMeta = allTotalAwards[i] as TreviTotalAwardMeta;
                if (totalCount >= tempMeta.Show)
                {
                    
                    existsMetas.Add(tempMeta);
                    if (tempMeta.Count > max)
                        max = tempMeta.Count;
                }
            }
            nodeBar.width = runeWidth * max + itemWidth * 2f;
            nodeBar.max = max;
            // The value is the raw total, so the bar fills in wish units against max.
            nodeBar.value = totalCount;

            for (int i = 0; i < allTotalAwards.Count; i++)
            {
                TreviTotalAwardMeta tempMeta = allTotalAwards[i] as TreviTotalAwardMeta;
                GButton btn;
                // A milestone not yet revealed hides its button if one was created earlier.
                if (totalCount < tempMeta.Show)
                {
                    if (nodeBtns.TryGetValue(tempMeta.Count, out btn))
                        btn.visible = false;
                    continue;
                }
                if (!nodeBtns.TryGetValue(tempMeta.Count, out btn))
                {
                    // Created on first reveal and cached by Count, so each Count has one button.
                    btn = UIPackage.CreateObject("MagicBox", "nodeItem") as GButton;
                    nodeBtns.Add(tempMeta.Count, btn);
                    nodeBar.AddChild(btn);
                }

            btn.title = tempMeta.Count + "";
            // Reward is 'itemId:count': the id picks the icon and the count is shown as text.
            string[] strs = tempMeta.Reward.Split(':');
            ((btn.GetChild("icon")).asLabel).icon = Singleton<ToolManager>.Instance.GetItemIconById(int.Parse(strs[0]));
            ((btn.GetChild("txtCount")).asTextField).text = strs[1];
            
            btn.onClick.Set(() => { OnClickProBtn(i, tempMeta); }) ;

            var controller = btn.GetController("ctState");
            // ctState is 1 for claimed, 2 for reached but unclaimed and 0 for not reached.
            // lastMeta ends as the first unclaimed milestone in list order and drives the scroll
            // below.
            if (Singleton<MagicBoxModel>.Instance.IsPrayDrawStateGot(tempMeta.Count))
            {
                controller.selectedIndex = 1;
            }
            else if (totalCount >= tempMeta.Count)
            {
                controller.selectedIndex = 2;
                if (lastMeta == null) lastMeta = tempMeta;
            }
            else
            {
                controller.selectedIndex = 0;
                if (lastMeta == null) lastMeta = tempMeta;
            }
                btn.visible = true;
                // Placed at 40 + 980/750 × Count pixels, the same scale as the bar; Count 150 sits
                // at about 236.
                btn.SetXY(itemWidth + ((nodeBar.width - itemWidth * 2) / max) * tempMeta.Count, 20f);
            }
            ScrollPane scroll = _uiMid.comBar.scrollPane;
            float total = scroll.contentWidth;
            // Content width can read 0 before layout, so the bar width is used instead.
            if (total == 0)
            {
                total = nodeBar.width;
            }
            float posX = 0f;
            // Scrolls to the first unclaimed milestone: offsets under 100 px snap to the start,
            // and offsets too close to the end are clamped so the view ends at the right edge.
            // With no unclaimed milestone it scrolls to the end.
            if (lastMeta != null)
            {
                posX = runeWidth * lastMeta.Count;
                if (posX < 100)
                {
                    posX = 0;
                }
                if (total - posX < scroll.viewWidth)
                {
                    posX = total - scroll.viewWidth;
                }
            }
            else
            {
                posX = total - scroll.viewWidth;
            }
            scroll.posX = posX;
        }

        void UpdateRecordView()
        {
        }

        void UpdateActivityTime()
        {
            // Start and end both 0 means no time limit: the timer stops and a fixed text is shown.
            // Otherwise the end time is stored and the countdown starts.
            TreviAwardMeta meta = treviAwards[0] as TreviAwardMeta;
            int startTime = 0;
            int endTime = 0;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.Timetype, meta.Timevalue, ref startTime, ref endTime);
            if (startTime == 0 && endTime == 0)
            {
                this.StopTimer();
                _uiMid.textTime.text = LanguageManager.Get("TreviAward_1");
                return;
            }
            this.endTime = endTime;
            this.StartTimer();
        }

        void UpdateActivityTimes()
        {
            TreviAwardMeta meta = treviAwards[0] as TreviAwardMeta;
            // The total is shown alone; today's count is shown against the config's MaxBuy.
            int curTimes = Singleton<MagicBoxModel>.Instance.GetToDayCount();
            int totalCount = Singleton<MagicBoxModel>.Instance.GetTotalCount();    
            int maxTimes = meta.MaxBuy;
            _uiMid.textTimes.text = totalCount.ToString();

            _uiMid.textTimesDes.text = LanguageManager.GetFormat("MagicTips_04", curTimes, maxTimes);
        }

        void DoSendPrayTakeOutAward(int _times)
        {
            // Nothing is sent unless IsWishFull holds; a tip is shown instead.
            if (!Singleton<MagicBoxModel>.Instance.IsWishFull())
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("MagicTips_01"));
                return;
            }

            TreviAwardMeta treviAwardMeta = treviAwards[0] as TreviAwardMeta;
            string[] _items = treviAwardMeta.Cost.Split(":");
            int costItemId = 0;
            int oneWishCost = 0;
            if (!int.TryParse(_items[0], out costItemId))
            {
                return;
            }

            if (!int.TryParse(_items[1], out oneWishCost))
            {
                return;
            }
            int times = _times;
            //如果有免费次数 则少消耗一次道具
            if (Singleton<MagicBoxModel>.Instance.HaveFreeTime())
            {
                times--;
            }

            // A single wish covered by the free one is sent at once, skipping the daily limit and
            // item checks.
            if (times == 0)
            {
                Singleton<MagicBoxModule>.Instance.SendPrayTakeOutAward(_times);
                return;
            }
            int curTimes = Singleton<MagicBoxModel>.Instance.GetToDayCount();
            int maxTimes = treviAwardMeta.MaxBuy;
            // The daily limit counts every requested wish, the free one included. Example: 25 done
            // today, MaxBuy 30, ten wishes gives 35 > 30, so it is refused.
            if ((curTimes + _times) > maxTimes)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("MagicTips_05"));
                return;
            }

            // With a free wish, ten wishes need oneWishCost × 9 items.
            if (Singleton<ItemModel>.Instance.CheckItemCount(costItemId, oneWishCost * times))
            {
                Singleton<MagicBoxModule>.Instance.SendPrayTakeOutAward(_times);
            }
            else
            {
                int haveNum = (int)Singleton<ItemModel>.Instance.GetItemCount(costItemId);
                ShoppingMeta _shopCfg = Singleton<DaoManager>.Instance.Query(DBName.ShoppingDB, treviAwardMeta.QuickPurchase) as ShoppingMeta;
                int oneItemPrice = _shopCfg.OriginalPrice.itemCount;
                // Items still missing; the confirm text shows them times the shop unit price.
                // Example: cost 2, nine paid wishes, 10 held gives 8 needed, shown as 400 at price
                // 50.
                int _needNum = oneWishCost * times - haveNum;
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Store_7", _needNum * oneItemPrice), () =>
                {
                    // Buys exactly the missing amount, passing the diamond item id as the
                    // currency.
                    Singleton<StoreModule>.Instance.SendBuyMallItem(treviAwardMeta.QuickPurchase, _needNum, Constant.MoneyType.Diamond.ItemId, _shopCfg.Award.itemId);
                    //延时0.3s , 等待购买完成
                    Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () =>
                    {
                        Singleton<MagicBoxModule>.Instance.SendPrayTakeOutAward(_times);
                    });

                }, null, checkboxkey: "MagicBoxBuyKeyItem");
            }
        }

        private void StartTimer()
        {
            // Stops any running timer first, so only one calls OnTimer.
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer);
        }

        private void StopTimer()
        {
            // The countdown text is cleared whenever the timer stops, including when the activity
            // runs out.
            _uiMid.textTime.text = "";
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        private void OnTimer(float leftTime, bool state)
        {
            // Seconds left against server time; below zero the countdown ends. Example: end 1000,
            // server 940 shows 60 seconds formatted.
            int endTime = this.endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
            if (endTime < 0)
            {
                this.StopTimer();
                return;
            }
            _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(endTime));
        }
    }
