/*
 * Builds a tabbed shop panel. StoreView registers four sub-views under page indices 0 to 3, binds
 * each one to a tab button and a page, and hides four other tabs. The bazaar, bind and privilege
 * sub-views each load ShoppingMeta rows of one kind from ShoppingDao, grouped by a tab key. They
 * sort the selected group by OrderID and feed it to a virtual list of StoreItemCom rows.
 * StoreItemCom opens CommonItemBuyView with a filled ItemBuyInfo. Shop views rebuild on
 * OnMallBuyShopAck, and the recharge view rebuilds its coupon rows on REFRESH_RECHARGE_DATA.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using Module.Guild;

/// <summary>
/// One goods row in a shop list. ConstructFromXML caches its children once, and SetData may then be
/// called many times as the virtual list recycles the row.
/// </summary>
public class StoreItemCom : FairyGUI.GLabel
{
	public const string URL = "ui://Common/StoreItemCom";

	private CommonItemCom itemCom;

	private CommonScrollingTextCom labName;

	private GButton btnExchange;

	private CommonItemCountCom comItemCount;

	private GGraph graphDeleteLine;

	private GTextField txtDiscountPrice;

	private Controller ctDiscount;

	private GTextField labDiscount;

	private GTextField labLimitCount;

	private Controller ctLimit;

	private GComponent limitTag;

	/// <summary>
	/// Set by SetData and read by OnClickBtnExchange, so a row must be given data before its
	/// exchange button can be clicked.
	/// </summary>
	private ShoppingMeta _meta;

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);
		itemCom = GetChild("itemCom") as CommonItemCom;
		labName = GetChild("labName") as CommonScrollingTextCom;
		btnExchange = GetChild("btnExchange").asButton;
		btnExchange.onClick.Set(OnClickBtnExchange);
		// The price count, strike-through line and discount text live inside the button's
		// comBuyCost child, so the button layout must contain that component.
		GComponent asCom = btnExchange.GetChild("comBuyCost").asCom;
		comItemCount = asCom.GetChild("comItemCount") as CommonItemCountCom;
		graphDeleteLine = asCom.GetChild("graphDeleteLine").asGraph;
		txtDiscountPrice = asCom.GetChild("txtDiscountPrice").asTextField;
		ctDiscount = GetController("ctDiscount");
		labDiscount = GetChild("labDiscount").asTextField;
		labLimitCount = GetChild("labLimitCount").asTextField;
		ctLimit = GetController("ctLimit");
		limitTag = GetChild("limitTag").asCom;
	}

	public void SetData(ShoppingMeta meta)
	{
		_meta = meta;
		itemCom.SetData(_meta.Award.itemId, _meta.Award.itemCount, itemBind: false, convertNum: true, myOwn: false);
		itemCom.AddClickShowTip();
		labName.SetData(_meta.Name);
		// The original price is always shown here; the discount branch only adds a strike-through
		// line and a second price beside it.
		comItemCount.SetData(_meta.OriginalPrice.itemId, _meta.OriginalPrice.itemCount, isClickShowTips: false);
		// A positive Discount switches ctDiscount to page 1 and shows the reduced price; zero or a
		// negative value uses the plain layout.
		if (_meta.Discount > 0)
		{
			ctDiscount.selectedIndex = 1;
			graphDeleteLine.visible = true;
			labDiscount.text = LanguageManager.GetFormat("Store_1", _meta.Discount.ToString());
			// Cost is split on ':' and the part after the first colon is shown, so "3:80" displays
			// "80"; a Cost with no colon makes index 1 out of range and throws.
			txtDiscountPrice.text = _meta.Cost.Split(":")[1];
			comItemCount.SetCountAlpha(0.8f);
		}
		else
		{
			ctDiscount.selectedIndex = 0;
			graphDeleteLine.visible = false;
			// Cleared because virtual list rows are reused and would otherwise keep the previous
			// row's discount price.
			txtDiscountPrice.text = "";
			comItemCount.SetCountAlpha(1f);
		}
		int currentLimitNum = _meta.CurrentLimitNum;
		// The count already bought for this shop ID comes from StoreModule, not from the meta row.
		int limitBuyCount = Singleton<StoreModule>.Instance.GetLimitBuyCount(_meta.ID);
		// The controller page is the numeric LimitBuyType, so ctLimit's pages must line up with
		// the enum values.
		ctLimit.selectedIndex = (int)_meta.LimitBuyType;
		// The limit tag shows only for limited goods that have no discount; a discount hides it
		// even when a limit applies.
		limitTag.visible = _meta.LimitBuyType != 0 && !(_meta.Discount > 0);
		if (_meta.LimitBuyType != 0)
		{
			// Remaining purchases are the limit minus the count bought, so a limit of 5 with 2
			// bought passes 3 and "5" to the ShopLimit_{type} format.
			labLimitCount.text = LanguageManager.GetFormat($"ShopLimit_{(int)_meta.LimitBuyType}", currentLimitNum - limitBuyCount, currentLimitNum.ToString());
		}
	}

	private void OnClickBtnExchange()
	{
		int currentLimitNum = _meta.CurrentLimitNum;
		int limitBuyCount = Singleton<StoreModule>.Instance.GetLimitBuyCount(_meta.ID);
		// Limited goods whose bought count has reached or passed the limit show the Store_6 tip
		// and open no buy dialog.
		if (_meta.LimitBuyType != 0 && limitBuyCount >= currentLimitNum)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Store_6");
			return;
		}
		ItemBuyInfo itemBuyInfo = new ItemBuyInfo();
		itemBuyInfo.limitType = _meta.LimitBuyType;
		itemBuyInfo.maxNum = _meta.CurrentLimitNum;
		itemBuyInfo.shopType = ShopType.Store;
		itemBuyInfo.shopId = _meta.ID;
		// Currency and unit price come from OriginalPrice, not from the discounted Cost shown on
		// the row.
		itemBuyInfo.currencyId = _meta.OriginalPrice.itemId;
		itemBuyInfo.price = _meta.OriginalPrice.itemCount;
		itemBuyInfo.goodsItemId = _meta.Award.itemId;
		itemBuyInfo.hasBuyNum = Singleton<StoreModule>.Instance.GetLimitBuyCount(_meta.ID);
		itemBuyInfo.goodsItemCount = _meta.Award.itemCount;
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, 0, needBack: false, itemBuyInfo);
	}
}
/// <summary>
/// Shop page for kind-1 rows. selectIdx is the 1-based group key, and the selected tab index is
/// always selectIdx - 1.
/// </summary>
public class StoreBazaarSubView : UISubViewBase
{
	private MidStoreBazaarSubView _uiMid;

	private Dictionary<int, List<ShoppingMeta>> shoppingMetas;

	private List<ShoppingMeta> metas;

	private int selectIdx = 1;

	public override void OnInitUIMid()
	{
		_uiMid = new MidStoreBazaarSubView(view);
	}

	public override void OnCreate(object obj = null)
	{
		_uiMid.list_tabType.itemRenderer = OnTabRenderer;
		_uiMid.list_tabType.onClickItem.Set(OnClickTab);
		_uiMid.list_item.itemRenderer = OnItemRenderer;
		_uiMid.list_item.SetVirtual();
	}

	public override void OnShow(int pageType, object obj)
	{
		// The mall list request is sent, and the page is drawn at once from table data; the
		// OnMallBuyShopAck listener redraws it later.
		Singleton<StoreModule>.Instance.SendMallList();
		UpdateUI();
	}

	public void UpdateUI(object parm = null)
	{
		// UpdateUI also runs on OnMallBuyShopAck, so an open buy dialog is closed once a purchase
		// is acknowledged.
		MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonItemBuyView);
		shoppingMetas = Singleton<DaoManager>.Instance.GetDao<ShoppingDao>(DBName.ShoppingDB).QueryAllByKind(1);
		// One tab per group. Tab labels use index + 1 and OnClickTab adds 1 back, which assumes
		// the group keys run 1 to Count.
		_uiMid.list_tabType.numItems = shoppingMetas.Count;
		// If the selected key has no group, the item list keeps its previous rows and count.
		if (shoppingMetas.TryGetValue(selectIdx, out metas))
		{
			// Sorts the list stored in the dictionary in place, so OnItemRenderer reads rows in
			// OrderID order.
			metas.Sort((ShoppingMeta a, ShoppingMeta b) => a.OrderID.CompareTo(b.OrderID));
			_uiMid.list_tabType.selectedIndex = selectIdx - 1;
			_uiMid.list_item.numItems = metas.Count;
			_uiMid.list_item.ScrollToView(0);
		}
	}

	private void OnClickTab(EventContext context)
	{
		_ = (int)(context.data as GComponent).data;
		// The tab index maps to a key by adding 1; the second tab (index 1) selects group 2.
		selectIdx = _uiMid.list_tabType.selectedIndex + 1;
		if (shoppingMetas.TryGetValue(selectIdx, out metas))
		{
			metas.Sort((ShoppingMeta a, ShoppingMeta b) => a.OrderID.CompareTo(b.OrderID));
			_uiMid.list_item.numItems = metas.Count;
		}
		_uiMid.list_item.ScrollToView(0);
	}

	private void OnTabRenderer(int index, GObject item)
	{
		GObject tab = item.asCom;
		tab.data = index;
		tab.text = LanguageManager.Get("StoreBazaarTab_" + (index + 1));
	}

	/// <summary>
	/// Indexes the group chosen last by UpdateUI or OnClickTab, so metas must be set before
	/// numItems is.
	/// </summary>
	private void OnItemRenderer(int index, GObject item)
	{
		(item as StoreItemCom).SetData(metas[index]);
	}

	public override void OnEnable()
	{
	}

	public override void OnDisable()
	{
	}

	public override void OnAddUIListener()
	{
		AddListener(UIEventType.OnMallBuyShopAck, UpdateUI);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.OnMallBuyShopAck, UpdateUI);
	}
}
/// <summary>
/// Same flow as the bazaar page but for kind-8 rows with StoreBindTab_ labels; unlike the bazaar
/// page, UpdateUI here keeps the item list's scroll position.
/// </summary>
public class StoreBindSubView : UISubViewBase
{
	private MidStoreBazaarSubView _uiMid;

	private Dictionary<int, List<ShoppingMeta>> shoppingMetas;

	private List<ShoppingMeta> metas;

	private int selectIdx = 1;

	public override void OnInitUIMid()
	{
		_uiMid = new MidStoreBazaarSubView(view);
	}

	public override void OnCreate(object obj = null)
	{
		_uiMid.list_tabType.itemRenderer = OnTabRenderer;
		_uiMid.list_tabType.onClickItem.Set(OnClickTab);
		_uiMid.list_item.itemRenderer = OnItemRenderer;
		_uiMid.list_item.SetVirtual();
	}

	public override void OnShow(int pageType, object obj)
	{
		Singleton<StoreModule>.Instance.SendMallList();
		UpdateUI();
	}

	public void UpdateUI(object parm = null)
	{
		MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonItemBuyView);
		shoppingMetas = Singleton<DaoManager>.Instance.GetDao<ShoppingDao>(DBName.ShoppingDB).QueryAllByKind(8);
		_uiMid.list_tabType.numItems = shoppingMetas.Count;
		if (shoppingMetas.TryGetValue(selectIdx, out metas))
		{
			metas.Sort((ShoppingMeta a, ShoppingMeta b) => a.OrderID.CompareTo(b.OrderID));
			_uiMid.list_tabType.selectedIndex = selectIdx - 1;
			_uiMid.list_item.numItems = metas.Count;
		}
	}

	private void OnClickTab(EventContext context)
	{
		_ = (int)(context.data as GComponent).data;
		selectIdx = _uiMid.list_tabType.selectedIndex + 1;
		if (shoppingMetas.TryGetValue(selectIdx, out metas))
		{
			metas.Sort((ShoppingMeta a, ShoppingMeta b) => a.OrderID.CompareTo(b.OrderID));
			_uiMid.list_item.numItems = metas.Count;
		}
		_uiMid.list_item.ScrollToView(0);
	}

	private void OnTabRenderer(int index, GObject item)
	{
		GObject tab = item.asCom;
		tab.data = index;
		tab.text = LanguageManager.Get("StoreBindTab_" + (index + 1));
	}

	private void OnItemRenderer(int index, GObject item)
	{
		(item as StoreItemCom).SetData(metas[index]);
	}

	public override void OnEnable()
	{
	}

	public override void OnDisable()
	{
	}

	public override void OnAddUIListener()
	{
		AddListener(UIEventType.OnMallBuyShopAck, UpdateUI);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.OnMallBuyShopAck, UpdateUI);
	}
}
/// <summary>
/// Fashion page that is shown but renders nothing: UpdateUI, called on show and on OnBagChange, has
/// an empty body, and no list renderers are assigned.
/// </summary>
public class StoreFashionSubView : UISubViewBase
{
	private MidStoreFashionSubView _uiMid;

	public override void OnInitUIMid()
	{
		_uiMid = new MidStoreFashionSubView(view);
	}

	public override void OnCreate(object obj = null)
	{
	}

	public override void OnShow(int pageType, object obj)
	{
		UpdateUI();
	}

	public void UpdateUI(object parm = null)
	{
	}

	private void OnClickItem(EventContext context)
	{
		_ = (int)(context.data as GComponent).data;
	}

	private void OnItemRenderer(int index, GObject item)
	{
		item.asCom.data = index;
	}

	public override void OnEnable()
	{
	}

	public override void OnDisable()
	{
	}

	public override void OnAddUIListener()
	{
		AddListener(UIEventType.OnBagChange, UpdateUI);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.OnBagChange, UpdateUI);
	}
}
/// <summary>
/// Shop page for kind-7 rows. Tabs map to group keys through ShowPrivilegeType, and selectIdx is a
/// 0-based tab index rather than a key.
/// </summary>
public class StorePrivilegeSubView : UISubViewBase
{
	private MidStoreBazaarSubView _uiMid;

	private Dictionary<int, List<ShoppingMeta>> shoppingMetas;

	private List<ShoppingMeta> metas;

	private int selectIdx;

	/// <summary>
	/// Static, so every instance shares one list. It holds the kind-7 group keys in dictionary
	/// enumeration order and is appended to in OnCreate.
	/// </summary>
	public static readonly List<int> ShowPrivilegeType = new List<int>();

	public override void OnInitUIMid()
	{
		_uiMid = new MidStoreBazaarSubView(view);
	}

	public override void OnCreate(object obj = null)
	{
		_uiMid.list_tabType.itemRenderer = OnTabRenderer;
		_uiMid.list_tabType.onClickItem.Set(OnClickTab);
		_uiMid.list_item.itemRenderer = OnItemRenderer;
		_uiMid.list_item.SetVirtual();
		// The key list is built once here; later UpdateUI calls re-query the groups but leave
		// ShowPrivilegeType unchanged.
		shoppingMetas = Singleton<DaoManager>.Instance.GetDao<ShoppingDao>(DBName.ShoppingDB).QueryAllByKind(7);
		foreach (KeyValuePair<int, List<ShoppingMeta>> item in shoppingMetas)
		{
			ShowPrivilegeType.Add(item.Key);
		}
	}

	public override void OnShow(int pageType, object obj)
	{
		Singleton<StoreModule>.Instance.SendMallList();
		UpdateUI();
	}

	public void UpdateUI(object parm = null)
	{
		MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonItemBuyView);
		shoppingMetas = Singleton<DaoManager>.Instance.GetDao<ShoppingDao>(DBName.ShoppingDB).QueryAllByKind(7);
		_uiMid.list_tabType.numItems = shoppingMetas.Count;
		// The tab index becomes a key through ShowPrivilegeType: with keys [3, 5], tab 1 selects
		// group 5.
		if (shoppingMetas.TryGetValue(ShowPrivilegeType[selectIdx], out metas))
		{
			metas.Sort((ShoppingMeta a, ShoppingMeta b) => a.OrderID.CompareTo(b.OrderID));
			_uiMid.list_tabType.selectedIndex = selectIdx;
			_uiMid.list_item.numItems = metas.Count;
		}
	}

	private void OnClickTab(EventContext context)
	{
		_ = (int)(context.data as GComponent).data;
		selectIdx = _uiMid.list_tabType.selectedIndex;
		if (shoppingMetas.TryGetValue(ShowPrivilegeType[selectIdx], out metas))
		{
			metas.Sort((ShoppingMeta a, ShoppingMeta b) => a.OrderID.CompareTo(b.OrderID));
			_uiMid.list_item.numItems = metas.Count;
		}
		_uiMid.list_item.ScrollToView(0);
	}

	private void OnTabRenderer(int index, GObject item)
	{
		GObject tab = item.asCom;
		tab.data = index;
		int key = ShowPrivilegeType[index];
		PrivilegeV3Dao privilegeV3Dao = Singleton<DaoManager>.Instance.GetDao(DBName.PrivilegeV3DB) as PrivilegeV3Dao;
		// The tab label is the privilege description for the group key, taken from PrivilegeV3Dao.
		tab.text = privilegeV3Dao.GetPrivilDes(key);
	}

	private void OnItemRenderer(int index, GObject item)
	{
		(item as StoreItemCom).SetData(metas[index]);
	}

	public override void OnEnable()
	{
	}

	public override void OnDisable()
	{
	}

	public override void OnAddUIListener()
	{
		AddListener(UIEventType.OnMallBuyShopAck, UpdateUI);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.OnMallBuyShopAck, UpdateUI);
	}
}
/// <summary>
/// Recharge page that lists coupon-type RechargeMeta rows under a single tab and sends a tapped row
/// to ToolManager.Recharge.
/// </summary>
public class StoreRechargeSubView : UISubViewBase
{
	private MidStoreRechargeSubView _uiMid;

	/// <summary>
	/// Only one tab is created, and OnClickTab does nothing with the selection.
	/// </summary>
	private int mProductTypeCount = 1;

	private List<RechargeMeta> mRechargeMetas = new List<RechargeMeta>();

	/// <summary>
	/// Row icons are chosen by row index; rows past the sixth reuse the last entry.
	/// </summary>
	private List<string> chargeIcon = new List<string> { "ui://26oot8537umv19", "ui://26oot8537umv1a", "ui://26oot8537umv1b", "ui://26oot8537umv1c", "ui://26oot8537umv1d", "ui://26oot8537umv1e" };

	public override void OnInitUIMid()
	{
		_uiMid = new MidStoreRechargeSubView(view);
	}

	public override void OnCreate(object obj = null)
	{
		_uiMid.list_tabType.itemRenderer = OnTabRenderer;
		_uiMid.list_tabType.onClickItem.Set(OnClickTab);
		_uiMid.list_tabType.numItems = mProductTypeCount;
		_uiMid.list_tabType.selectedIndex = 0;
		_uiMid.list_charge.itemRenderer = OnItemRenderer;
	}

	public override void OnShow(int pageType, object obj)
	{
		UpdateUI();
	}

	public void UpdateUI(object parm = null)
	{
		SetRechargeData();
	}

	private void OnTabRenderer(int index, GObject item)
	{
		GObject tab = item.asCom;
		tab.data = index;
		tab.text = LanguageManager.Get("StoreRechargeTab_" + (index + 1));
	}

	private void OnClickTab(EventContext context)
	{
		_ = (int)(context.data as GComponent).data;
	}

	private void OnItemRenderer(int index, GObject item)
	{
		item.data = index;
		RechargeMeta rechargeMeta = mRechargeMetas[index];
		GComponent row = item as GComponent;
		(item as GComponent).GetChild("charge_loader").asLoader.url = ((index >= chargeIcon.Count) ? chargeIcon[5] : chargeIcon[index]);
		CommonItemCountCom commonItemCountCom = row.GetChild("comItemCount") as CommonItemCountCom;
		commonItemCountCom.SetData(2, rechargeMeta.YbNum, isClickShowTips: true);
		// The background graph and the charge button both store the row index in data and share
		// OnClickItem. Set replaces any handler left from the row's earlier use.
		GObject graphClick = row.GetChild("graphClick").asGraph;
		graphClick.data = index;
		graphClick.onClick.Set(OnClickItem);
		GButton btnCharge = row.GetChild("charge_btn").asButton;
		GTextField textPrice = btnCharge.GetChild("price").asTextField;
		textPrice.text = $"{GlobalVar.MONEY_SYMBOL}{rechargeMeta.RmbNum}";
		btnCharge.data = index;
		btnCharge.onClick.Set(OnClickItem);
		GComponent limitTime = row.GetChild("limit_time").asCom;
		CommonItemCountCom giftItemCount = limitTime.GetChild("comItemCount") as CommonItemCountCom;
		// Gear numbers are row index + 1. An already-charged gear hides the gift panel and skips
		// the gift parsing below.
		if (Singleton<RechargeModule>.Instance.GearIsCharge(index + 1))
		{
			limitTime.visible = false;
			return;
		}
		limitTime.visible = true;
		// Gift is read as "itemId:count", and both parts go through int.Parse, which throws on
		// non-numeric text or a missing part.
		string[] gift = rechargeMeta.Gift.Split(":");
		int itemId = int.Parse(gift[0]);
		int itemCount = int.Parse(gift[1]);
		giftItemCount.SetData(itemId, itemCount, isClickShowTips: true);
	}

	private void OnClickItem(EventContext context)
	{
		// Reads the row index from the clicked object's data, which is why both clickable parts
		// set it in OnItemRenderer.
		int index = (int)((context.sender as GObject).data);
		RechargeMeta meta = mRechargeMetas[index];
		Singleton<ToolManager>.Instance.Recharge(meta);
	}

	private void SetRechargeData()
	{
		// Re-queried on each UpdateUI, including on REFRESH_RECHARGE_DATA, before the list count
		// is reset.
		mRechargeMetas = (Singleton<DaoManager>.Instance.GetDao(DBName.RechargeDB) as RechargeDao).GetDataByType(EnumProductType.Coupon);
		_uiMid.list_charge.numItems = mRechargeMetas.Count;
	}

	public override void OnAddUIListener()
	{
		AddListener(UIEventType.REFRESH_RECHARGE_DATA, UpdateUI);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.REFRESH_RECHARGE_DATA, UpdateUI);
	}
}
public class StoreView : UIPanelBase
{
	private MidStoreView _uiMid;

	public override void OnInitUIMid()
	{
		_uiMid = new MidStoreView(view);
	}

	public override void OnCreate(object obj = null)
	{
		InitMaskLayer();
		InitBtnClose(_uiMid.btnClose);
		InitPageController(_uiMid.ctPage);
		InitMoneyBar(_uiMid.moneyBar);
		InitBackImg(_uiMid.imgBg, "UI/AABigPic/common_bg.png");
		// The dictionary keys match the page indices passed to Awake, which pair each sub-view
		// with its tab button and page.
		dictPage.Add(0, new StoreBazaarSubView());
		dictPage.Add(1, new StoreBindSubView());
		dictPage.Add(2, new StoreRechargeSubView());
		dictPage.Add(3, new StorePrivilegeSubView());
		// These four tabs are hidden and get no sub-views.
		_uiMid.list_tab.GetChild("tabFashion").asButton.visible = false;
		_uiMid.list_tab.GetChild("tabGift").asButton.visible = false;
		_uiMid.list_tab.GetChild("tabRedDiamond").asButton.visible = false;
		_uiMid.list_tab.GetChild("tabGold").asButton.visible = false;
		dictPage[0].Awake(0, _uiMid.list_tab.GetChild("tabBazaar").asButton, _uiMid.pageBazaar);
		dictPage[1].Awake(1, _uiMid.list_tab.GetChild("tabBind").asButton, _uiMid.pageBind);
		dictPage[2].Awake(2, _uiMid.list_tab.GetChild("tabRecharge").asButton, _uiMid.pageRecharge);
		dictPage[3].Awake(3, _uiMid.list_tab.GetChild("tabPrivilege").asButton, _uiMid.pagePrivilege);
	}

	public override void OnShow(int pageIdx, object obj = null)
	{
		MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
		// pageIdx selects the page shown when the panel opens.
		_uiMid.ctPage.selectedIndex = pageIdx;
		SetMoneyTypes();
	}

	private void SetMoneyTypes()
	{
		// With isShowNoOpenTips false the check shows no tip. The Voucher balance appears only once that
		// function is open.
		if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Voucher, isShowNoOpenTips: false))
		{
			moneyBar.SetMoneyTypes(Constant.MoneyType.GoldCoin, Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond, Constant.MoneyType.Voucher);
		}
		else
		{
			moneyBar.SetMoneyTypes(Constant.MoneyType.GoldCoin, Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond);
		}
	}

	public override void OnHide()
	{
		MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
	}

	public override void OnEnable()
	{
		// Sends a shop-open log entry named "Store" each time the panel is enabled.
		MonoSingleton<ByteDanceLogManager>.Instance.LogOpenShop("Store");
	}

	public override void OnDisable()
	{
	}

	public override void OnAddUIListener()
	{
	}

	public override void OnRemoveUIListener()
	{
	}
}
