/*
 * Runs a ten-slot prize wheel and a row of cumulative milestone rewards for the recharge draw
 * activity. OnShow and the WEEK_EXTRACT_NOEDRED refresh rebuild both from the GodMoon tables,
 * filtered by the current activity id, then lay the milestone buttons out along a scrollable
 * progress bar. The draw button sends a single or ten-draw request. The server's
 * WEEK_EXTRACT_SUCCEEDBACK event then updates the counters and either spins the pointer with a
 * tween or snaps it straight to the result, after which Settlement shows the returned rewards. The
 * spin tween in tw is shared state: new draws are ignored while it runs, and OnDisable kills it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using FairyGUI;
using NetCmd;
using UnityEngine;
using UnityEngine.UI;
using TALNEZOGame;

public class FestivalRechargeDrawView : UIPanelBase
{
    private MidFestivalRechargeDrawView _uiMid;

    /// <summary>
    /// 当前转盘奖励
    /// </summary>
    private List<GodMoonMeta> _turnAwards = new List<GodMoonMeta>();

    /// <summary>
    /// 全奖池奖励
    /// </summary>
    private Dictionary<int, GodMoonTotalMeta> _nodeAwards = new Dictionary<int, GodMoonTotalMeta>();

    /// <summary>
    /// The ten wheel buttons award1..award10 in order, so index i matches _turnAwards[i] and the
    /// wheel slot drawn at i * 36 degrees.
    /// </summary>
    private List<GButton> awardbtnlist = new List<GButton>();

    /// <summary>
    /// 转盘CD开关
    /// </summary>
    private bool isOpenCd;

    /// <summary>
    /// The running spin tween. While it is non-null and not completed, Extract and ExtractBack
    /// refuse to start a new spin; its OnComplete sets it back to null.
    /// </summary>
    private GTweener tw;

    /// <summary>
    /// Target pointer angle of the current spin: eight full turns plus the slot angle plus a small
    /// random offset.
    /// </summary>
    private float anglenum;

    /// <summary>
    /// Zero-based wheel slot of the latest result, used by OnDisable to snap the pointer when a
    /// spin is interrupted.
    /// </summary>
    private int _curRewardIdx;

    /// <summary>
    /// Daily draw limit shown as the denominator of the "used/limit" text, taken from the Count of
    /// the first wheel row.
    /// </summary>
    private int _dayCountLimit;

    /// <summary>
    /// Milestone buttons keyed by the milestone's draw Count, created lazily by InitNodeBtns and
    /// reused on later refreshes.
    /// </summary>
    private Dictionary<int, GButton> _nodeBtns = new Dictionary<int, GButton>();

    /// <summary>
    /// Pixels per accumulated draw on the milestone bar; a milestone at Count c is placed at x =
    /// _unintWidth * c.
    /// </summary>
    private float _unintWidth;

    private GProgressBar _nodeBar;

    /// <summary>
    /// Count of the furthest milestone currently shown; it sets the bar's width and maximum.
    /// </summary>
    private int _curMaxCount;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalRechargeDrawView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.select.visible = false;
        _uiMid.btnGoRecharge.onClick.Add(OnClickGoRecharge);
        _uiMid.checkbox.selected = false;
        _uiMid.slcheckbox.selected = false;
        _uiMid.chou.onClick.Add(Extract);
        // The resting angle before any draw. Spins start from rotation % 360, so this value only
        // sets where the first spin begins.
        _uiMid.pointer.rotation = 180f;
        _uiMid.loader_item.onClick.Add(OnClickLoaderItem);
        _uiMid.helptip.onClick.Add(ShowHelpTip);
        _uiMid.gotype.selectedIndex = 0;
        // Children are fetched in order award1..award10. If there are fewer wheel rows than
        // buttons, the extra buttons keep their designer content.
        for (int i = 1; i <= 10; i++)
        {
            string awardName = string.Format("award{0}", i);
            awardbtnlist.Add(view.GetChild(awardName).asButton);
        }
        _nodeBar = _uiMid.comBar.GetChild("nodebar").asProgress;
    }

    private void OnClickGoRecharge()
    {
        // Recharge and Consume open the store on tab 2 and Item opens tab 1; any other open type
        // does nothing.
        CarnivalOpenType carnivalOpenType = Singleton<RechargeModule>.Instance.GetOpenType();
        switch (carnivalOpenType)
        {
            case CarnivalOpenType.Recharge:
            case CarnivalOpenType.Consume:
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 2, false, null);
                break;
            case CarnivalOpenType.Item:
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 1, false, null);
                break;
            default:
                break;
        }
    }

    public override void OnShow(object obj = null)
    {
        OnShowTurntableAward();

        // Controller index 0 is used for Recharge and Consume, and index 1 for every other open
        // type.
        if (Singleton<RechargeModule>.Instance.GetOpenType() == CarnivalOpenType.Recharge || Singleton<RechargeModule>.Instance.GetOpenType() == CarnivalOpenType.Consume)
            _uiMid.gotype.selectedIndex = 0;
        else
            _uiMid.gotype.selectedIndex = 1;

        // Row 1 of the current activity supplies the featured picture and the item whose name is
        // shown beside it.
        int id = GodMoonDao.ConvertId(Singleton<RechargeModule>.Instance.GetRechargeDrawActId(), 1);
        GodMoonMeta gmmeta = Singleton<DaoManager>.Instance.Query(DBName.GodMoonDB, id) as GodMoonMeta;
        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, gmmeta.ItemDisplay) as ItemMeta;
        _uiMid.loader_item.url = gmmeta.PictureDisplay;
        _uiMid.text_item_name.text = meta.Name;
    }

    private void Extract()
    {
        // A draw cannot start while the pointer is still spinning.
        if (tw != null && tw.completed == false) return;
        int type = 0;
        if (_uiMid.slcheckbox.selected)
        {
            // A ten-draw needs at least 10 stored draws, unless the first wheel row's open type is
            // Item. For the Recharge type, CheckNunItem checks the count again.
            if (Singleton<RechargeModule>.Instance.GetWeekExtractNum() < 10 && _turnAwards[0].OpenType != CarnivalOpenType.Item)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CarnivalView_1"));
                return;
            }
            type = 2;
        }
        else
        {
            type = 1;
        }
        _uiMid.select.visible = false;
        // One-second throttle between requests. The timer clears the flag whether or not the
        // server has replied.
        if (isOpenCd == false)
        {
            if (!CheckNunItem(type)) return;
            Singleton<RechargeModule>.Instance.SendWeekExtract(type);
            isOpenCd = true;
            Singleton<TimeManager>.Instance.DelayDoByTime(1f, delegate
            {
                isOpenCd = false;
            });
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CarnivalView_3"));
        }
    }

    /// <summary>
    /// Type 2 needs 10 stored draws and type 1 needs 1 for the Recharge open type. Any other open
    /// type returns true and the request is sent.
    /// </summary>
    bool CheckNunItem(int type)
    {
        if (Singleton<RechargeModule>.Instance.GetOpenType() == CarnivalOpenType.Recharge)
        {
            int hasNum = (type == 2) ? 10 : 1;

            int countNum = Singleton<RechargeModule>.Instance.GetWeekExtractNum();
            if ((hasNum == 10) && (countNum < hasNum))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("CarnivalView_1");
                return false;
            }
            else if ((hasNum == 1) && (countNum < hasNum))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("CarnivalView_4");
                return false;
            }
            return true;
        }
        return true;
    }

    private void ShowHelpTip()
    {
        string tips = GetTipsStr();
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("", "", tips, "");
    }

    /// <summary>
    /// Builds the help text: a header, then one line per wheel row with item name, quantity and
    /// chance.
    /// </summary>
    string GetTipsStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(LanguageManager.Get("GodMoonText_1"));
        double sum = 0;
        for (int i = 0; i < _turnAwards.Count; i++)
        {
            GodMoonMeta meta = _turnAwards[i];
            // Reward is read as "itemId:quantity".
            var quantityList = meta.Reward.Split(':');
            ItemMeta m = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, int.Parse(quantityList[0])) as ItemMeta;
            // Probability is an integer out of 10000, rounded to two decimals as a percent; for
            // example 2500 gives 25.
            double percentage = System.Math.Round((int.Parse(meta.Probability) / 10000.0) * 100, 2);
            // The last row takes 100 minus the sum so far, so the listed chances add up to 100
            // despite rounding. Three rows of 3333 show 33.33, 33.33 and 33.34.
            if (i == _turnAwards.Count - 1)
            {
                percentage = 100 - sum;
            }

            sum += percentage;
            sb.AppendLine(LanguageManager.GetFormat("GodMoonText_2", m.Name, quantityList[1], percentage));
        }
        return sb.ToString();
    }

    private void OnClickLoaderItem()
    {
        // Shows the tip for the first wheel row's ItemDisplay, so _turnAwards must already hold at
        // least one row.
        GodMoonMeta m = _turnAwards[0];
        Singleton<ToolManager>.Instance.ShowItemTip(m.ItemDisplay);
    }

    /// <summary>
    /// Places each milestone button by its Count and sets its claim state from the hero's total
    /// draws and claimed-id list.
    /// </summary>
    private void ShowJdList()
    {
        if (_nodeBtns.Count == 0) return;
        foreach (System.Collections.Generic.KeyValuePair<int, GButton> pair in _nodeBtns)
        {
            GButton nodeBtn = pair.Value;
            GodMoonTotalMeta meta = _nodeAwards[pair.Key];
            nodeBtn.title = meta.Count.ToString();
            //设置图片数量
            var quantityList = meta.Reward.Split(':');
            ((nodeBtn.GetChild("icon") as GLabel).icon) = Singleton<ToolManager>.Instance.GetItemIconById(int.Parse(quantityList[0]));
            (nodeBtn.GetChild("txtCount") as GTextField).text = quantityList[1].ToString();
            long hasnum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
            string lingqustr = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TotalRewardInfoV2);
            int curCount = meta.Count;
            int maxCount = _nodeAwards.Last().Value.Count;    //节点总数
            // Position grows linearly with Count; with _unintWidth 9, a milestone at 50 sits at x
            // 450.
            float tot = _unintWidth * curCount;
            nodeBtn.SetXY(tot, -60);

            int id = meta.ID;
            // ctState index 0 means not yet reached, 1 means reached and already claimed, 2 means
            // reached and waiting to be claimed.
            if (hasnum >= curCount)
            {
                bool isLqed = false;
                if (!string.IsNullOrEmpty(lingqustr))
                {
                    // The claimed list is a ';'-separated list of milestone IDs, each parsed as an
                    // int.
                    string[] arr = lingqustr.Split(';');
                    foreach (var item in arr)
                    {
                        if (int.Parse(item) == id)
                        {
                            isLqed = true;
                            break;
                        }
                    }
                }
                if (!isLqed)
                {
                    nodeBtn.GetController("ctState").selectedIndex = 2;
                }
                else
                {
                    nodeBtn.GetController("ctState").selectedIndex = 1;
                }
            }
            else
            {
                nodeBtn.GetController("ctState").selectedIndex = 0;
            }
            // Set replaces the previous handler, so repeated refreshes leave one handler per
            // button. Each foreach iteration has its own pair variable, so each button keeps its
            // own key.
            nodeBtn.onClick.Set(() =>
            {
                OnClickAwardItem(pair.Key);
            });
        }
    }

    /// <summary>
    /// index is the milestone's Count key into _nodeAwards.
    /// </summary>
    private void OnClickAwardItem(int index)
    {
        long hasnum = 0;
        string lingqunum = "";
        // Without hero data, hasnum stays 0, so the click only shows the reward tip.
        if (Singleton<HeroModel>.Instance.heroData != null)
        {
            hasnum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
            lingqunum = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TotalRewardInfoV2);
        }
        GodMoonTotalMeta meta = _nodeAwards[index];
        int curCount = meta.Count;
        int totalID = meta.ID;    //标识Id
        // A claim request is sent only when the milestone is reached and its ID is not in the
        // claimed list; every other case shows the reward item's tip.
        if (hasnum >= curCount)
        {
            var isLqed = false;
            // An empty claimed string splits into one empty entry that matches no ID, so the
            // milestone counts as unclaimed.
            string[] arr = lingqunum.Split(';');
            foreach (var item in arr)
            {
                if (item == totalID.ToString())
                {
                    isLqed = true; break;
                }
            }
            if (!isLqed)
            {
                //领取
                Singleton<RechargeModule>.Instance.SendNodeWeekExtract(totalID);
            }
            else
            {
                var quantityList = meta.Reward.Split(':');
                Singleton<ToolManager>.Instance.ShowItemTip(int.Parse(quantityList[0]));
            }
        }
        else
        {
            var quantityList = meta.Reward.Split(':');
            Singleton<ToolManager>.Instance.ShowItemTip(int.Parse(quantityList[0]));
        }
    }

    //从服务器返回转盘显示位置
    private void ExtractBack(int awardindex, bool isshow = false)
    {
        // awardindex comes in as a 1-based slot number and is turned into a 0-based index; each of
        // the ten slots covers 36 degrees.
        _uiMid.select.visible = false;
        awardindex -= 1;
        _curRewardIdx = awardindex;
        if (isshow)
        {
            // Instant mode sets the pointer and highlight straight onto the slot, with no
            // animation and no Settlement call from this method.
            _uiMid.select.rotation = awardindex * 36;
            _uiMid.select.visible = true;
            _uiMid.pointer.rotation = awardindex * 36;
            return;
        }
        int j = 8;
        var ran = UnityEngine.Random.Range(-15, 15);
        // Example: slot 3 becomes index 2, so the target is 2880 + 72 + an offset in [-15, 14],
        // about 2952 degrees.
        anglenum = j * 360 + awardindex * 36 + ran;

        // If a spin is already running it is left as is; only _curRewardIdx and anglenum take the
        // new values.
        if (tw != null && tw.completed == false) return;
        // The tween starts from the current angle reduced to one turn, so every spin runs about
        // eight full turns over 7 seconds.
        tw = GTween.To(_uiMid.pointer.rotation % 360, anglenum, 7f)
            .SetEase(EaseType.CubicInOut);
        // Input is locked under the "CrazyRoll" key; the OnComplete handler hides that mask.
        MonoSingleton<UIMgr>.Instance.ShowUILockMask("CrazyRoll", 1f);
        tw.OnUpdate(delegate()
        {
            _uiMid.pointer.rotation = (int)tw.value.d + 0.1f;
        });
        // When the spin ends, the result slot is highlighted and the rewards are shown.
        tw.OnComplete(delegate()
        {
            MonoSingleton<UIMgr>.Instance.HideUILockMask("CrazyRoll");
            _uiMid.select.rotation = awardindex * 36;
            _uiMid.select.visible = true;
            tw = null;
            Settlement();
        });
    }

    //返还刷新转盘ui
    private void ExtractSucceedBack(object obj = null)
    {
        // Refreshes the daily, stored-draw and recharge counters and the milestone progress after
        // a draw, then shows the result.
        long dayTimes = Singleton<RechargeModule>.Instance.GetWeekTurnTableDayTimes();
        _uiMid.allnum.text = string.Format("{0}/{1} {2}", dayTimes, _dayCountLimit, LanguageManager.Get("CarnivalView_2"));
        _uiMid.txtCount.text = LanguageManager.GetFormat("FestivalRechargeDraw_1", Singleton<RechargeModule>.Instance.GetWeekExtractNum());
        _uiMid.textDailyRechargeNum.text = string.Format("{0}{1}", GlobalVar.MONEY_SYMBOL, Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB).ToString());  

        long hasnum = 0;
        if (Singleton<HeroModel>.Instance.heroData != null)
        {
            hasnum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        }
        _uiMid.nodenum.text = hasnum.ToString();
        _nodeBar.value = hasnum;
        List<WeedendTurnReq> pbinfo = Singleton<RechargeModule>.Instance.GetWeekExtractAward();
        int awardIndex = 0;
        // Only the last entry's Reward moves the pointer. Settlement still lists every returned
        // entry, which covers ten-draws.
        foreach (WeedendTurnReq info in pbinfo)
        {
            awardIndex = info.Reward;
        }
        // With either checkbox selected, the animation is skipped: rewards show at once and the
        // pointer snaps to the result.
        if (_uiMid.slcheckbox.selected)
        {
            Settlement();
            ExtractBack(awardIndex, true);
        }
        else if (_uiMid.checkbox.selected)
        {
            Settlement();
            ExtractBack(awardIndex, true);
        }
        else
        {
            ExtractBack(awardIndex);
        }
    }

    /// <summary>
    /// Each result's Reward is a slot number, combined with the activity id by ConvertId to find
    /// its wheel row. Results with no matching row are dropped from the reward popup.
    /// </summary>
    private void Settlement()
    {
        List<WeedendTurnReq> pbinfo = Singleton<RechargeModule>.Instance.GetWeekExtractAward();
        List<ItemInfo> itemList = new List<ItemInfo>();
        int actID = Singleton<RechargeModule>.Instance.GetRechargeDrawActId();
        foreach (WeedendTurnReq info in pbinfo)
        {
            int reID = GodMoonDao.ConvertId(actID, info.Reward);
            GodMoonMeta m = Singleton<DaoManager>.Instance.Query(DBName.GodMoonDB, reID) as GodMoonMeta;
            if (m != null)
            {
                var iteminfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(m.Reward);
                itemList.Add(iteminfo);
            }
        }
        Singleton<ToolManager>.Instance.ShowItemReward(itemList);
    }

    /// <summary>
    /// 心跳
    /// </summary>
    public override void OnUpdate()
    {
        // Shows a countdown while the close time is still ahead of server time, otherwise a fixed
        // ended text.
        int time = Singleton<RechargeModule>.Instance.GetWeekExtractCloseTime();
        if (time - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _uiMid.labTime.text = Singleton<TimeManager>.Instance.GetCountdownTime(time, false);
        }
        else
        {
            _uiMid.labTime.text = LanguageManager.Get("LimitAddUpRechargeView_1");
        }
    }

    public override void OnAddUIListener()
    {
        // The success event drives the result display, and WEEK_EXTRACT_NOEDRED rebuilds the wheel
        // and the milestones.
        AddListener(UIEventType.WEEK_EXTRACT_SUCCEEDBACK, ExtractSucceedBack);
        AddListener(UIEventType.WEEK_EXTRACT_NOEDRED, Refresh);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.WEEK_EXTRACT_SUCCEEDBACK, ExtractSucceedBack);
        RemoveListener(UIEventType.WEEK_EXTRACT_NOEDRED, Refresh);
    }

    private void Refresh(object obj = null)
    {
        OnShowTurntableAward();
        UpdateNodeBtns();
    }

    /// <summary>
    /// Reloads the wheel rows and milestone rows for the current activity id, fills the counters
    /// and buttons, then lays out the milestone bar.
    /// </summary>
    private void OnShowTurntableAward()
    {
        _turnAwards.Clear();
        int actId = Singleton<RechargeModule>.Instance.GetRechargeDrawActId();
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.GodMoonDB);
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i] as GodMoonMeta;
            if (item.ActID == actId)
            {
                _turnAwards.Add(item);
            }
        }
        // The first matching row supplies the daily limit, the open type and the description text.
        var firstMeta = _turnAwards[0];
        _dayCountLimit = firstMeta.Count;
        long dayTimes = Singleton<RechargeModule>.Instance.GetWeekTurnTableDayTimes();
        _uiMid.allnum.text = string.Format("{0}/{1} {2}", dayTimes, _dayCountLimit, LanguageManager.Get("CarnivalView_2"));
        _uiMid.txtCount.text = LanguageManager.GetFormat("FestivalRechargeDraw_1", Singleton<RechargeModule>.Instance.GetWeekExtractNum());
        _uiMid.textDailyRechargeNum.text = string.Format("{0}{1}", GlobalVar.MONEY_SYMBOL, Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB).ToString());

        long hasnum = 0;
        if (Singleton<HeroModel>.Instance.heroData != null)
        {
            hasnum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        }
        _uiMid.nodenum.text = hasnum.ToString();
        _nodeBar.value = hasnum;

        if (_turnAwards.Count > 0)
        {
            CarnivalOpenType type = firstMeta.OpenType;
            if (type == CarnivalOpenType.Recharge)
            {
                // The description is chosen by open type from Des, Des1 or Des2, keeping the text
                // before the first '|'.
                _uiMid.des.text = firstMeta.Des.Split('|')[0];
            }
            else if (type == CarnivalOpenType.Consume)
            {
                _uiMid.des.text = firstMeta.Des1.Split('|')[0];
            }
            else if (type == CarnivalOpenType.Item)
            {
                _uiMid.des.text = firstMeta.Des2.Split('|')[0];
            }

            _uiMid.awardlist.visible = true;
            for (int i = 0; i < awardbtnlist.Count; i++)
            {
                if (i < _turnAwards.Count)
                {
                    var meta = _turnAwards[i];
                    var quantityList = meta.Reward.Split(':');
                    int itemid = int.Parse(quantityList[0]);
                    int quantity = int.Parse(quantityList[1]);
                    awardbtnlist[i].icon = Singleton<ToolManager>.Instance.GetItemIconById(itemid);
                    awardbtnlist[i].title = quantity.ToString();
                    // Set replaces any earlier click handler. itemid is declared inside the loop,
                    // so each button shows its own item.
                    awardbtnlist[i].onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(itemid); });
                }
            }
        }
        else
        {
            _uiMid.awardlist.visible = false;
        }

        _nodeAwards.Clear();
        var nodeList = Singleton<DaoManager>.Instance.QueryAll(DBName.GodMoonTotalDB);
        long nodenum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        int defOpenNum = 0;
        for (int i = 0; i < nodeList.Count; i++)
        {
            var item = nodeList[i] as GodMoonTotalMeta;
            if (item.ActID == actId)
            {
                // Milestones are keyed by Count, so two rows of the same activity with equal Count
                // make Dictionary.Add throw.
                _nodeAwards.Add(item.Count, item);
                // defOpenNum ends as the Count of the last matching row whose Show is 0.
                if (item.Show == 0)
                {
                    defOpenNum = item.Count;
                }
            }
        }
        // Spreads defOpenNum draws over 900 pixels; for example, 100 gives 9 pixels per draw.
        _unintWidth = 900f / defOpenNum;
        var lastmeta = _nodeAwards.Last().Value;
        UpdateNodeBtns();
        ShowJdList();
    }

    void UpdateNodeBtns()
    {
        long nodenum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        foreach (var item in _nodeAwards.Values)
        {
            // A milestone is shown once the hero's total draws reach its Show threshold.
            // _curMaxCount ends as the Count of the last shown milestone in dictionary order.
            if (item.Show <= nodenum)
            {
                InitNodeBtns(item.Count);
                _curMaxCount = item.Count;
            }
            else
            {
                if (_nodeBtns.ContainsKey(item.Count))
                    _nodeBtns[item.Count].visible = false;
            }
        }
        // Example: with 9 pixels per draw and a max of 100, the bar is 980 wide, counting the
        // 80-pixel start.
        _nodeBar.width = _unintWidth * _curMaxCount + 80;   //80是进度条起始
        _nodeBar.max = _curMaxCount;
        ShowJdList();
        var sp = _uiMid.comBar.scrollPane;
        var paX = sp.contentWidth;
        // If the scroll pane has not measured its content yet, the bar width is used instead.
        if (paX == 0) paX = _nodeBar.width;
        // Scrolls to the right end so the furthest visible milestone is in view.
        sp.posX = paX - sp.viewWidth;
    }

    void InitNodeBtns(int key)
    {
        // An existing button is only made visible again. A new one is created from the GodMoon
        // package's nodeItem and parented to the progress bar.
        if (_nodeBtns.ContainsKey(key))
        {
            _nodeBtns[key].visible = true;
        }
        else
        {
            var obj = UIPackage.CreateObject("GodMoon", "nodeItem").asButton;
            obj.visible = true;
            _nodeBar.AddChild(obj);
            _nodeBtns.Add(key, obj);
        }
    }

    public override void OnDisable()
    {
        if (tw != null)
        {
            // Kill(false) stops the spin without running its OnComplete, so Settlement is not
            // called. The pointer is snapped to the result slot instead of staying at a mid-spin
            // angle.
            tw.Kill(false);
            tw = null;
            _uiMid.pointer.rotation = _curRewardIdx * 36;
        }
    }
}
