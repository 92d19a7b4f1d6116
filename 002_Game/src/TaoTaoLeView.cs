/*
 * Drives the TaoTaoLe draw panel for the activities TaoTaoModule reports. Init fills the tab list,
 * selects the first tab and requests server data. Selecting a tab runs ChangeTaotaolePool, which
 * sets taotaoleInfo and taotaoleType, parses the bar maxima, rebuilds the rare and non-rare reward
 * lists, and refreshes the bars, buy buttons and countdown. Server refreshes update bars, buttons
 * and tab red dots, and a day change reloads the config, keeping the old pool selected when it
 * still exists. The box images open TaoTaoLeBoxRewardsView with subsets of the pool, and the buy
 * buttons request one or ten draws, confirming first when items fall short.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using NetCmd;

/// <summary>
/// 功能描述：淘淘乐
/// </summary>
public class TaoTaoLeView : UIPanelBase
{

    /// <summary>
    /// Activity configs, one per tab; ChangeTaotaolePool reads this list and taotaoTypeList at the
    /// same index, so both must have the same length and order.
    /// </summary>
    private List<TaoTaoMeta> taotaoleDataList = new List<TaoTaoMeta>();
    private List<int> taotaoTypeList = new List<int>();
    /// <summary>
    /// Every parsed entry of the selected pool in AwardPool order, rare and non-rare alike;
    /// replaced on each UpdateRewardPool call.
    /// </summary>
    private List<DataForRewardPool> rewardPoolList = new List<DataForRewardPool>();

    /// <summary>
    /// Rows of listBigReward: entries whose item id appears in RareReward.
    /// </summary>
    private List<DataForRewardPool> showBigRewardPoolList = new List<DataForRewardPool>();
    /// <summary>
    /// Rows of listReward: all remaining entries.
    /// </summary>
    private List<DataForRewardPool> showRewardPoolList = new List<DataForRewardPool>();

    /// <summary>
    /// One reward parsed from an AwardPool segment of the form type:itemId:quality:count. Being a
    /// struct, it is copied when added to a list, so isRare must be set before the Add call.
    /// </summary>
    public struct DataForRewardPool
    {
        public int type;
        public int itemId;
        public int quality;
        public int count;
        public bool isRare;
        public DataForRewardPool(int _type, int _itemId, int _quality, int _count, bool _isRare)
        {
            type = _type;
            itemId = _itemId;
            quality = _quality;
            count = _count;
            isRare = _isRare;
        }
    }

    private MidTaoTaoLeView _uiMid;
    private GLabel freeTip;
    
    /// <summary>
    /// Config of the selected tab, set by ChangeTaotaolePool; the tips, box and buy handlers read
    /// it, so they rely on a tab having been selected.
    /// </summary>
    private TaoTaoMeta taotaoleInfo;
    /// <summary>
    /// Pool id of the selected tab, taken from taotaoTypeList; it is matched against the server
    /// Poolid, used for free-draw checks and draw requests, and used to restore the selection on
    /// day change.
    /// </summary>
    private int taotaoleType;
    private Timer timer;
    /// <summary>
    /// End of the countdown in server seconds, written by UpdateTimeDes and read on each tick by
    /// OnTimer.
    /// </summary>
    private int endTime;
    public override void OnInitUIMid()
    {
        _uiMid = new(view);
        // The field holds the buy button's "freeTip" child and is only hidden here; UpdateBuyBtns
        // toggles a different child, "textFree", through a local variable of the same name.
        freeTip = _uiMid.btnBuy1.GetChild("freeTip") as GLabel;
        freeTip.visible = false;

    }
    
    
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMoneyBar(_uiMid.moneyBar, new MoneyTypeInfo[] { Constant.MoneyType.Diamond, Constant.MoneyType.TaoTaoCoin });
        
        // Renderers are assigned before any numItems is set, because setting numItems renders each
        // row through them.
        _uiMid.listTab.itemRenderer = OnTabItemRender;
        _uiMid.listTab.onClickItem.Set(OnClickTab);
        _uiMid.listReward.itemRenderer = OnRewardRender;
        _uiMid.listBigReward.itemRenderer = OnBigRewardRender;

        // The three box images are fixed and do not change with the selected tab.
        _uiMid.loaderBox1.url = "UI/Icon/Box/Bronze_chongwu_Box.png";
        _uiMid.loaderBox2.url = "UI/Icon/Box/Silver_chongwu_Box.png";
        _uiMid.loaderBox3.url = "UI/Icon/Box/Golden_chongwu_box.png";
        
        rewardPoolList = new List<DataForRewardPool>();
        showBigRewardPoolList = new List<DataForRewardPool>();
        showRewardPoolList = new List<DataForRewardPool>();
    }

    public override void OnAddUIListener()
    {
        InitBtnClose(_uiMid.btnClose);
        _uiMid.btnBuy1.onClick.Set(onClickBtnBuy1);
        _uiMid.btnBuy2.onClick.Set(onClickBtnBuy2);
        _uiMid.btnTips.onClick.Set(onClickBtnTips);

        _uiMid.loaderBox1.onClick.Set(OnClickLoaderBox1);
        _uiMid.loaderBox2.onClick.Set(OnClickLoaderBox2);
        _uiMid.loaderBox3.onClick.Set(OnClickLoaderBox3);


        // Each listener added here is removed in OnRemoveUIListener, so the two lists must stay
        // paired.
        AddListener(UIEventType.ON_CLOSE_TAOTAOLE_UI, OnClose);
        AddListener(UIEventType.REFRESH_TAOTAOLEDATA, OnRefreshData);
        AddListener(UIEventType.OnDayChange, OnDayChange);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ON_CLOSE_TAOTAOLE_UI, OnClose);
        RemoveListener(UIEventType.REFRESH_TAOTAOLEDATA, OnRefreshData);
        RemoveListener(UIEventType.OnDayChange, OnDayChange);
    }
    public override void OnShow(object obj = null)
    {
        // The show argument is ignored; all state comes from TaoTaoModule.
        Init();
    }
    public override void OnEnable()
    {
    }

    public override void OnHide()
    {
        // Stopping the countdown keeps OnTimer from writing labTime while the panel is hidden.
        EndTimer();
    }
    public override void OnDisable()
    {
    }

    

    private void Init()
    {
        taotaoleDataList = TaoTaoModule.Instance.GetTaotaoleLocalData();
        // With no open activity, the panel hides before any tab is selected, so taotaoleInfo keeps
        // whatever it held before.
        if (taotaoleDataList.Count <= 0)
        {
            Logger.LogError("配置表无可开启的活动数据");
            Hide();
            return;
        }
        taotaoTypeList = TaoTaoModule.Instance.GetTaotaoleType();

        // The tab rows must exist before selectedIndex is set below.
        _uiMid.listTab.numItems = taotaoleDataList.Count;


        // The bars restart from 0, so the tween in UpdateLuckDrawCount animates up from zero.
        _uiMid.barCount1.value = 0;
        _uiMid.barCount2.value = 0;
        _uiMid.barCount3.value = 0;

        // Setting selectedIndex in code does not fire onClickItem, so OnClickTab is called by hand
        // to load the pool.
        _uiMid.listTab.selectedIndex = 0;
        OnClickTab();
        // Server data is requested last; until REFRESH_TAOTAOLEDATA reaches OnRefreshData, the
        // bars and buttons use whatever TaoTaoModule already holds.
        TaoTaoModule.Instance.SendGetTaotaoLeData();
    }

    private void OnRefreshData(object obj)
    {
        // Only counts, buttons and tab rows are refreshed; the pool and the selection stay.
        // Re-setting numItems re-renders every tab, so the red dots follow the new free-draw
        // state.
        UpdateBuyBtns();
        UpdateLuckDrawCount();

        _uiMid.listTab.numItems = taotaoleDataList.Count;
    }
    private void OnDayChange(object obj)
    {
        // Same reload as Init, except that the previously selected pool stays selected when it
        // still exists.
        taotaoleDataList = TaoTaoModule.Instance.GetTaotaoleLocalData();
        if (taotaoleDataList.Count <= 0)
        {
            Logger.LogError("配置表无可开启的活动数据");
            Hide();
            return;
        }
        taotaoTypeList = TaoTaoModule.Instance.GetTaotaoleType();

        _uiMid.listTab.numItems = taotaoleDataList.Count;


        _uiMid.barCount1.value = 0;
        _uiMid.barCount2.value = 0;
        _uiMid.barCount3.value = 0;

        {
            // Searches for the tab whose AwardType equals the old taotaoleType.
            int refreshIndex = -1;
            for (int i = 0; i < taotaoleDataList.Count; i++)
            {
                if(taotaoleDataList[i].AwardType == taotaoleType)
                {
                    refreshIndex = i;
                    break;
                }
            }
            // When the old pool is gone, index 1 is chosen if there are at least two tabs,
            // otherwise index 0; for example, three tabs with the old pool removed select the
            // second tab.
            if(refreshIndex == -1)
            {
                if(taotaoleDataList.Count > 1)
                {
                    _uiMid.listTab.selectedIndex = 1;
                }
                else
                {
                    _uiMid.listTab.selectedIndex = 0;
                }
            }
            else
            {
                _uiMid.listTab.selectedIndex = refreshIndex;
            }
        }
        
        OnClickTab();
        TaoTaoModule.Instance.SendGetTaotaoLeData();
    }





    /// <summary>
    /// The null default lets Init and OnDayChange call it directly as well as through onClickItem.
    /// </summary>
    private void OnClickTab(EventContext context = null)
    {
        int index = _uiMid.listTab.selectedIndex;
        ChangeTaotaolePool(index);
    }

    private void onClickBtnTips(EventContext context)
    {
        // The activity's Description is shown as the help text.
        string Des = taotaoleInfo.Description;
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById(null, null, Des, "");
    }
    private void OnClose(object obj)
    {
        Hide();
    }

    private void onClickBtnBuy2(EventContext context)
    {
        SendOpendBox(TaotaoleLuckDrawType.Ten);
    }

    private void onClickBtnBuy1(EventContext context)
    {
        SendOpendBox(TaotaoleLuckDrawType.One);
    }

    /// <summary>
    /// First box: entries of quality 3 or 4, each flagged rare when its id matches the first field
    /// of any RareReward segment. For example, AwardPool "1:101:3:5|1:102:2:1" with RareReward
    /// "101:1" yields one entry, item 101 with count 5, flagged rare.
    /// </summary>
    private void OnClickLoaderBox1(EventContext context)
    {
        string AwardPool = taotaoleInfo.AwardPool;
        string rare = taotaoleInfo.RareReward;
        string[] parts = AwardPool.Split('|');

        string[] parts2 = rare.Split('|');
        List<DataForRewardPool> dataList = new List<DataForRewardPool>();
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            string[] fields = part.Split(':');
            // Every segment needs four integer fields; a shorter or non-numeric segment makes this
            // parsing throw.
            int type = int.Parse(fields[0]);
            int id = int.Parse(fields[1]);
            int quality = int.Parse(fields[2]);
            int count = int.Parse(fields[3]);
            bool isRare = false;
            {
                {
                    if(quality == 3 || quality== 4)
                    {
                        DataForRewardPool entry = new DataForRewardPool(type, id, quality, count, isRare);
                        for (int j = 0; j < parts2.Length; j++)
                        {
                            string rarePart = parts2[j];
                            string[] rareFields = rarePart.Split(':');
                            int rareItemId = int.Parse(rareFields[0]);
                            if (entry.itemId == rareItemId)
                            {
                                //限定物品
                                entry.isRare = true;
                            }
                        }
                        dataList.Add(entry);
                    }
                }
            }
        }
        // The tuple must stay (GLoader, List<DataForRewardPool>) to match the cast in
        // TaoTaoLeBoxRewardsView.OnShow.
        UIMgr.Instance.ShowPanel(UIDefine.TaoTaoLeBoxRewardsView, 0, false, (_uiMid.loaderBox1, dataList));
    }
    /// <summary>
    /// Second box: only quality 4 entries, with the same rare flagging as the first box.
    /// </summary>
    private void OnClickLoaderBox2(EventContext context)
    {
        string AwardPool = taotaoleInfo.AwardPool;
        string rare = taotaoleInfo.RareReward;
        string[] parts = AwardPool.Split('|');

        string[] parts2 = rare.Split('|');
        List<DataForRewardPool> dataList = new List<DataForRewardPool>();
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            string[] fields = part.Split(':');
            int type = int.Parse(fields[0]);
            int id = int.Parse(fields[1]);
            int quality = int.Parse(fields[2]);
            int count = int.Parse(fields[3]);
            bool isRare = false;

            if (quality == 4)
            {
                //橙色
                {
                    {
                        {
                            DataForRewardPool entry = new DataForRewardPool(type, id, quality, count, isRare);
                            for (int j = 0; j < parts2.Length; j++)
                            {
                                string rarePart = parts2[j];
                                string[] rareFields = rarePart.Split(':');
                                int rareItemId = int.Parse(rareFields[0]);
                                if (entry.itemId == rareItemId)
                                {
                                    //限定物品
                                    entry.isRare = true;
                                }
                            }
                            dataList.Add(entry);
                        }
                    }
                }
            }
        }
        UIMgr.Instance.ShowPanel(UIDefine.TaoTaoLeBoxRewardsView, 0, false, (_uiMid.loaderBox2, dataList));
    }
    /// <summary>
    /// Third box: only entries whose id appears in RareReward, of any quality, so every row has
    /// isRare set.
    /// </summary>
    private void OnClickLoaderBox3(EventContext context)
    {
        string AwardPool = taotaoleInfo.AwardPool;
        string rare = taotaoleInfo.RareReward;
        string[] parts = AwardPool.Split('|');

        string[] parts2 = rare.Split('|');
        List<DataForRewardPool> dataList = new List<DataForRewardPool>();
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            string[] fields = part.Split(':');
            int type = int.Parse(fields[0]);
            int id = int.Parse(fields[1]);
            int quality = int.Parse(fields[2]);
            int count = int.Parse(fields[3]);
            bool isRare = false;


            {
                {
                    {
                        for (int j = 0; j < parts2.Length; j++)
                        {
                            string rarePart = parts2[j];
                            string[] rareFields = rarePart.Split(':');
                            int rareItemId = int.Parse(rareFields[0]);
                            if (id == rareItemId)
                            {
                                //限定物品
                                isRare = true;
                            }
                        }
                        if(isRare)
                        {
                            DataForRewardPool entry = new DataForRewardPool(type, id, quality, count, isRare);
                            dataList.Add(entry);
                        }
                    }
                }
            }
        }
        UIMgr.Instance.ShowPanel(UIDefine.TaoTaoLeBoxRewardsView, 0, false, (_uiMid.loaderBox3, dataList));
    }

    private void ChangeTaotaolePool(int index)
    {
        // An index past the end of the list throws here, before the null check is reached.
        taotaoleInfo = (taotaoleDataList[index]);
        if (taotaoleInfo == null)
        {
            return;
        }
        taotaoleType = taotaoTypeList[index];



        string specialUI = taotaoleInfo.SpecialUI;
        if(string.IsNullOrEmpty(specialUI))
        {
            // An empty SpecialUI falls back to a fixed default image in the TaoTaoLe package.
            specialUI = "ndj";
        }
        _uiMid.loaderImage_1.url = "ui://TaoTaoLe/" + specialUI;



        // BottomNum must hold at least three "|" segments, one per bar; a non-integer segment sets
        // that bar's max to 0. For example, "80|150|x" gives maxima of 80, 150 and 0.
        string[] strs = taotaoleInfo.BottomNum.Split('|');


        if (int.TryParse(strs[0], out int orangeMax))
        {
            _uiMid.barCount1.max = orangeMax;
            _uiMid.lab1.text = "";
        }
        else
        {
            _uiMid.barCount1.max = 0;
            _uiMid.lab1.text = "";
        }

        if (int.TryParse(strs[1], out int pinkMax))
        {
            _uiMid.barCount2.max = pinkMax;
            _uiMid.lab2.text = "";
        }
        else
        {
            _uiMid.barCount2.max = 0;
            _uiMid.lab2.text = "";
        }

        if (int.TryParse(strs[2], out int bigFloorsMax))
        {
            _uiMid.barCount3.max = bigFloorsMax;
            _uiMid.lab3.text = "";
        }
        else
        {
            _uiMid.barCount3.max = 0;
            _uiMid.lab3.text = "";
        }

        // The pool is rebuilt before scrolling, so listReward already has its new rows.
        UpdateRewardPool();
        _uiMid.listReward.ScrollToView(0);




        // The count bars, buy buttons and countdown are refreshed for the new taotaoleType, and
        // then the tab's transition plays.
        UpdateLuckDrawCount();

        UpdateBuyBtns();

        UpdateTimeDes();

        _uiMid.tran_1.Play();
    }

    /// <summary>
    /// Splits the pool into rare and non-rare lists for the two reward lists. For example,
    /// AwardPool "1:101:4:1|1:102:3:2" with RareReward "102:1" puts item 101 into
    /// showRewardPoolList and item 102 into showBigRewardPoolList.
    /// </summary>
    private void UpdateRewardPool()
    {
        string AwardPool = taotaoleInfo.AwardPool;
        string rare = taotaoleInfo.RareReward;
        string[] parts = AwardPool.Split('|');
        
        string[] parts2 = rare.Split('|');
        rewardPoolList = new List<DataForRewardPool>();
        showBigRewardPoolList = new List<DataForRewardPool>();
        showRewardPoolList = new List<DataForRewardPool>();
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            string[] fields = part.Split(':');
            int type = int.Parse(fields[0]);
            int id = int.Parse(fields[1]);
            int quality = int.Parse(fields[2]);
            int count = int.Parse(fields[3]);
            bool isRare = false;
            DataForRewardPool entry = new DataForRewardPool(type, id, quality, count, isRare);
            // The inner loop does not stop at a match; one matching RareReward segment is enough
            // to flag the entry.
            for (int j = 0; j < parts2.Length; j++)
            {
                string rarePart = parts2[j];
                string[] rareFields = rarePart.Split(':');
                int rareItemId = int.Parse(rareFields[0]);
                if (entry.itemId == rareItemId)
                {
                    //限定物品
                    entry.isRare = true;
                }
            }
            if(entry.isRare)
            {
                showBigRewardPoolList.Add(entry);
            }
            else
            {
                showRewardPoolList.Add(entry);
            }

            rewardPoolList.Add(entry);
        }
        
        // Setting numItems renders the rows through OnRewardRender and OnBigRewardRender.
        _uiMid.listReward.numItems = showRewardPoolList.Count;
        _uiMid.listBigReward.numItems = showBigRewardPoolList.Count;
    }

    private void UpdateBuyBtns()
    {
        // The consume item id is the first ":" field of Consume; if it does not parse, a warning
        // is logged and both buttons keep their previous state.
        if (!int.TryParse(taotaoleInfo.Consume.Split(':')[0], out int consumeitemId))
        {
            Logger.LogWarning("Consume >> 输入的字符串不是有效的整数格式。");
            return;
        }

        GLoader iconCoupons1 = _uiMid.btnBuy1.GetChild("iconCoupons") as GLoader;
        GLoader iconCoupons2 = _uiMid.btnBuy2.GetChild("iconCoupons") as GLoader;
        ItemMeta item = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(consumeitemId) as ItemMeta;
        iconCoupons1.icon = item.IconId;
        iconCoupons2.icon = item.IconId;

        GTextField labCountNum = _uiMid.btnBuy1.GetChild("labCountNum") as GTextField;
        GTextField freeTip = _uiMid.btnBuy1.GetChild("textFree") as GTextField;
        GImage ImageRedDot = _uiMid.btnBuy1.GetChild("ImageRedDot") as GImage;

        // A free draw changes only the single-draw button: its count and icon are hidden while the
        // free text and red dot are shown.
        bool haveFree = TaoTaoModule.Instance.JudgeIsHaveFreeCountByType(taotaoleType);
        if (haveFree)
        {
            labCountNum.visible = false;
            iconCoupons1.visible = false;
            freeTip.visible = true;
            ImageRedDot.visible = true;
        }
        else
        {
            labCountNum.visible = true;
            iconCoupons1.visible = true;
            freeTip.visible = false;
            ImageRedDot.visible = false;
        }
    }

    /// <summary>
    /// Reads the server counts for the selected pool. With no matching Poolid, all three stay 0;
    /// with several matches, the last one wins because the loop does not break.
    /// </summary>
    private void UpdateLuckDrawCount()
    {
        var datas = TaoTaoModule.Instance.GetTaotaoleDataList();
        int orangeCount = 0;
        int pinkCount = 0;
        int bigFloorsCount = 0;
        if (datas != null && datas.Count > 0)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                NetCmd.NewTaoTaoLeInfo info = datas[i];
                if (info.Poolid == taotaoleType)
                {
                    orangeCount = info.Orange;
                    pinkCount = info.Pink;
                    bigFloorsCount = info.BigFloors;
                }
            }
        }

        // Each bar tweens from its current value to the new count over 0.5 seconds.
        _uiMid.barCount1.TweenValue(orangeCount, 0.5f);
        _uiMid.barCount2.TweenValue(pinkCount, 0.5f);
        _uiMid.barCount3.TweenValue(bigFloorsCount, 0.5f);
    }

    private void UpdateTimeDes()
    {
        int beginTime = 0, endTime1 = 0;
        // ConvertActivityOpenTime fills beginTime and endTime1 through ref; if both are still 0
        // there is no time range, so a fixed text is shown and the countdown stops.
        TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)taotaoleInfo.TimeType1, taotaoleInfo.TimeValue1, ref beginTime, ref endTime1);
        if (beginTime == 0 && endTime1 == 0)
        {
            _uiMid.labTime.text = LanguageManager.Get("Taotaole_19");
            EndTimer();
            return;
        }

        this.endTime = endTime1;
        
        StartTimer();

    }

    #region 浮动文本时间

    /// <summary>
    /// Any running timer is stopped first, so repeated tab changes keep at most one countdown.
    /// </summary>
    private void StartTimer()
    {
        if (timer != null)
        {
            timer.Stop();
            timer = null;
        }
        timer = TimeManager.Instance.StartTimer(0, 1, OnTimer);
    }
    private void EndTimer()
    {
        if (timer != null)
        {
            timer.Stop();
            timer = null;
        }
    }
    private void OnTimer(float leftTime, bool state)
    {
        // The timer's own arguments are ignored; the remaining time is recomputed from the server
        // clock on each tick. For example, endTime 1000 at server second 940 formats 60 seconds;
        // once the result is negative, the timer stops and labTime keeps its last text.
        var lefTime = endTime - TimeManager.Instance.ServerTimeSecInt;
        if (lefTime < 0)
        {
            EndTimer();
            return;
        }
        _uiMid.labTime.text = LanguageManager.GetFormat("Taotaole_20", TimeManager.Instance.GetCountdownTime(lefTime));
    }

    #endregion


    #region =====item  Render

    private void OnTabItemRender(int index, GObject item)
    {
        item.data = index;
        GButton button = item as GButton;

        TaoTaoMeta data = taotaoleDataList[index];
        button.title = data.TypeName;

        GLoader icon1 = button.GetChild("loader_1") as GLoader;
        GLoader icon2 = button.GetChild("loader_2") as GLoader;
        string Iconurl = data.SpecialIcon;
        if (string.IsNullOrEmpty(Iconurl))
        {
            Iconurl = "tb_hl";
        }
        icon1.url = "ui://TaoTaoLe/" + Iconurl + "01";
        icon2.url = "ui://TaoTaoLe/" + Iconurl + "02";

        GImage redDot = button.GetChild("redDot") as GImage;
        // The red dot is shown while the tab's pool has a free draw.
        redDot.visible = TaoTaoModule.Instance.JudgeIsHaveFreeCountByType(data.AwardType);
    }

    private void OnRewardRender(int index, GObject obj)
    {
        obj.data = index;
        GButton item = obj as GButton;
        int i = index;
        GLoader bg = item.GetChild("bg") as GLoader;
        CommonItemCom com = item.GetChild("ComItem").asCom as CommonItemCom;
        Controller ctShowBset = item.GetController("ctShowBset");

        DataForRewardPool data = showRewardPoolList[i];
        ctShowBset.selectedIndex = 0;
        // showRewardPoolList holds only non-rare entries, so the controller stays at 0 here; rare
        // entries render in OnBigRewardRender.
        if(data.isRare)
        {
            ctShowBset.selectedIndex = 1;
        }
        int itemId = data.itemId;
        ItemMeta itemMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(itemId) as ItemMeta;
        com.SetData(itemMeta.ItemIdx, data.count, false, true);
        //点击
        item.onClick.Set(() =>
        {
            // Set replaces the row's earlier click handler, so the tip always matches the row's
            // current item.
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });
    }
    private void OnBigRewardRender(int index, GObject obj)
    {
        obj.data = index;
        GButton item = obj as GButton;
        int i = index;
        GLoader bg = item.GetChild("bg") as GLoader;
        CommonItemCom com = item.GetChild("ComItem").asCom as CommonItemCom;
        Controller ctShowBset = item.GetController("ctShowBset");

        DataForRewardPool data = showBigRewardPoolList[i];
        ctShowBset.selectedIndex = 0;
        // Every entry in showBigRewardPoolList is rare, so this selects controller page 1.
        if (data.isRare)
        {
            ctShowBset.selectedIndex = 1;
        }
        int itemId = data.itemId;
        ItemMeta itemMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(itemId) as ItemMeta;
        com.SetData(itemMeta.ItemIdx, data.count, false, true);
        //点击
        item.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });
    }

    #endregion

    #region ==== 事件处理

    private void SendOpendBox(TaotaoleLuckDrawType type)
    {
        //Consume    Single:I I I   第一个消耗  第二个默认0【暂时都是0】   第三个是没有显示的单抽钱【目前都是方块，1是方块 2是金币 3是钻石】    Multiple
        //2:2:1

        string Consume = taotaoleInfo.Consume;
        // Consume is read as itemId:second:singleConsume, matching the note above; fewer than
        // three integer fields make the parsing throw.
        string[] strs = Consume.Split(':');
        int itemId = int.Parse(strs[0]);
        int consume1 = int.Parse(strs[1]);
        int singleConsume = int.Parse(strs[2]);

        // Item id 2 is used only to supply the icon in the purchase prompt.
        int cunsomeItem = 2;


        // One draw needs one consume item and ten draws need ten; an available free draw lowers
        // the need by one.
        int openTimes = 1;
        int NeedcunsomeItemCount = openTimes;
        if (type == TaotaoleLuckDrawType.Ten)
        {
            openTimes = 10;
            NeedcunsomeItemCount = openTimes;
        }
        bool haveFree = TaoTaoModule.Instance.JudgeIsHaveFreeCountByType(taotaoleType);
        if (haveFree)
        {
            NeedcunsomeItemCount--;
        }
        // A single draw with a free draw available needs no items, so it is sent without checking
        // the bag.
        if (NeedcunsomeItemCount == 0)
        {
            TaoTaoModule.Instance.SendOpenBlindBox(taotaoleType, openTimes);
            return;
        }
        // If there are enough items, the draw is sent directly; otherwise the player must confirm
        // paying for the shortfall.
        if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, NeedcunsomeItemCount))
        {
            TaoTaoModule.Instance.SendOpenBlindBox(taotaoleType, openTimes);
        }
        else
        {
            //道具不足，则用钻石购买

            int showItemCount = 0;
            //得到道具展示数量
            showItemCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId);


            ItemMeta baseMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
            ItemMeta costMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, cunsomeItem) as ItemMeta;

            // The prompt shows the shortfall times singleConsume. For example, ten draws with a
            // free draw need 9; owning 3 with singleConsume 1 shows 6. Confirming sends the draw
            // with an extra argument of 1.
            Singleton<ToolManager>.Instance.ShowCheck("",
                LanguageManager.GetFormat("Taotaole_5", baseMeta.Name, costMeta.IconId, (NeedcunsomeItemCount - showItemCount) * singleConsume),
                () =>
                {
                    TaoTaoModule.Instance.SendOpenBlindBox(taotaoleType, openTimes, 1);
                }, keepType: UIParamTipCheck.KeepType.Cancel, checkboxkey: "TaoTaoLeSend");

        }
    }
    #endregion
}
