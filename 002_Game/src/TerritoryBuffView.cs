/*
 * Territory war buff shop panel. OnShow filters the shop table to the current season and the
 * hero's job, and each row shows cost, purchase state, type and attribute lines. Buying passes
 * through one or two confirmation dialogs and item count checks. SendBuy then asks TerritoryModule
 * to buy the goods id saved in _buyId. An OnTerriBuffInfo event re-renders the list so the
 * purchase states update.
 */
using System.Collections.Generic;
using FairyGUI;


public class TerritoryBuffView : UIPanelBase
{
    private List<TerritoryWarShopMeta> _buffMetas = new List<TerritoryWarShopMeta>();
    private MidTerritoryBuffView _uiMid;
    /// <summary>
    /// Goods id of the row clicked last. SendBuy takes no parameters because it is passed as a
    /// callback, so the id is kept here between the click and the confirmations.
    /// </summary>
    private int _buyId;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTerritoryBuffView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMoneyBar(_uiMid.comMoneyBar, new[] {
               Constant.MoneyType.BindDiamond,
                    Constant.MoneyType.Diamond,
                    Constant.MoneyType.GoldCoin });
        InitBackImg(_uiMid.bg, "UI/AABigPic/k_dkbj.png");
        InitBtnClose(_uiMid.btnClose);
        _uiMid.listBuff.itemRenderer = OnItemRender;
        _uiMid.btnTip.onClick.Set(OnClickTip);
    }

    private void OnClickTip()
    {  
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip16");
    }

    private void OnItemRender(int index, GObject item)
    {
        GComponent com = item as GComponent;
        GButton btnBuy = com.GetChild("btnBuy") as GButton;
        GList list = com.GetChild("listAttr") as GList;
        Controller ctState = com.GetController("cState");
        Controller ctType = com.GetController("cType");
        TerritoryWarShopMeta meta = _buffMetas[index];
        // The row index is stored on the button so OnClickBuy can find the meta, since one shared
        // handler serves every row.
        btnBuy.data = index;
        btnBuy.title = meta.CostItem.itemCount.ToString();
        btnBuy.icon = Singleton<ToolManager>.Instance.GetItemIconById(meta.CostItem.itemId);
        // cState page 1 marks a goods id that TerritoryModel reports as already bought.
        ctState.selectedIndex = Singleton<TerritoryModel>.Instance.HasBuyBuff((uint)meta.GoodsId) ? 1 : 0;
        // BuffType counts from 1 while controller pages count from 0, so type 1 selects page 0.
        ctType.selectedIndex = meta.BuffType - 1;
        SetBuffAttrs(list, meta.AttributeInfos, meta.AddWarPoint);
        btnBuy.onClick.Set(OnClickBuy);
    }

    private void SetBuffAttrs(GList list, List<AttributeInfo> attrs, int addWarPoint)
    {
        // One extra row is reserved for the war point bonus whenever addWarPoint is nonzero. For
        // example, 2 attributes and a bonus of 5 give 3 rows, with the bonus in the last one.
        list.numItems = addWarPoint == 0 ? attrs.Count : attrs.Count + 1;
        for (int i = 0, len = attrs.Count; i < len; i ++)
        {
            GLabel label = list.GetChildAt(i) as GLabel;
            AttributeDisplayMeta attrDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrs[i].attrId) as AttributeDisplayMeta;
            GTextField txtValue = label.GetChild("txtValue").asTextField;

            // A value written with a leading minus, such as "-10", uses the first color for both
            // label and value; every other value uses the second color.
            var color = attrs[i].attrValue.StartsWith("-") ? "FF3300" : "9F937E";
            label.title = Singleton<ToolManager>.Instance.GetColorStr($"{attrDisplayMeta.Display}:", color);

            txtValue.text = Singleton<ToolManager>.Instance.GetColorStr($"{attrs[i].attrValue}", color);
        }
        // The bonus row sits at index attrs.Count, right after the attribute rows, and shows its
        // value with a percent sign.
        if (addWarPoint > 0)
        {
            GLabel label = list.GetChildAt(attrs.Count) as GLabel;
            GTextField txtValue = label.GetChild("txtValue").asTextField;

            label.title = Singleton<ToolManager>.Instance.GetColorStr(LanguageManager.Get("TerriTory_96"), "628d3e");
            txtValue.text = Singleton<ToolManager>.Instance.GetColorStr($"{addWarPoint}%", "628d3e");
        }
    }

    private void OnClickBuy(EventContext context)
    {
        int index = (int)(context.sender as GButton).data;
        // The stored index is bounds-checked so that a row from a list that has since shrunk does
        // nothing.
        if (index < 0 || index >= _buffMetas.Count)
        {
            return;
        }
        TerritoryWarShopMeta meta = _buffMetas[index];
        BuffCombinationMeta comMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, meta.BuffGroupId) as BuffCombinationMeta;
        BuffMeta buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, comMeta.GetBuffIDInGuildChamber()) as BuffMeta;
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, meta.CostItem.itemId) as ItemMeta;
        _buyId = meta.GoodsId;
        //有 Buff
        long gift = 0;
        // This hero property holds the goods id of a buff the player already owns, or is empty. A
        // value above zero selects the replace confirmation, whose message names both the new buff
        // and the held one.
        string gift_value = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TerritoryWarBuff);
        if (!string.IsNullOrEmpty(gift_value))
        {
            gift = int.Parse(gift_value);
        }

        if (gift > 0) 
        {
            //已经有 Buff
            int id = TerritoryWarShopDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), (int)gift);
            TerritoryWarShopMeta metaGift = Singleton<DaoManager>.Instance.Query(DBName.TerritoryWarShopDB, id) as TerritoryWarShopMeta;
            BuffCombinationMeta comMetaGift = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, metaGift.BuffGroupId) as BuffCombinationMeta;
            BuffMeta buffMetaGift = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, comMetaGift.GetBuffIDInGuildChamber()) as BuffMeta;
            string msgGift = LanguageManager.GetFormat("TerriTory_Buff4", meta.CostItem.itemCount, itemMeta.Name, buffMeta.Name, buffMetaGift.Name, null);
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                msgGift, delegate ()
                {
                    Singleton<ItemModel>.Instance.CheckItemCount(meta.CostItem.itemId, meta.CostItem.itemCount, delegate ()
                    {
                        // Both paths follow the same order: confirm, then CheckItemCount on the
                        // cost item, then checkBuy. checkBuy runs only when that check calls back.
                        checkBuy(meta, itemMeta);
                    }, null, true);
                }, null, UIParamTipCheck.CtType.OkAndCancel);
            return;
        }
        string msg = LanguageManager.GetFormat("TerriTory_Buff1", meta.CostItem.itemCount, itemMeta.Name, buffMeta.Name, null, null);
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
            msg, delegate ()
            {
                Singleton<ItemModel>.Instance.CheckItemCount(meta.CostItem.itemId, meta.CostItem.itemCount, delegate ()
                {
                    checkBuy(meta, itemMeta);
                }, null, true);
            }, null, UIParamTipCheck.CtType.OkAndCancel);
    }

    private void checkBuy(TerritoryWarShopMeta meta, ItemMeta itemMeta)
    {
        // Type 3 buffs need one more confirmation, with extra dialog arguments and a second item
        // count check, before the request is sent. Other types send at once.
        if (meta.BuffType == 3)
        {
            string msgFixed = LanguageManager.GetFormat("TerriTory_Buff2", meta.CostItem.itemCount, itemMeta.Name, null, null, null);
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), msgFixed, delegate ()
            {
                Singleton<ItemModel>.Instance.CheckItemCount(meta.CostItem.itemId, meta.CostItem.itemCount, SendBuy, null, true);
            }, null, UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("Global_OKCD"), "", 3, UIParamTipCheck.KeepType.OKHold);
        }
        else
        {
            SendBuy();
        }
    }

    private void SendBuy()
    {
        Singleton<TerritoryModule>.Instance.SendBuyTerriBuff((uint)_buyId);
    }

    public override void OnShow(object obj = null)
    {
        InitBuffMetas();
        UpdateUI();
    }

    private void UpdateUI(object obj = null)
    {
        // Takes an optional object so it can be called from OnShow and also serve as the
        // OnTerriBuffInfo handler. Resetting numItems re-renders every row.
        _uiMid.listBuff.numItems = _buffMetas.Count;
    }

    private void InitBuffMetas()
    {
        var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.TerritoryWarShopDB);
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        // Cleared on every show so the list follows the current season and job.
        _buffMetas.Clear();
        for (int i= 0, len = metas.Count; i < len; i++)
        {
            TerritoryWarShopMeta meta = metas[i] as TerritoryWarShopMeta;
            if (meta.SeasonId == curSeason)
            {
                // An empty Job allows every job. Otherwise the hero's job number must appear as
                // text in Job, so job 2 passes for "2,4".
                if (string.IsNullOrEmpty(meta.Job) || meta.Job.Contains(job.ToString()))
                {
                    _buffMetas.Add(meta);
                }
            }
        }
    }


    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnTerriBuffInfo, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnTerriBuffInfo, UpdateUI);
    }
}
