/*
 * Renders one daily gift entry in a list and handles its purchase button. ConstructFromXML binds
 * the controllers, title, prize view and button once. SetData must then run before any click,
 * because OnClickBuy reads the meta that SetData stores. A Reward of zero or less marks a free
 * gift, claimed through RechargeModule by Id. A positive Reward shows a price and routes the click
 * to a paid recharge looked up by the same Id.
 */
using FairyGUI;
using FairyGUI.Utils;
using NetCmd;
using System.Collections.Generic;
using UnityEngine;

public class DailyGiftItem : GComponent
{
    public const string URL = "ui://DiscountGift/DailyGiftItem";

    private Controller _cUi;
    private Controller _cGet;
    private GTextField _txtTitle;
    private CommonPrizeCom _viewPrize;
    private GButton _btnBuy;

    private DailyGiftMeta _meta;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        _cUi = GetController("cUi");
        _cGet = GetController("cGet");

        _txtTitle = GetChild("txtTitle").asTextField;
        _viewPrize = GetChild("comPrize").asCom as CommonPrizeCom;
        _btnBuy = GetChild("btnBuy").asButton;

        _btnBuy.onClick.Set(OnClickBuy);
    }

    private void OnClickBuy()
    {
        // Free gifts go straight to the gift request. Priced gifts look up the RechargeDB row that
        // shares this Id, and recharge only when its TuIdx passes the timestamp check.
        if(_meta.Reward <= 0)
        {
            Singleton<RechargeModule>.Instance.SendBuyGift(_meta.Id);
        }
        else
        {
            RechargeMeta metaPlus = Singleton<DaoManager>.Instance.Query(DBName.RechargeDB, _meta.Id) as RechargeMeta;
            if(Singleton<RechargeModule>.Instance.IsCanRechargeForTimestap(metaPlus.TuIdx))
            {
                Singleton<ToolManager>.Instance.Recharge(metaPlus); 
            }
        }
    }

    public void SetData(int index, DailyGiftMeta meta)
    {
        // Cycles the four cUi styles by row: index 5 selects style 1.
        _cUi.selectedIndex = index % 4;
        _meta = meta;
        if(_meta.Reward <= 0)
        {
            _txtTitle.text = LanguageManager.Get("DailyGiftUi_8");
            _btnBuy.title = LanguageManager.Get("DailyGiftUi_1");
            // Only free gifts touch the red point, which stays lit while the prize is unclaimed;
            // the priced branch leaves the button's red point unchanged.
            if(Singleton<DailyGiftModel>.Instance.IsGetPrize(_meta.Id))
            {
                _cGet.selectedIndex = 1;
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnBuy, false, 0, 0);
            }
            else
            {
                _cGet.selectedIndex = 0;
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnBuy, true, 20, 0);
            }
        }
        else
        {
            _txtTitle.text = string.Format(LanguageManager.Get("DailyGiftUi_9"), GlobalVar.MONEY_SYMBOL, _meta.Reward);
            _btnBuy.title = $"{GlobalVar.MONEY_SYMBOL}{_meta.Reward}";
        }
        if(Singleton<DailyGiftModel>.Instance.IsGetPrize(_meta.Id))
        {
            _cGet.selectedIndex = 1;
        }
        else
        {
            _cGet.selectedIndex = 0;
        }
        // Award is parsed with '|' and ':' as its separators, and the resulting items fill the
        // prize view.
        List<ItemInfo> items = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.Award, "|", ":");
        _viewPrize.SetData(items);
    }
}
