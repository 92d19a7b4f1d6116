/*
 * Runs the treasure-box panel backed by TotoroTreasuryModel. ShowInfo resets the click and effect
 * flags, points the preview at the model's current level, and calls RefreshBox to fill the box
 * name, cost icons, reward list and progress bar. Next and Prev change only the previewed level,
 * and a box can be opened only when the preview matches the model's level. ReqOpenBox throttles
 * clicks, then either opens straight away, auto-buys the missing keys, or shows a buy dialog. Each
 * buy path checks the key count again after one second before OpenBoxInfo sends the open request,
 * and every TOTORO_TREASURY_UPDTAE event rebuilds the view through ShowInfo.
 */
using System.Text;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using HotUpdate;
using Object = UnityEngine.Object;
using static PropertyData;
using Application = UnityEngine.Application;
using DG.Tweening;
using Game;
using static global::UIEventType;

public class TotoroTreasuryView : UIPanelBase
{
    private MidTotoroTreasuryView _uiMid;
    /// <summary>
    /// Click throttle: ReqOpenBox sets it to false, and DelayClickResponse sets it back to true one
    /// second later. ShowInfo also resets it on every refresh.
    /// </summary>
    private bool isCanOpenBox = true;
    private GTextField labResultTip2;
    private GTextField labResultTip3;
    private GButton btnCancel;
    private GButton btnConfirm;
    private Transition trans;
    /// <summary>
    /// True while the "t0" transition in OpenBoxInfo is playing, so further open requests are
    /// dropped during it. It is cleared 0.5 s after the transition ends, or by ShowInfo.
    /// </summary>
    private bool isShowEff = false;
    override public void OnInitUIMid()
    {
        _uiMid = new MidTotoroTreasuryView(view);
    }

