/*
 * Drives a weekly prize wheel with ten slots and a bar of milestone rewards for the current
 * activity. OnShow and the WEEK_EXTRACT_NOEDRED event rebuild the slot and milestone configs
 * through OnShowTurntableAward. Extract checks key items, offering a quick purchase when short,
 * and then sends the draw request. The WEEK_EXTRACT_SUCCEEDBACK event reaches ExtractSucceedBack,
 * which either tweens the pointer through ExtractBack or, with a checkbox selected, snaps it and
 * shows results at once. The tween, _curRewardIdx and the "CrazyRoll" input lock are shared by
 * ExtractBack and OnDisable, which finishes a spin that is interrupted.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using System;
using Proto;
using System.Text;
using System.Linq;
using Game;

/// <summary>
/// Milestone buttons are kept in _nodeBtns, keyed by the total draw count each one needs, and are
/// placed along _nodeBar using _unintWidth pixels per draw.
/// </summary>
public class GodMoonView : UIPanelBase {
    #region Base
    /// <summary>
    /// Filled in table order, so index 0 is the slot-1 config, which also supplies the
    /// activity-wide fields: daily limit, OpenType, descriptions, key item and quick purchase.
    /// </summary>
    private List<GodMoonMeta> _turnAwards = new List<GodMoonMeta>();     //轮盘配置数据
    /// <summary>
    /// Keyed by each node's Count (total draws needed), not by its ID.
    /// </summary>
    private Dictionary<int, GodMoonTotalMeta> _nodeAwards = new Dictionary<int, GodMoonTotalMeta>();    //进度条配置数据
    private MidGodMoonView _uiMid;
    /// <summary>
    /// Set for one second after each draw request so a second send can't follow at once.
    /// </summary>
    private bool isOpenCd = false;
    /// <summary>
    /// Non-null and not completed means the pointer is spinning; it is set back to null in
    /// OnComplete.
    /// </summary>
    private GTweener tw;
    private float _targetAngle;
    private List<GButton> awardbtnlist = new List<GButton>();   //获得奖励奖励列表
    /// <summary>
    /// Zero-based slot of the latest result, kept so OnDisable can snap the pointer to it.
    /// </summary>
    private int _curRewardIdx = 0;
    private Dictionary<int, GButton> _nodeBtns = new Dictionary<int, GButton>();
    #endregion
    //初始化面板控件变量
    public override void OnInitUIMid() {
        _uiMid = new MidGodMoonView(view);
    }

    public override void OnCreate(object obj = null) {
        // The highlight stays hidden until a result lands.
        _uiMid.select.visible = false;
        _uiMid.btnGoRecharge.onClick.Add(OnClickGoRecharge);
        _uiMid.checkbox.selected = false;
        _uiMid.slcheckbox.selected = false;
        _uiMid.chou.onClick.Add(Extract);
        _uiMid.pointer.rotation = 180;
        _uiMid.loader_item.onClick.Add(OnClickLoaderItem);
        _uiMid.helptip.onClick.Add(ShowHelpTip);
        _uiMid.gotype.selectedIndex = 0;

        // Ten slot buttons, award1 to award10, one for each 36° sector of the wheel.
        for (int i = 1; i <= 10; i++) {
            string awardname = string.Format("award{0}", i);
            awardbtnlist.Add(view.GetChild(awardname).asButton);
        }

        InitMoneyBar(_uiMid.comMoneyBar, null);

        // Must be set before OnShow, because OnShowTurntableAward writes _nodeBar.value and adds
        // node buttons to it.
        _nodeBar = _uiMid.comBar.GetChild("nodebar").asProgress;
    }

    private void OnClickGoRecharge() {
        // Recharge and Consume open store tab 2 and Item opens tab 1; any other type does nothing.
        CarnivalOpenType type = Singleton<RechargeModule>.Instance.GetOpenType();
        switch (type) {
            case CarnivalOpenType.Recharge:
            case CarnivalOpenType.Consume:
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 2);
                break;
            case CarnivalOpenType.Item:
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 1);
                break;
        }
    }

    public override void OnShow(object obj = null) {
        Singleton<RechargeModule>.Instance.RefNeedItemNum();
        // Loads _turnAwards, which the checks below and every later click handler read.
        OnShowTurntableAward();

        if (Singleton<RechargeModule>.Instance.GetOpenType() == CarnivalOpenType.Recharge ||
            Singleton<RechargeModule>.Instance.GetOpenType() == CarnivalOpenType.Consume) {
            _uiMid.gotype.selectedIndex = 0;
        } else {
            _uiMid.gotype.selectedIndex = 1;
        }
        // Slot 1 of the current activity, found with the same ConvertId mapping that Settlement
        // uses for server reward indices.
        int metaId = GodMoonDao.ConvertId(Singleton<RechargeModule>.Instance.GetGodMoonActId(), 1);
        GodMoonMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GodMoonDB, metaId) as GodMoonMeta;
        ItemMeta itemCfg = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, meta.ItemDisplay) as ItemMeta;
        _uiMid.loader_item.url = meta.PictureDisplay;
        _uiMid.text_item_name.text = itemCfg.Name;

    }
    private void Extract() {
        // Clicks are ignored while the pointer is still turning.
        if (tw != null && !tw.completed) {
            return;
        }

        int extractType = 0;
        // Ten-draw mode (type 2) needs a weekly draw count of at least 10 unless the activity is
        // Item-type; otherwise a tip is shown and nothing is sent.
        if (_uiMid.slcheckbox.selected) {
            if (Singleton<RechargeModule>.Instance.GetWeekExtractNum() < 10 && _turnAwards[0].OpenType!=CarnivalOpenType.Item) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CarnivalView_1"));
                return;
            }
            extractType = 2;
        } else {
            extractType = 1;
        }

        _uiMid.select.visible = false;

        if (!isOpenCd) {
            // A false result means a purchase prompt was shown; its confirm callback sends the
            // draw itself, so nothing more happens here.
            if (!CheckNunItem(extractType)) {
                return;
                
            }

            Singleton<RechargeModule>.Instance.SendWeekExtract(extractType);
            isOpenCd = true;
            Singleton<TimeManager>.Instance.DelayDoByTime(1f, () => { isOpenCd = false; });
        } else {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CarnivalView_3"));
        }

    }

    private bool CheckNunItem(int type) {
        // Type 2 draws ten times and needs ten keys; any other type needs one.
        int needNum = type == 2 ? 10 : 1;
        GodMoonMeta meta = _turnAwards[0];
        // The key item id is the field before the first ':' in GetCountType.
        int itemId = int.Parse(meta.GetCountType.Split(":")[0]);
        int itemNum = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId);
        if (itemNum >= needNum) {
            return true;
        }

        ShoppingMeta shopCfg = Singleton<DaoManager>.Instance.Query(DBName.ShoppingDB, meta.QuickPurchase) as ShoppingMeta;
        int price = shopCfg.OriginalPrice.itemCount;
        // Only the shortfall is bought. For example, with 3 keys and 10 needed, 7 are bought and
        // the prompt shows 7 times the unit price.
        int yuanbaoNum = needNum - itemNum;
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Store_7", yuanbaoNum * price), () => {
            // The currency balance is checked again when the player confirms, because it may have
            // changed while the prompt was open.
            if (Singleton<ItemModel>.Instance.GetItemCount(shopCfg.OriginalPrice.itemId) < yuanbaoNum * price) {
                ItemMeta yuanbaoCfg = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, shopCfg.OriginalPrice.itemId) as ItemMeta;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_NotEnough", yuanbaoCfg.Name));
            } else {
                Singleton<StoreModule>.Instance.SendBuyMallItem(meta.QuickPurchase, yuanbaoNum, shopCfg.OriginalPrice.itemId, shopCfg.Award.itemId);
                // The draw is sent 0.3 s after the purchase request, with the same one-second
                // cooldown that Extract applies.
                Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () => {
                    Singleton<RechargeModule>.Instance.SendWeekExtract(type);
                    isOpenCd = true;
                    Singleton<TimeManager>.Instance.DelayDoByTime(1f, () => { isOpenCd = false; });
                });
            }
        }, null, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel, "GodMoonBuyKeyItem"); ;

        // Returned whenever keys are short, whether or not the player later buys, so Extract never
        // sends a second request.
        return false;
    }
    // <Summary>
    // 帮助说明
    // </Summary>
    private void ShowHelpTip() {
        string tips = GetTipsStr();
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("", "", tips, "");
    }
    //计算概率,获得显示格式
    private string GetTipsStr() {
        StringBuilder stri = new StringBuilder();
        stri.AppendLine(LanguageManager.Get("GodMoonText_1"));
        decimal allPro = 0;
        for (int i = 0; i < _turnAwards.Count; i++) {
            GodMoonMeta meta = _turnAwards[i];
            string[] Reward_str = meta.Reward.Split(':');
            ItemMeta itemCfg = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, int.Parse(Reward_str[0])) as ItemMeta;
            // Probability is stored in ten-thousandths and shown as a percent rounded to two
            // places; 1250 becomes 12.50.
            decimal probabilityNum = System.Math.Round((decimal)int.Parse(meta.Probability) / 10000 * 100, 2);
            if (i == _turnAwards.Count - 1) {
                // The last slot takes whatever remains of 100, so the listed lines sum exactly.
                // Three slots of 3333 show 33.33, 33.33 and 33.34.
                probabilityNum = 100 - allPro;
            }
            allPro += probabilityNum;
            stri.AppendLine(LanguageManager.GetFormat("GodMoonText_2", itemCfg.Name, Reward_str[1], probabilityNum.ToString()));
        }
        return stri.ToString();
    }
    //显示物品详情
    private void OnClickLoaderItem() {
        GodMoonMeta meta = _turnAwards[0];
        Singleton<ToolManager>.Instance.ShowItemTip(meta.ItemDisplay);
    }

    //显示进度条列表
    private void ShowJdList() {
        // Node buttons are created only by UpdateNodeBtns, so nothing is drawn before that.
        if (_nodeBtns.Count == 0) return;
        foreach (var item in _nodeBtns) {
            var btn = item.Value;
            var itemCfg = _nodeAwards[item.Key];
            btn.title = itemCfg.Count.ToString();
            var reward = itemCfg.Reward.Split(':');
            btn.GetChild("icon").asLabel.icon = Singleton<ToolManager>.Instance.GetItemIconById(int.Parse(reward[0]));
            btn.GetChild("txtCount").asTextField.text = reward[1];
            long count = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
            string awardCounts = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TotalRewardInfoV2);
            int awardCount = itemCfg.Count;
            // The position scales with the node's required count. With 9 px per draw, a node at 50
            // draws sits at x 450.
            float x = _unintWidth * awardCount;
            btn.SetXY(x, -60);
            int id = itemCfg.ID;
            if (count >= awardCount) {
                bool isExtract = false;
                // The claimed list is a ';'-separated list of node IDs, and it is parsed only when
                // it is non-empty.
                if (!string.IsNullOrEmpty(awardCounts)) {
                    string[] claimedIds = awardCounts.Split(';');
                    foreach (var claimedId in claimedIds) {
                        if (int.Parse(claimedId) == id) {
                            isExtract = true;
                            break;
                        }
                    }
                }
                if (!isExtract) {
                    // ctState index 0 means not reached, 1 reached and claimed, 2 reached and not
                    // yet claimed.
                    btn.GetController("ctState").selectedIndex = 2;
                } else {
                    btn.GetController("ctState").selectedIndex = 1;
                }
            } else {
                btn.GetController("ctState").selectedIndex = 0;
            }

            // Set replaces the previous handler, so repeated refreshes don't stack clicks; the
            // handler receives the Count key.
            btn.onClick.Set(() => OnClickAwardItem(item.Key));
        }
    }
    //点击奖励
    private void OnClickAwardItem(int index) {
        long count = 0;
        string awardCounts = "";
        if (Singleton<HeroModel>.Instance.heroData != null) {
            count = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
            awardCounts = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TotalRewardInfoV2);
        }
        GodMoonTotalMeta itemCfg = _nodeAwards[index];
        int awardCount = itemCfg.Count;
        int id = itemCfg.ID;
        if (count >= awardCount) {
            bool isExtract = false;
            string[] claimedIds = awardCounts.Split(';');
            foreach (var claimedId in claimedIds) {
                // Ids are compared as strings, so an empty claimed list, which splits to one empty
                // entry, never matches and needs no guard.
                if (claimedId == id.ToString()) {
                    isExtract = true;
                    break;
                }
            }
            if (!isExtract) {
                Singleton<RechargeModule>.Instance.SendNodeWeekExtract(id);
                return;
            }
        }

        Singleton<ToolManager>.Instance.ShowItemTip(int.Parse(itemCfg.Reward.Split(':')[0]));
    }
    //派发了事件监听轮盘开始转动
    private void ExtractBack(int awardindex, bool isshow = false) {
        _uiMid.select.visible = false;
        // The server index is 1-based, while slots and rotations are 0-based.
        awardindex -= 1;

        _curRewardIdx = awardindex;

        // isshow snaps the pointer and highlight with no animation; the callers that pass it run
        // Settlement themselves.
        if (isshow) {
            _uiMid.select.rotation = awardindex * 36;
            _uiMid.select.visible = true;
            _uiMid.pointer.rotation = awardindex * 36;
        } else {
            int fullTurns = 8;
            int jitter = UnityEngine.Random.Range(-15, 15);
            // Eight full turns plus the slot angle plus a jitter. Slots are 36° apart (10 slots), so
            // reward 3 gives index 2 and 8*360 + 72 + r = 2952 + r, where r is from -15 to 14
            // because the int Range excludes its max.
            _targetAngle = fullTurns * 360 + awardindex * 36 + jitter;
            // While a spin is running, a new result only updates _curRewardIdx and _targetAngle. No
            // second tween starts.
            if (tw != null && !tw.completed) {
                return;
            }
            // Starting from rotation % 360 keeps the tween within one turn of the current pointer,
            // so the eight extra turns are always visible.
            tw = GTween.To((_uiMid.pointer.rotation % 360), _targetAngle, 7f);
            tw.SetEase(EaseType.CubicInOut);
            // Input is locked under the "CrazyRoll" key, timing out after 1 s. OnComplete releases
            // it, or OnDisable when the panel closes mid-spin.
            MonoSingleton<UIMgr>.Instance.ShowUILockMask("CrazyRoll", 1);
            tw.OnUpdate(() => {
                // Rotation follows the tween value, truncated to a whole degree, plus 0.1.
                _uiMid.pointer.rotation = (int)tw.value.d + 0.1f;
            });

            //处理动画完成后的逻辑
            tw.OnComplete(() => {
                MonoSingleton<UIMgr>.Instance.HideUILockMask("CrazyRoll");
                _uiMid.select.rotation = awardindex * 36;
                _uiMid.select.visible = true;
                // Cleared before Settlement so the next Extract is accepted.
                tw = null;
                Settlement();
            });
        }
    }

    private void ExtractSucceedBack(object obj = null) {
        //在弹结算框，转指向到结算框上的物品。
        long daycount = Singleton<RechargeModule>.Instance.GetWeekTurnTableDayTimes();
        // Refreshes the daily "done/limit" text with the updated day count.
        _uiMid.allnum.text = string.Format("{0}/{1} {2}", daycount, _dayCountLimit, LanguageManager.Get("CarnivalView_2"));

        long count = 0;
        if (Singleton<HeroModel>.Instance.heroData != null) {
            count = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        }
        _uiMid.nodenum.text = count.ToString();
        _nodeBar.value = count;

        List<NetCmd.WeedendTurnReq> awards = Singleton<RechargeModule>.Instance.GetWeekExtractAward();
        int awardId = 0;
        // Only the last award is kept, so after a ten-draw the pointer shows the final slot while
        // Settlement lists every reward.
        foreach (NetCmd.WeedendTurnReq unit in awards) {
            awardId = unit.Reward;
        }

        // With either checkbox selected the rewards appear at once and the pointer snaps;
        // otherwise they appear when the spin's OnComplete runs.
        if (_uiMid.slcheckbox.selected) {
            Settlement();
            ExtractBack(awardId, true);
        } else {
            if (_uiMid.checkbox.selected) {
                Settlement();
                ExtractBack(awardId, true);
            } else {
                ExtractBack(awardId);
            }
        }
    }

    private void Settlement() {   //结算
        List<NetCmd.WeedendTurnReq> extractRewards = Singleton<RechargeModule>.Instance.GetWeekExtractAward();
        List<ItemInfo> itemList = new List<ItemInfo>();
        int actId = Singleton<RechargeModule>.Instance.GetGodMoonActId();
        foreach (NetCmd.WeedendTurnReq item in extractRewards) {
            // Each server reward index is mapped to its slot config; indices with no config are
            // skipped, and the rest are shown in one popup.
            int metaId = GodMoonDao.ConvertId(actId, item.Reward);
            GodMoonMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GodMoonDB, metaId) as GodMoonMeta;
            if (meta != null) {
                ItemInfo info = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(meta.Reward);
                itemList.Add(info);
            }
        }

        Singleton<ToolManager>.Instance.ShowItemReward(itemList);
    }

    public override void OnUpdate() {
        int endSec = Singleton<RechargeModule>.Instance.GetWeekExtractCloseTime();
        int curSec = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        int time = endSec - curSec;
        // Runs every frame; once the close time has passed, the countdown is replaced with the
        // ended text.
        if (time > 0) {
            _uiMid.labTime.text = Singleton<TimeManager>.Instance.GetCountdownTime(endSec, false, true);
        } else {
            _uiMid.labTime.text = LanguageManager.Get("LimitAddUpRechargeView_1");
        }

    }
    //添加监听
    public override void OnAddUIListener() {
        // These must match the removals below, or a hidden panel would keep handling draw results.
        AddListener(UIEventType.WEEK_EXTRACT_SUCCEEDBACK, ExtractSucceedBack);
        AddListener(UIEventType.WEEK_EXTRACT_NOEDRED, Refresh);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.WEEK_EXTRACT_SUCCEEDBACK, ExtractSucceedBack);
        RemoveListener(UIEventType.WEEK_EXTRACT_NOEDRED, Refresh);
    }

    //刷新
    private void Refresh(object obj = null) {
        // Rebuilds both configs and the milestone layout after a claim or a red-dot change.
        OnShowTurntableAward();
        UpdateNodeBtns();
    }

    private void OnShowTurntableAward() {
        _turnAwards.Clear();

        int actId = Singleton<RechargeModule>.Instance.GetGodMoonActId();
        var itemCfgs = Singleton<DaoManager>.Instance.QueryAll(DBName.GodMoonDB);
        // Only configs whose ActID matches the current activity are kept, in table order.
        for (int i = 0; i < itemCfgs.Count; i++) {
            GodMoonMeta itemCfg = itemCfgs[i] as GodMoonMeta;
            if (itemCfg.ActID == actId) {
                _turnAwards.Add(itemCfg);
            }
        }
        GodMoonMeta meta = _turnAwards[0];
        _dayCountLimit = meta.Count;
        long daycount = Singleton<RechargeModule>.Instance.GetWeekTurnTableDayTimes();
        _uiMid.allnum.text = string.Format("{0}/{1} {2}", daycount, _dayCountLimit, LanguageManager.Get("CarnivalView_2"));

        // The key and diamond money bar is shown only for Item-type activities.
        _uiMid.comMoneyBar.visible = meta.OpenType == CarnivalOpenType.Item;
        if (_uiMid.comMoneyBar.visible) {
            moneyBar.SetMoneyTypes(Constant.MoneyType.GodMoonKey, Constant.MoneyType.Diamond);
        }

        long count = 0;
        if (Singleton<HeroModel>.Instance.heroData != null) {
            count = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        }
        _uiMid.nodenum.text = count.ToString();
        _nodeBar.value = count;

        if (_turnAwards.Count > 0) {
            switch (meta.OpenType) {
                case CarnivalOpenType.Recharge:
                    // Only the text before the first '|' is shown, and the description field used
                    // depends on OpenType.
                    _uiMid.des.text = meta.Des.Split('|')[0];
                    break;
                case CarnivalOpenType.Consume:
                    _uiMid.des.text = meta.Des1.Split('|')[0];
                    break;
                case CarnivalOpenType.Item:
                    _uiMid.des.text = meta.Des2.Split('|')[0];
                    break;
            }

            _uiMid.awardlist.visible = true;
            for (int j = 0; j < awardbtnlist.Count; j++) {
                // Buttons past the number of configured slots are left unchanged.
                if (j < _turnAwards.Count) {
                    string[] reward = _turnAwards[j].Reward.Split(':');
                    int itemid = int.Parse(reward[0]);
                    int itemnum = int.Parse(reward[1]);
                    awardbtnlist[j].icon = Singleton<ToolManager>.Instance.GetItemIconById(itemid);
                    awardbtnlist[j].title = itemnum.ToString();
                    // itemid is declared inside the loop, so each handler captures its own slot's
                    // item.
                    awardbtnlist[j].onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(itemid); });
                }
            }
        } else {
            _uiMid.awardlist.visible = false;
        }

        _nodeAwards.Clear();
        var nodeCfgs = Singleton<DaoManager>.Instance.QueryAll(DBName.GodMoonTotalDB);
        int curCount = 0;
        for (int i = 0; i < nodeCfgs.Count; i++) {
            GodMoonTotalMeta nodeCfg = nodeCfgs[i] as GodMoonTotalMeta;
            if (nodeCfg.ActID == actId) {
                // Dictionary.Add throws if two nodes of one activity share a Count.
                _nodeAwards.Add(nodeCfg.Count, nodeCfg);
                // A node with Show 0 sets the count that spans the full bar; if there are several,
                // the last one in table order wins.
                if (nodeCfg.Show == 0) {
                    curCount = nodeCfg.Count;
                }
            }
        }

        // 900 px covers curCount draws; a curCount of 100 gives 9 px per draw.
        _unintWidth = 900f / curCount;
        UpdateNodeBtns();

        ShowJdList();
    }

    private void UpdateNodeBtns() {
        long count = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        foreach (GodMoonTotalMeta node in _nodeAwards.Values) {
            // Show works as the total-count threshold at which a node appears; nodes below it are
            // hidden if they already exist.
            if (node.Show <= count) {
                InitNodeBtns(node.Count); ;
                // Ends as the Count of the last revealed node enumerated, and keeps its previous
                // value when none are revealed.
                _curMaxCount = node.Count;
            } else if (_nodeBtns.ContainsKey(node.Count)) {
                _nodeBtns[node.Count].visible = false;
            }
        }
        // The bar's width and max follow the furthest revealed node plus 80 px, so the value
        // (total count) fills in proportion. At 9 px and 60 draws the width is 620.
        _nodeBar.width = _unintWidth * _curMaxCount + 80;
        _nodeBar.max = _curMaxCount;
        ShowJdList();
        var scroll = _uiMid.comBar.scrollPane;
        var contentWidth = scroll.contentWidth;
        // Before layout the content width can be 0, so the bar width is used instead; the scroll
        // then moves to the right end.
        if (contentWidth == 0) contentWidth = _nodeBar.width;
        scroll.posX = contentWidth - scroll.viewWidth;
    }

    private void InitNodeBtns(int key) {
        if (_nodeBtns.ContainsKey(key)) {
            _nodeBtns[key].visible = true;
        } else {
            // New buttons are children of _nodeBar, so the SetXY call in ShowJdList positions them
            // relative to the bar.
            GButton btn = UIPackage.CreateObject("GodMoon", "nodeItem").asButton;
            btn.visible = true;
            _nodeBar.AddChild(btn);
            _nodeBtns.Add(key, btn);
        }
    }
    private int _dayCountLimit;
    private float _unintWidth;
    private GProgressBar _nodeBar;
    private int _curMaxCount;

    public override void OnDisable() {
        // tw is null after OnComplete, so this runs only when the panel closes during a spin.
        if (tw != null) {
            tw.Kill(false);
            tw = null;

            // Kill(false) skips OnComplete, so the pointer is snapped to the result slot, the lock
            // released and the rewards shown here instead.
            _uiMid.pointer.rotation = _curRewardIdx * 36;
            MonoSingleton<UIMgr>.Instance.HideUILockMask("CrazyRoll");
            Settlement();
        }
    }
}
