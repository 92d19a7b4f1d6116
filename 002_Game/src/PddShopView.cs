/*
 * Runs a two-tab shop in which every goods row has a quantity picker, and keeps a running count,
 * total price and best coupon discount for the picked goods. OnShow loads the rows, selects tab 0,
 * rebuilds the list, starts the end-of-activity countdown and fills the coupon strip. Picked
 * quantities live in _dicSelectedNum. They are wiped on each tab switch and on each shop info
 * update, and settlement passes them to the settlement panel. The two UI events refresh the
 * coupons, and the shop event also rebuilds the current tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;

public class PddShopView:UIPanelBase
{
    private MidPddShopView _uiMid;
    /// <summary>
    /// Holds the Voucher rows for the first tab, sorted by OrderID; _shopMetas2 holds the
    /// CouponMoney rows the same way. GoodsItemRender indexes whichever list matches _curShopType,
    /// so listGoods.numItems must come from that same list.
    /// </summary>
    private List<PDDShopMeta> _shopMetas1=new List<PDDShopMeta>();
    private List<PDDShopMeta> _shopMetas2=new List<PDDShopMeta>();

    private PddShopType _curShopType = PddShopType.Voucher;

    private Timer timer;
    
    /// <summary>
    /// Keyed by goods meta ID. An entry exists only while its picked count is above zero.
    /// </summary>
    private Dictionary<int,SelectedGoodsInfo> _dicSelectedNum=new Dictionary<int,SelectedGoodsInfo>();
    
    private List<PDDCouponMeta> _couponMetas=new List<PDDCouponMeta>();

	public override void OnInitUIMid()
    {
        _uiMid = new MidPddShopView(view);
	}
	
	public override void OnCreate(object obj=null)
	{
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _uiMid.ctType.onChanged.Set(OnSelectTypeChange);
        _uiMid.listGoods.itemRenderer = GoodsItemRender;
        _uiMid.listCoupon.itemRenderer = CouponItemRender;
        _uiMid.btnSettlement.onClick.Set(OnClickSettlement);
        _uiMid.btnGetCoupon.onClick.Set(OnClickGetCoupon);

        InitMoneyBar(_uiMid.moneyBar, new [] {Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond});
        
        // Ties the red dot for the coupon view to the get-coupon button; OnDestroy removes this
        // bind before the base teardown.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnGetCoupon, (int)SystemRedId.PddShopCouponView);
	}

   public override void OnDestroy()
   {
       Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnGetCoupon);
       base.OnDestroy();
   }

    private void OnClickGetCoupon(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PddShopGetCouponView);
    }

    private void OnClickSettlement(EventContext context)
    {
        // With nothing picked, only a tip is shown and no settlement panel opens.
        if (_dicSelectedNum.Count==0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PddShop_5");
            return;
        }

        // Sends the current tab's currency type together with a list of the picked entries.
        PddShopSettleMentParam param=new PddShopSettleMentParam()
        {
            shopType = _curShopType, selectedGoodsList=_dicSelectedNum.Values.ToList()
        };
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PddShopSettleMentView, 0, false, param);
    }

    private void CouponItemRender(int index, GObject item)
    {
        // Every coupon row is drawn non-touchable, with its ctCanUse controller always on page 0.
        PDDCouponMeta meta = _couponMetas[index];
        (item as GButton).touchable = false;
        GButton btnItem = item as GButton;
        Controller ctCanUse = btnItem.GetController("ctCanUse");
        btnItem.icon = meta.Icon;
        ctCanUse.selectedIndex = 0;
    }

    private void GoodsItemRender(int index, GObject item)
    {
        // The row index comes from listGoods, whose numItems was set from the list of the current
        // tab.
        PDDShopMeta meta = _curShopType == PddShopType.Voucher ? _shopMetas1[index] : _shopMetas2[index];
        GComponent com = item as GComponent;
        GTextField txtLimitNum = com.GetChild("labLimitCount").asTextField;
        CommonItemCom itemCom = com.GetChild("itemCom") as CommonItemCom;
        CommonScrollingTextCom txtName = com.GetChild("labName") as CommonScrollingTextCom;
        Controller moneyType = com.GetController("ctMoney");
        GTextField txtMoney = com.GetChild("txtPrize").asTextField;
        GComponent comNumCtrl = com.GetChild("comNum") as GComponent;

        string name = Singleton<ToolManager>.Instance.GetItemNameById(meta.OrdinaryRewards.itemId);
        txtName.SetData(name);

        // A new number control is built on each render. Its callback closes over this row's meta:
        // a count above zero adds or updates the entry, zero or less removes it, and the totals
        // are then recomputed.
        CommonNumberControlCom2 comNum = new CommonNumberControlCom2(comNumCtrl,
            (int count) =>
            {
                if (count>0)
                {
                    if (!_dicSelectedNum.ContainsKey(meta.ID))
                    {
                        _dicSelectedNum.Add(meta.ID,new SelectedGoodsInfo(){selectedNum=count, price = meta.Price, goodsId = meta.ID,
                            itemId = meta.OrdinaryRewards.itemId, goodsNum = meta.OrdinaryRewards.itemCount});
                    }
                    else
                    {
                        _dicSelectedNum[meta.ID].selectedNum = count;
                    }
                }
                else
                {
                    if (_dicSelectedNum.ContainsKey(meta.ID))
                    {
                        _dicSelectedNum.Remove(meta.ID);
                    }
                }

                OnSelectNumChange();
            });
        
        
        //判断道具还可以购买的次数
        int hasBuyed = Singleton<PddShopModel>.Instance.GetHasBuyNum(meta.ID);
        int limit = Singleton<PddShopModel>.Instance.GetLimitNum(meta.ID);
        // Example: limit 5 with 3 bought gives 2; with 7 bought, -2 is clamped to 0. A limit of
        // zero or less is treated as unlimited and capped at 9999.
        int curCanBuy = Math.Clamp((limit - hasBuyed), 0, Math.Max(limit, 0));
        if (limit <=0)
        {
            curCanBuy = 9999;
        }
        
        comNum.SetRange(curCanBuy);

        itemCom.SetData(meta.OrdinaryRewards);
        itemCom.AddClickShowTip();
        
        // The currency controller page is ShopType minus one.
        moneyType.selectedIndex = meta.ShopType - 1;
        txtMoney.text = meta.Price.ToString();

        if (limit > 0)
        {
            // The label key is "ShopLimit_" plus the row's State, formatted with the remaining
            // count and the limit. Unlimited rows show no label.
            txtLimitNum.text = LanguageManager.GetFormat("ShopLimit_" + meta.State,curCanBuy,limit);
        }
        else
        {
            txtLimitNum.text = "";
        }
    }

    private void OnSelectTypeChange(EventContext context)
    {
        // The tab index equals the shop type minus one, so selecting the tab that is already
        // active keeps the current picks.
        if (_uiMid.ctType.selectedIndex == (int)_curShopType - 1)
        {
            return;
        }

        OnSelectType();
    }

    private void OnSelectType()
    {
        // Picks are dropped because they were priced in the other tab's currency. Resetting
        // numItems re-renders the rows, which builds fresh number controls.
        _dicSelectedNum.Clear();
        _curShopType = _uiMid.ctType.selectedIndex == 0 ? PddShopType.Voucher : PddShopType.CouponMoney;
        if (_curShopType == PddShopType.Voucher)
        {
            _uiMid.listGoods.numItems = _shopMetas1.Count;
        }
        else
        {
            _uiMid.listGoods.numItems = _shopMetas2.Count;
        }
        OnSelectNumChange();
    }

    private void OnSelectNumChange()
    {
        // Example: 2 of a 10-price item plus 1 of a 30-price item gives a count of 3 and a price
        // of 50.
        int total = 0;
        int price = 0;
        foreach (SelectedGoodsInfo info in _dicSelectedNum.Values)
        {
            total += info.selectedNum;
            price += info.selectedNum * info.price;
        }
        
        _uiMid.txtSelectNum.text = LanguageManager.GetFormat("PddShop_1",total);
        _uiMid.txtTotalPrize.text = LanguageManager.GetFormat("PddShop_2", price,
            Singleton<PddShopModel>.Instance.GetMoneyName(_curShopType));
        
        //优惠券显示
        int couponPrice = Singleton<PddShopModel>.Instance.GetCouPonMostReducePrice(price);
        // A positive best reduction shows the discount text on page 0; otherwise page 1 hides it.
        if (couponPrice > 0)
        {
            _uiMid.ctUseCoupon.selectedIndex = 0;
            _uiMid.txtUseCoupon.text = LanguageManager.GetFormat("PddShop_7", couponPrice,
                Singleton<PddShopModel>.Instance.GetMoneyName(_curShopType));
        }
        else
        {
            _uiMid.ctUseCoupon.selectedIndex = 1;
        }
    }
    
	public override void OnShow(object obj=null)
	{
        InitMetas();
        // OnSelectType is called directly, so the list is built even when the tab was already on
        // index 0.
        _uiMid.ctType.selectedIndex = 0;
        OnSelectType();
        StartTimer();
        UpdateCoupon();
        // Forces the coupon hint hidden on open, overriding the page OnSelectNumChange just set.
        _uiMid.ctUseCoupon.selectedIndex = 1;
    }

    private void InitMetas()
    {
        _shopMetas1.Clear();
        _shopMetas2.Clear();
        
        // Keeps only rows of the current ShopId whose Level is at most the hero level and whose
        // SeasonRange contains the current season. Rows of any other ShopType are dropped.
        int shopId=Singleton<PddShopModel>.Instance.ShopId;
        List<PDDShopMeta> shopMetas = Singleton<DaoManager>.Instance.GetDao<PDDShopDao>(DBName.PDDShopDB).QueryByShopId(shopId);
        int curLv = Singleton<HeroModel>.Instance.GetLevel();
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        for (int i = 0; i < shopMetas.Count; i++)
        {
            PDDShopMeta meta = shopMetas[i];

            if (meta.Level<=curLv && meta.SeasonRange.Contains(curSeason))
            {
                if (meta.ShopType == (uint)PddShopType.Voucher)
                {
                    _shopMetas1.Add(meta);
                }
                else if (meta.ShopType == (uint)PddShopType.CouponMoney)
                {
                    _shopMetas2.Add(meta);
                }
            }
        }
        
        _shopMetas1.Sort((PDDShopMeta a,PDDShopMeta b)=>{ return a.OrderID.CompareTo(b.OrderID); } );
        _shopMetas2.Sort((PDDShopMeta a,PDDShopMeta b)=>{ return a.OrderID.CompareTo(b.OrderID); } );
    }

    private void StopTimer()
    {
        if (timer!=null)
        {
            timer.Stop();
            timer=null;
        }
    }

    private void StartTimer()
    {
        // Any running timer is stopped first, so repeated shows never leave two countdowns
        // running.
        StopTimer();
        timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
    }

    private void OnTimer(float left, bool isEnd)
    {
        // Once server time reaches ActEndTime, the timer stops and the label shows the ended text
        // instead of a countdown.
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt>=Singleton<PddShopModel>.Instance.ActEndTime)
        {
            StopTimer();
            _uiMid.txtTime.text = LanguageManager.Get("LimitAddUpRechargeView_1");
            return;
        }
        
        _uiMid.txtTime.text = LanguageManager.GetFormat("FestivalQksBox_4",
            Singleton<TimeManager>.Instance.GetCountdownTime(Singleton<PddShopModel>.Instance.ActEndTime, false, true));
    }

    private void UpdateCoupon(object obj = null)
    {
        _couponMetas = Singleton<PddShopModel>.Instance.GetCouponInfos();
        // With no coupons, only the controller switches to page 1; listCoupon.numItems is left as
        // it was.
        if (_couponMetas.Count>0)
        {
            _uiMid.ctHasCoupon.selectedIndex = 0;
            _uiMid.listCoupon.numItems = _couponMetas.Count;
        }
        else
        {
            _uiMid.ctHasCoupon.selectedIndex = 1;
        }
    }

    private void OnPddShopInfoUpdate(object obj = null)
    {
        // The shop rows are not reloaded here; the current tab is only rebuilt, which also clears
        // the picks.
        UpdateCoupon();
        OnSelectType();
    }
    
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnPddTurnTableUpdate, UpdateCoupon);
        AddListener(UIEventType.OnPddShopInfoUpdate, OnPddShopInfoUpdate);
    }

    public override void OnRemoveUIListener()
    {
        // The countdown is stopped together with the listener removal, so it does not tick while
        // the panel is closed.
        StopTimer();
        RemoveListener(UIEventType.OnPddTurnTableUpdate, UpdateCoupon);
        RemoveListener(UIEventType.OnPddShopInfoUpdate, OnPddShopInfoUpdate);
    }
}
