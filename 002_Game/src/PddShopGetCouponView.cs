/*
 * Runs an eight-sector coupon turntable. It shows today's recharge progress and tip lines, puts
 * one coupon icon on each award button, and spins a pointer to the awarded sector. Extract sends
 * the spin request after checking remaining turns and a short cooldown. The server result arrives
 * as an OnPddTurnTableUpdate event, whose coupon id is mapped to a sector index, animated by
 * ExtractBack and then handed to the reward panel. Reward table lookups key on the activity's
 * turntable id and a recharge amount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FairyGUI;
using UnityEngine;

public class PddShopGetCouponView : UIPanelBase
{
    private MidPddShopGetCouponView _uiMid;
    private bool isOpenCd = false;
    
    private List<string> _desList = new List<string>(); //优惠券展示文本
    /// <summary>
    /// Reward entries in sector order: entry i is drawn on _awardBtnList[i] and sits at i*45
    /// degrees on the wheel.
    /// </summary>
    private List<CouponProbability> _rewards = new List<CouponProbability>();
    /// <summary>
    /// Filled from children award1 to award8 in that order, so button index matches sector index.
    /// </summary>
    private List<GButton> _awardBtnList = new List<GButton>();
    /// <summary>
    /// Current spin tween; non-null and not completed means a spin is in progress, and both Extract
    /// and ExtractBack refuse to start another then.
    /// </summary>
    private GTweener tw;
    private float anglenum;
    private int _curRewardIdx;

    public override void OnInitUIMid()
    {
        _uiMid = new MidPddShopGetCouponView(view);
    }
    
    public override void OnCreate(object obj = null)
    {
        InitBackImg(_uiMid.imgBG,"UI/AABigPic/pddShop_bg.png");
        InitBackImg(_uiMid.imgRole,"UI/AABigPic/pddShopRole.png");
        InitMaskLayer();
        _uiMid.chou.onClick.Add(Extract);
        _uiMid.listDes.itemRenderer = OnDesItemRender;
        for (int i = 1; i <= 8; i++)
        {
            var childName = "award" + i.ToString();
            var child = view.GetChild(childName);
            _awardBtnList.Add(child.asButton);
        }
        _uiMid.btnRecharge.onClick.Set(() =>
        {
            //打开充值界面
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 2, true);
        });
        _uiMid.btnClose.onClick.Set(() =>
        {
            Hide();
            // Closing returns to the shop panel.
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PddShopView, 0, false);
        });
        _uiMid.btnTip.onClick.Set(OnClickTip);
    }
    private void OnClickTip()
    {
        var str = GetTipsStr();
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("", "", str);
    }

    private string GetTipsStr()
    {
        var sb = new StringBuilder();
        sb.AppendLine(LanguageManager.Get("GodMoonText_1"));
        double chance = 0;
        var totalMony = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);//总充值
        var metaPdd = Singleton<DaoManager>.Instance.Query(DBName.PDDDB, Singleton<PddShopModel>.Instance.ActId) as PDDMeta;
        var metaTurnCoupon = Singleton<DaoManager>.Instance.Query(DBName.PDDCouponTurnDB, 
            new GameData()
            {
                ["TurntableId"] = metaPdd.TurntableId,
                ["Recharge"] = (int)totalMony,
            }) as PDDCouponTurnMeta;
        for (int j = 0 ; j < metaTurnCoupon.ItemProbabilities.Count; j++)
        {
            var prob = metaTurnCoupon.ItemProbabilities[j];
            var metaCoupon = Singleton<DaoManager>.Instance.Query(DBName.PDDCouponDB, prob.couponId) as PDDCouponMeta;
            // Weight as a percentage rounded to two places, e.g. weight 1 of total 3 gives 33.33.
            var p = System.Math.Round(prob.probability / (double)metaTurnCoupon.TotalProbability*100, 2);
            // The last entry takes whatever remains of 100, so shown values sum to 100: with three
            // equal weights it prints 33.33, 33.33 and 33.34.
            if (j == metaTurnCoupon.ItemProbabilities.Count - 1)
            {
                p = 100 - chance;
            }
            chance += p;
            sb.AppendLine(LanguageManager.GetFormat("PddShop_14", metaCoupon.Name, p));
        }

        return sb.ToString();
    }

    private void OnDesItemRender(int index, GObject item)
    {
        var label = item as GLabel;
        label.text = _desList[index];
    }

    public override void OnShow(object obj = null)
    {
        UpdateUI();
        UpdateBoxShow();
        UpdateTurnNum();
    }
    private void UpdateUI()
    {
        var todayRechargeNum = Singleton<PddShopModel>.Instance.GetTodayRechargeNum();

        _uiMid.textDailyRechargeNum.text = GlobalVar.MONEY_SYMBOL + todayRechargeNum;
        var metaPdd = Singleton<DaoManager>.Instance.Query(DBName.PDDDB, Singleton<PddShopModel>.Instance.ActId) as PDDMeta;
        var finishTurn = true;//表示达到最大金额
        // Finds the first recharge threshold above today's amount and shows the gap: with
        // thresholds 100 and 300 and 150 recharged today, it shows 150 more.
        for (int i = 0; i < metaPdd.RechargeNum.Count; i++)
        {
            if (todayRechargeNum < metaPdd.RechargeNum[i])
            {
                finishTurn = false;
                _uiMid.txtNextNeed.text = LanguageManager.GetFormat("PddShop_6", metaPdd.RechargeNum[i] - todayRechargeNum);
                break;
            }
        }
        // No threshold left above today's amount, so the top tier is reached and the tip line is
        // emptied.
        if (finishTurn)
        {
            _uiMid.txtNextNeed.text = LanguageManager.Get("PddShop_12");
            _uiMid.txtTip.text = "";   //如果达到最大状态，修改提示语
        }
        else
        {
            _uiMid.txtTip.text = LanguageManager.Get("PddShop_13");
        }
        var meta = Singleton<DaoManager>.Instance.Query(DBName.PDDCouponTurnDB,
            new GameData()
            {
                ["TurntableId"] = metaPdd.TurntableId,
                ["Recharge"] = (int)todayRechargeNum,
            }) as PDDCouponTurnMeta;
        // The tier's tip text holds several lines joined by '|', one list row per part.
        _desList = meta.PddCouponTips.Split('|').ToList();
        _uiMid.listDes.numItems = _desList.Count;
    }


    /// <summary>
    /// 点击抽奖
    /// </summary>
    private void Extract()
    {
        //点击抽奖动画
        if(tw != null && !tw.completed){
            return;
        }
        // Hides the previous result marker as soon as a new draw is attempted.
        _uiMid.select.visible = false;
        if (isOpenCd == false)
        {
            // With no turns left it only shows an error tip and sends nothing.
            if (Singleton<PddShopModel>.Instance.RemainTurnNum == 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PddShopErr_10900");
                return;
            }
                Singleton<PddShopModule>.Instance.SendTurntable();
                isOpenCd = true;
                // Blocks repeat requests until the delayed callback clears the flag after a delay
                // of 1 through TimeManager.
                Singleton<TimeManager>.Instance.DelayDoByTime(1, () => { isOpenCd = false; });
            
        }
        else
        {
            // A click during the cooldown shows a tip instead of sending.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CarnivalView_3"));
        }
    }

    /// <summary>
    /// 抽奖返回
    /// </summary>
    private void ExtractBack(int awardindex, bool isshow = false, uint couponId = 0)
    {
        _uiMid.select.visible = false;
        // Display-only path: puts the marker and pointer on the sector with no animation.
        if (isshow)
        {
            _uiMid.select.rotation =awardindex * 45;
            _uiMid.select.visible = true;
            _uiMid.pointer.rotation = awardindex * 45;
            return;
        }

        var awardlength = 8; //大转盘有8个奖励
        // Random.Range on ints excludes the upper bound, so the offset is from -22 to 21 degrees,
        // inside half of a 45-degree sector, and the pointer stays within the awarded sector.
        var offsetangle = Random.Range(-22, 22); //随机浮动22度
        // Eight full turns plus the sector angle plus jitter: sector 3 with offset 10 gives 2880 +
        // 135 + 10 = 3025 degrees.
        anglenum = awardlength * 360 + awardindex * 45 + offsetangle;

        if (tw != null && !tw.completed)
        {
            return;
        }

        // Starts from the current rotation reduced below 360 so each spin travels the full extra
        // turns, eased over 7 seconds.
        tw = GTween.To(_uiMid.pointer.rotation%360, anglenum, 7);
        tw.SetEase(EaseType.CubicInOut);
        // The lock mask blocks input during the spin; the hide call in OnComplete must use the
        // same "CrazyRoll" key.
        MonoSingleton<UIMgr>.Instance.ShowUILockMask("CrazyRoll");
        tw.OnUpdate(() =>
        {
            _uiMid.pointer.rotation = (int)tw.value.d + 0.1f;
        });
        tw.OnComplete(() =>
        {
            MonoSingleton<UIMgr>.Instance.HideUILockMask("CrazyRoll");
            _uiMid.select.rotation = awardindex * 45;
            _uiMid.select.visible = true;
            // Clearing the tween lets the next Extract through before the reward panel opens.
            tw = null;
            Settlement(couponId); //打开结算界面
        });
    }

    /// <summary>
    /// 打开结算界面
    /// </summary>
    private void Settlement(uint couponId)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PddShopTurnRewardView, 0, false, couponId);
    }
    private void OnTurnTableUpdate(object obj)
    {
        var couponId = (uint)obj;
        // A zero coupon id carries no result, so no spin starts and the turn count is not
        // refreshed.
        if (couponId == 0)
        {
            return;
        }
        _curRewardIdx = GetRewardIndex((int)couponId);
        ExtractBack(_curRewardIdx, false, couponId);
        UpdateTurnNum();
    }
    private int GetRewardIndex(int couponId)
    {
        // An id not found among the rewards falls back to sector 0.
        int rewardIdx = 0;
        for (int i  = 0; i < _rewards.Count; i++)
        {
            if (_rewards[i].couponId == couponId)
            {
                rewardIdx = i;
                break;
            }
        }

        return rewardIdx;
    }
    private void UpdateBoxShow()
    {
        var metaPdd = Singleton<DaoManager>.Instance.Query(DBName.PDDDB, Singleton<PddShopModel>.Instance.ActId) as PDDMeta;
        var gd = new GameData()
        {
            ["TurntableId"] = metaPdd.TurntableId,
            ["Recharge"] = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB),//截至目前充值
        };
        var metaTurnCoupon = Singleton<DaoManager>.Instance.Query(DBName.PDDCouponTurnDB, gd) as PDDCouponTurnMeta;
        // The table is chosen by total recharge, the same key GetTipsStr uses, so the icons match
        // the listed chances.
        _rewards = metaTurnCoupon.ItemProbabilities;
        // Reads one entry per award button, so the reward list must have at least as many entries
        // as the eight buttons.
        for (int i = 0; i < _awardBtnList.Count; i++)
        {
             var metaCoupon = Singleton<DaoManager>.Instance.Query(DBName.PDDCouponDB, _rewards[i].couponId) as PDDCouponMeta;
             _awardBtnList[i].icon = metaCoupon.Icon;
        }
    }

    private void UpdateTurnNum()
    {
        // Picks one of two colour values for the format string, depending on whether any turns
        // remain.
        var col = Singleton<PddShopModel>.Instance.RemainTurnNum > 0 ? "628d3e" : "a73939";
        _uiMid.txtRemainTimes.text = LanguageManager.GetFormat("PddShop_11", col ,Singleton<PddShopModel>.Instance.RemainTurnNum);
        // The draw button's red point shows while the remaining turn count is not zero.
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.chou, Singleton<PddShopModel>.Instance.RemainTurnNum != 0, 30, 0);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnPddTurnTableUpdate, OnTurnTableUpdate);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnPddTurnTableUpdate, OnTurnTableUpdate);
    }
}