    /// <summary>
    /// Level whose box is on screen. It can differ from the model's level while the player browses
    /// with Next and Prev, and stays in the range 0 to MaxLevelNum - 1.
    /// </summary>
    private int currPreviewLevel;
    private int MaxLevelNum;
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        InitMoneyBar(_uiMid.moneyBar, new[] { Constant.MoneyType.TotoroTreasureKey,Constant.MoneyType.Diamond });
        _uiMid.buyTip.visible = false;
        labResultTip2 = _uiMid.buyTip.GetChild("labResultTip2").asTextField;
        labResultTip3 = _uiMid.buyTip.GetChild("labResultTip3").asTextField;
        btnCancel = _uiMid.buyTip.GetChild("btnCancel").asButton;
        btnCancel.onClick.Add(HideBuyTip);
        btnConfirm = _uiMid.buyTip.GetChild("btnConfirm").asButton;
        _uiMid.btnNext.onClick.Add(OnBtnNext);
        _uiMid.btnPrev.onClick.Add(OnBtnPrev);
        _uiMid.btnOpen.onClick.Add(OnBtnOpen);
        _uiMid.btnOpenTen.onClick.Add(OnBtnOpenTen);
        _uiMid.btnHelp.onClick.Add(OnBtnHelp);
        _uiMid.list.itemRenderer = OnRender;
        // The list is virtual and looping, so the auto-scroll in ItemTimer can keep raising posX
        // without reaching an end.
        _uiMid.list.SetVirtualAndLoop();
        _uiMid.btnJump.onClick.Add(OnBtnJump);
        _uiMid.btnFastShopping.onClick.Add(OnBtnFastShopping);
        // Transition played by OpenBoxInfo before the open message is sent when skipping is not
        // selected.
        trans = view.GetTransition("t0");
    }

    /// <summary>
    /// Set to -1 on each show and to the model's level whenever OpenBoxInfo runs. PlayUpLevelEff
    /// tests it against -1.
    /// </summary>
    private int lastLevel;

    public override void OnShow(object obj)
    {
        lastLevel = -1;
        Singleton<TotoroTreasuryModel>.Instance.SetDengLuRed();
        
        ShowInfo();
    }

    /// <summary>
    /// Runs on show and after every update event, so it also resets the preview to the model's
    /// current level and re-syncs both toggle buttons from the model.
    /// </summary>
    private void ShowInfo()
    {
        isShowEff = false;
        isCanOpenBox = true;
        _uiMid.btnJump.selected = Singleton<TotoroTreasuryModel>.Instance.GetSeleced();
        _uiMid.btnFastShopping.selected = Singleton<TotoroTreasuryModel>.Instance.GetFastShopping();
        ShowOpenTime();
        int level = Singleton<TotoroTreasuryModel>.Instance.GetLevel();
        _uiMid.openCtrl.selectedIndex = level;
        currPreviewLevel = level;
        MaxLevelNum = Singleton<TotoroTreasuryModel>.Instance.GetMaxLevel();
        RefreshBox(level);
    }

    private Timer openTimer;
    private void ShowOpenTime()
    {
        if (Singleton<TotoroTreasuryModel>.Instance.IsOpen())
        {
            // The timer is stopped first because ShowInfo runs on every update event, and starting
            // a new one each time would stack timers. If the model reports closed, no timer starts
            // and the label is left as it is.
            StopOpenTime();
            openTimer = Singleton<TimeManager>.Instance.StartTimer(0,1, OpenTimer);
        }
    }
    /// <summary>
    /// Chooses the label text: a countdown while closeTime is still ahead of server time, and a
    /// fixed text once it has passed, which also stops the timer. A closeTime of 0 or less shows a
    /// different fixed text and leaves the timer running.
    /// </summary>
    private void OpenTimer(float left,bool isEnd)
    {
        if (Singleton<TotoroTreasuryModel>.Instance.IsOpen())
        {
            int closeTime = Singleton<TotoroTreasuryModel>.Instance.GetCloseTime();

            if (closeTime > 0)
            {
                if (closeTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
                {
                    _uiMid.lblTime.text = string.Format(LanguageManager.Get("TotoroTreasury_4"), Singleton<TimeManager>.Instance.GetCountdownTime(closeTime));
                }
                else
                {
                    _uiMid.lblTime.text = LanguageManager.Get("TotoroTreasury_8");
                    StopOpenTime();
                }
            }
            else
            {
                _uiMid.lblTime.text = LanguageManager.Get("TotoroTreasury_7");
            }
        }
        else
        {
            _uiMid.lblTime.text = LanguageManager.Get("TotoroTreasury_8");
        } 
    }
    private void StopOpenTime()
    {
        if (openTimer != null)
        { 
            openTimer.Stop();
            openTimer = null;
        } 
    }
    /// <summary>
    /// Order matters: RefreshBoxInfo sets openCtrl, which ReqOpenBox later compares against the
    /// model level, and ShowListByLevel replaces metas before the list renders rows.
    /// </summary>
    private void RefreshBox(int level)
    {
        RefreshBoxInfo(level);
        RefreshCostView(level);
        ShowListByLevel(level);
        RefreshProgress(level);
    }

    private void RefreshBoxInfo(int level)
    {
        _uiMid.openCtrl.selectedIndex = level;
        _uiMid.boxName.text = Singleton<TotoroTreasuryModel>.Instance.GetNameByLevel(level);
        // Only the model's current level gets active open buttons, and other previewed levels are
        // grayed. Graying is visual only, and ReqOpenBox enforces the rule itself.
        bool isForeverLevel = Singleton<TotoroTreasuryModel>.Instance.GetLevel() == level;
        _uiMid.btnOpen.grayed = !isForeverLevel;
        _uiMid.btnOpenTen.grayed = !isForeverLevel;
    }
    private void RefreshCostView(int level)
    {
        var cost = Singleton<TotoroTreasuryModel>.Instance.GetCostByLevel(level);
        int id = cost.Item1;
        int costCount = cost.Item2;
        _uiMid.OneCost.icon = Singleton<ToolManager>.Instance.GetItemIconById(id);
        _uiMid.TenCost.icon = Singleton<ToolManager>.Instance.GetItemIconById(id);
        // For example, a cost of 5 shows "X5" on the single button and "X50" on the ten-times
        // button.
        _uiMid.OneCost.title = "X" + (costCount).ToString();
        _uiMid.TenCost.title = "X" + (costCount * 10).ToString();
    }
    List<TreasureAwardMeta> metas = new List<TreasureAwardMeta>();
    private void ShowListByLevel(int level)
    {
        int actId = Singleton<TotoroTreasuryModel>.Instance.GetActId();
        var treasureAwardDao = Singleton<DaoManager>.Instance.GetDao(DBName.TreasureAwardDB) as TreasureAwardDao;
        // metas is replaced before numItems is set, because OnRender indexes into it for each row.
        metas = treasureAwardDao.QueryByActIdAndLevel(actId, level);
        _uiMid.list.numItems = metas.Count;
        StartItemTime();
    }

    /// <summary>
    /// There are three cases. The current level shows real progress, for example levelValue 20 and
    /// curFloors 7 give a bar at 7/20. A later level shows an empty bar. An earlier level shows a
    /// full bar, using whatever prog.max was last set.
    /// </summary>
    private void RefreshProgress(int level)
    {
        int curLevel = Singleton<TotoroTreasuryModel>.Instance.GetLevel();

        if (level == curLevel)
        {
            var levelTypeAndValue = Singleton<TotoroTreasuryModel>.Instance.GetCurLevelTypeAndValue();
            int levelType = levelTypeAndValue.Item1;
            int levelValue = levelTypeAndValue.Item2;
            long curFloors =  Singleton<TotoroTreasuryModel>.Instance.GetCurFloors();

            _uiMid.prog.max = levelValue;
            _uiMid.prog.value = curFloors;
            _uiMid.lblProgress.visible = true;
            _uiMid.groupNextTip.visible = true;
            // Type 1 and every other type use different progress and tip texts. ReqOpenBox
            // additionally blocks opening for type 2 once the floor count reaches the value.
            if (levelType == 1)
            {
                _uiMid.lblProgress.text = LanguageManager.GetFormat("TotoroTreasury_101", curFloors, levelValue);
                _uiMid.txtTip.text = LanguageManager.Get("TotoroTreasury_107");
            }
            else
            {
                _uiMid.lblProgress.text = LanguageManager.GetFormat("TotoroTreasury_102", curFloors, levelValue);
                _uiMid.txtTip.text = LanguageManager.Get("TotoroTreasury_108");
            }
        }
        else if (level > curLevel)
        {
            _uiMid.prog.value = 0;
            _uiMid.lblProgress.visible = false;
            _uiMid.groupNextTip.visible = false;
        }
        else
        {
            _uiMid.prog.value = _uiMid.prog.max;
            _uiMid.lblProgress.visible = false;
            _uiMid.groupNextTip.visible = false;
        }
    }

    private void StartItemTime()
    {
        // The scroll timer is restarted on each level change so only one ever runs.
        StopItemTime();
        itemTimer = Singleton<TimeManager>.Instance.StartTimer(0, 0.02f, ItemTimer);
    }
    /// <summary>
    /// Each tick moves the looping reward list one unit along x, giving a continuous scroll.
    /// </summary>
    private void ItemTimer(float left,bool isend)
    {
        _uiMid.list.scrollPane.posX += 1;
    }
    private void StopItemTime()
    {
        if (itemTimer != null)
        {
            itemTimer.Stop();
            itemTimer = null;
        }
    }
    private void OnRender(int index, GObject obj)
    {
        var com = obj.asCom as CommonItemCom;
        var awardMeta = metas[index];
        // Reward is an "itemId:count" string split on ':'.
        var itemInfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(awardMeta.Reward, ":");
        com.SetData(itemInfo.itemId, itemInfo.itemCount);
        com.AddClickShowTip();
    }

    private Timer itemTimer;
    private void OnBtnNext()
    {
        // Wraps around: with MaxLevelNum 3, level 2 goes to 0. OnBtnPrev likewise sends 0 back to
        // 2.
        currPreviewLevel = (currPreviewLevel + 1) % MaxLevelNum;
        RefreshBox(currPreviewLevel);
    }

    private void OnBtnPrev()
    {
        currPreviewLevel = currPreviewLevel == 0 ? MaxLevelNum - 1 : currPreviewLevel - 1;
        RefreshBox(currPreviewLevel);
    }

    private void OnBtnOpen()
    {
        ReqOpenBox(1);
    }

    private void OnBtnOpenTen()
    {
        ReqOpenBox(10);
    }

    private void OnBtnJump()
    {
        Singleton<TotoroTreasuryModel>.Instance.SetSeleced(_uiMid.btnJump.selected);
    }
    
    private void OnBtnFastShopping()
    {
        Singleton<TotoroTreasuryModel>.Instance.SetFastShopping(_uiMid.btnFastShopping.selected);
    }
    
    private void HideBuyTip()
    {
        _uiMid.buyTip.visible = false;
    }

    private void ReqOpenBox(int times)
    {
        int level=Singleton<TotoroTreasuryModel>.Instance.GetLevel() ;
        // openCtrl.selectedIndex holds the previewed level. If it is not the model's level, the
        // tip names the current level and returns before the throttle is taken.
        if (level != _uiMid.openCtrl.selectedIndex)
        {
            string str = LanguageManager.GetFormat("TotoroTreasury_106", Singleton<TotoroTreasuryModel>.Instance.GetNameByLevel(level));
            Singleton<ToolManager>.Instance.ShowLineTip(str);
            return;
        }
 
        if (!isCanOpenBox)
        {
            return;
        }

        // The throttle is taken before the level-type check, so even a rejected click blocks
        // opening for one second.
        isCanOpenBox = false;
        Singleton<TimeManager>.Instance.DelayDoByTime(1, DelayClickResponse);
        var valueTuple = Singleton<TotoroTreasuryModel>.Instance.GetCurLevelTypeAndValue();
        var levelType = valueTuple.Item1;
        var value = valueTuple.Item2;
        // For a type 2 level whose floor count has reached the target value, opening is refused
        // with a tip.
        if (levelType == 2 && Singleton<TotoroTreasuryModel>.Instance.GetCurFloors() >= value)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TotoroTreasury_105"));
            return;
        }
        var valueTuple2 = Singleton<TotoroTreasuryModel>.Instance.GetCost();
        int id  = valueTuple2.Item1;
        int needCount = valueTuple2.Item2;
        // The per-open cost is scaled by the count. For example, a cost of 3 with times 10 needs
        // 30 keys.
        needCount *= times;
        if (Singleton<ItemModel>.Instance.GetItemCount(id) >= needCount)
        {  
            OpenBoxInfo(times); 
        }
        else if(Singleton<TotoroTreasuryModel>.Instance.GetFastShopping())
        {
            // Sends the purchase, then checks the count again after one second. If the bought keys
            // have not arrived by then, nothing opens and the player must click again.
            FastShopping(times);

            Singleton<TimeManager>.Instance.DelayDoByTime(1, () =>
            {
                if (Singleton<ItemModel>.Instance.GetItemCount(id) >= needCount)
                {
                    OpenBoxInfo(times); 
                }
            });
        }
        else
        {
            ShowBuyTip(times);
        }
        
       

    }

    private void DelayClickResponse()
    {
        isCanOpenBox = true;
    }

    private void FastShopping(int times)
    {
        var valueTuple2 = Singleton<TotoroTreasuryModel>.Instance.GetCost();
        int id = valueTuple2.Item1;
        int needCount = valueTuple2.Item2;
        var valueTuple3 = Singleton<TotoroTreasuryModel>.Instance.GetShoppingInfo();
        int buyId = valueTuple3.Item1;
        
        int itemCount = (int)Singleton<ItemModel>.Instance.GetItemCount(id);
        // Buys exactly the shortfall, paid with diamonds. For example, needing 30 and holding 12
        // gives buyNum 18.
        int buyNum = needCount * times - itemCount;
        Singleton<StoreModule>.Instance.SendBuyMallItem(buyId, buyNum, Constant.MoneyType.Diamond.ItemId, id, true);
    }
    
    private void ShowBuyTip(int times)
    {
 
        _uiMid.buyTip.visible = true;
        var valueTuple2 = Singleton<TotoroTreasuryModel>.Instance.GetCost();
        int id = valueTuple2.Item1;
        int needCount = valueTuple2.Item2;
        
        var valueTuple3 = Singleton<TotoroTreasuryModel>.Instance.GetShoppingInfo();
        int buyId = valueTuple3.Item1;
        int price = valueTuple3.Item2;
        
        long itemCount = Singleton<ItemModel>.Instance.GetItemCount(id);
        needCount *= times;
        // For example, price 10 with buyNum 18 gives a totalPrice of 180 diamonds, shown in
        // labResultTip2.
        int buyNum = (int)(needCount - itemCount);
        int totalPrice = price * buyNum;
      
        string itemName = Singleton<ToolManager>.Instance.GetItemNameById(id);
        labResultTip2.text = string.Format(LanguageManager.Get("TotoroTreasury_103"), itemName, Singleton<ToolManager>.Instance.GetItemIconById(Constant.MoneyType.Diamond.ItemId),
            totalPrice);
        labResultTip3.text = string.Format(LanguageManager.Get("TotoroTreasury_104"), price);
        // onClick.Set replaces any earlier handler, so confirming acts only on the values captured
        // by the latest ShowBuyTip call.
        btnConfirm.onClick.Set(() =>
        {
            Singleton<StoreModule>.Instance.SendBuyMallItem(buyId, buyNum, Constant.MoneyType.Diamond.ItemId,  id,true);
            Singleton<TimeManager>.Instance.DelayDoByTime(1, () =>
            {
                if (Singleton<ItemModel>.Instance.GetItemCount(id) >= needCount)
                {
                    OpenBoxInfo(times);
                }
            });
 
            // The dialog closes right away, while the delayed count check and open happen one
            // second later.
            _uiMid.buyTip.visible = false; 
        });
    }
    
    private void OpenBoxInfo(int times)
    {
        lastLevel = Singleton<TotoroTreasuryModel>.Instance.GetLevel();
        
        // When the skip toggle is on, the open request goes out at once. Otherwise it waits for
        // the transition and a further 0.5 s.
        if (_uiMid.btnJump.selected)
        {
            //跳过
            Singleton<TotoroTreasuryModel>.Instance.SendOpenMsg(times);
        }
        else
        {
            //播放等级提升特效
            if (!isShowEff)
            {
                isShowEff = true;
                trans.Play(() =>
                {
                    // After the transition, openCtrl is set back to the model's level before the
                    // delayed send.
                    _uiMid.openCtrl.selectedIndex =
                        Singleton<TotoroTreasuryModel>.Instance.GetLevel();
                    Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, () =>
                    {
                        isShowEff = false;
                        Singleton<TotoroTreasuryModel>.Instance.SendOpenMsg(times);
                    });
                });
            }
        }
    }
    
    
    private void OnBtnHelp()
    {
        string content = Singleton<TotoroTreasuryModel>.Instance.GetGlobalText();
        string text = Singleton<ToolManager>.Instance.GetGlobalText(content) + GetTipsStr();
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("", null,text);
    }

    /// <summary>
    /// Builds the help text with three sections, for reward levels 0, 1 and 2. Each line gives the
    /// item name, the count from the reward string and a percentage. The percentage is Rate divided
    /// by the last row's TotalRate times 100, rounded to 2 places. The last row gets 100 minus the
    /// running sum, so a section always adds up to exactly 100. For example, rates 1, 1, 1 with a
    /// TotalRate of 3 give 33.33, 33.33 and 33.34.
    /// </summary>
    private string GetTipsStr()
    {
        StringBuilder str = new StringBuilder();
        
        decimal sum;
        var actId = Singleton<TotoroTreasuryModel>.Instance.GetActId();
        var treasureAwardDao = Singleton<DaoManager>.Instance.GetDao(DBName.TreasureAwardDB) as TreasureAwardDao;
        var idleBoxs = treasureAwardDao.QueryByActIdAndLevel(actId,0);
        
        str.AppendLine(LanguageManager.Get("TotoroTreasuryTip_1"));
        // The last row's TotalRate is the denominator for every row in the section, so each
        // section needs at least one row.
        int rateMax = idleBoxs[idleBoxs.Count - 1].TotalRate;
        sum = 0;
        for (int i = 0; i < idleBoxs.Count; i++)
        {
            var treasureAwardMeta = idleBoxs[i];
            string[] kvs = treasureAwardMeta.Reward.Split(':');
            // kvs[0] is looked up as an item id for its name, and kvs[1] is shown as the count
            // text unchanged.
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB,int.Parse(kvs[0])) as ItemMeta;
            decimal rate = decimal.Round(treasureAwardMeta.Rate / (decimal)rateMax * 100, 2);
            if (i == idleBoxs.Count - 1)
            {
                rate = 100- sum;
            }
            sum += rate;
            string strTemp = LanguageManager.GetFormat("GodMoonText_2", itemMeta.Name, kvs[1], rate);
            str.AppendLine(strTemp);
        }

        // The running sum is reset so each section's last-row correction uses only that section's
        // rates.
        sum = 0;
        var normalBoxs = treasureAwardDao.QueryByActIdAndLevel(actId,1);
        
        str.AppendLine(LanguageManager.Get("TotoroTreasuryTip_2"));
        int rate2Max = normalBoxs[normalBoxs.Count - 1].TotalRate;
        
        for (int i = 0; i < normalBoxs.Count; i++)
        {
            var treasureAwardMeta = normalBoxs[i];
            string[] kvs = treasureAwardMeta.Reward.Split(':');
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB,int.Parse(kvs[0])) as ItemMeta;
            decimal rate = decimal.Round(treasureAwardMeta.Rate / (decimal)rate2Max * 100, 2);
            if (i == normalBoxs.Count - 1)
            {
                rate = 100- sum;
            }
            sum += rate;
            string strTemp = LanguageManager.GetFormat("GodMoonText_2", itemMeta.Name, kvs[1], rate);
            str.AppendLine(strTemp);
        }

        sum = 0;
        var advanceBoxs = treasureAwardDao.QueryByActIdAndLevel(actId,2);

        str.AppendLine(LanguageManager.Get("TotoroTreasuryTip_3"));
        int rate3Max = advanceBoxs[advanceBoxs.Count - 1].TotalRate;
        for (int i = 0; i < advanceBoxs.Count; i++)
        {
            var treasureAwardMeta = advanceBoxs[i];
            string[] kvs = treasureAwardMeta.Reward.Split(':');
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB,int.Parse(kvs[0])) as ItemMeta;
            decimal rate = decimal.Round(treasureAwardMeta.Rate / (decimal)rate3Max * 100, 2);
            if (i == advanceBoxs.Count - 1)
            {
                rate = 100- sum;
            }
            sum += rate;
            string strTemp = LanguageManager.GetFormat("GodMoonText_2", itemMeta.Name, kvs[1], rate);
            str.AppendLine(strTemp);
        }

        return str.ToString();
    }
    
    /// <summary>
    /// Stops both repeating timers so neither keeps touching the panel while it is hidden.
    /// </summary>
    public override void OnHide()
    {
        StopItemTime();
        StopOpenTime();
    }

    private void RefreshData(object obj)
    {
        // PlayUpLevelEff only tests lastLevel and reads the level, and ShowInfo then rebuilds the
        // whole view for the new state.
        PlayUpLevelEff(); 
        ShowInfo();
    }
    

    private void PlayUpLevelEff()
    {
        if ( lastLevel != -1)
        {
            Singleton<TotoroTreasuryModel>.Instance.GetLevel();
        } 
    }
    public override void OnAddUIListener()
    {
        // Registered here and removed in OnRemoveUIListener, so RefreshData runs only while the
        // listener is attached.
        AddListener(UIEventType.TOTORO_TREASURY_UPDTAE,RefreshData);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TOTORO_TREASURY_UPDTAE,RefreshData); 
    }

    
}
