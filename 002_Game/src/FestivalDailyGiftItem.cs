/*
 * Renders one festival daily gift entry as a FairyGUI extension component. ConstructFromXML caches
 * the controllers and children. SetData then sets the style, title, button text, claimed state and
 * prize list from a FestivalDailyGiftMeta. The buy button routes by the meta's Reward value: zero
 * or less means a gift claimed through SendBuyGift, while a positive value means a paid recharge
 * looked up in RechargeDB by the same Id.
 */
using FairyGUI;
using FairyGUI.Utils;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class FestivalDailyGiftItem : GComponent
{
    public const string URL = "ui://FestivalActivity/FestivalDailyGiftItem";

    private Controller _cUi = null;
    private Controller _cGet = null;
    private GTextField _txtTitle = null;
    private CommonPrizeCom _viewPrize = null;
    private GButton _btnBuy = null;

    private FestivalDailyGiftMeta _meta = null;

    /// <summary>
    /// FairyGUI calls this when it builds the component, so these child lookups are done before any
    /// SetData.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _cUi = this.GetController("cUi");
        _cGet = this.GetController("cGet");
        _txtTitle = this.GetChild("txtTitle").asTextField;
        _viewPrize = this.GetChild("comPrize").asCom as CommonPrizeCom;
        _btnBuy = this.GetChild("btnBuy").asButton;
        _btnBuy.onClick.Set(OnClickBuy);
    }

    private void OnClickBuy()
    {
        if (_meta.Reward <= 0)
        {
            //买
            Singleton<FestivalActivityModule>.Instance.SendBuyGift(_meta.Id);
        }
        else
        {
            //充
            var cfg =Singleton<DaoManager>.Instance.Query(DBName.RechargeDB, _meta.Id) as RechargeMeta;
            // The recharge starts only when RechargeModule allows it for this entry's TuIdx.
            if (Singleton<RechargeModule>.Instance.IsCanRechargeForTimestap(cfg.TuIdx, true))
            {
                Singleton<ToolManager>.Instance.Recharge(cfg);
            }
        }
    }

    public void SetData(int index, FestivalDailyGiftMeta meta)
    {
        // Cycles through four looks by position, so index 5 uses style 1.
        _cUi.selectedIndex = index % 4;
        _meta = meta;

        if (_meta.Reward <= 0)
        {
            _txtTitle.text = LanguageManager.Get("DailyGiftUi_8");
            _btnBuy.title = LanguageManager.Get("DailyGiftUi_1");
            // For the non-paid kind, the red point shows until the prize has been taken.
            if (Singleton<FestivalDailyGiftModel>.Instance.IsGetPrize(_meta.Id))
            {
                _cGet.selectedIndex = 1;
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnBuy, false, 0f, 0f);
            }
            else
            {
                _cGet.selectedIndex = 0;
                Singleton<RedManager>.Instance.SetBtnRedPointState(_btnBuy, true);
            }
        }
        else
        {
            _txtTitle.text = string.Format(LanguageManager.Get("DailyGiftUi_9"), GlobalVar.MONEY_SYMBOL, _meta.Reward);
            _btnBuy.title = string.Format("{0}{1}", GlobalVar.MONEY_SYMBOL, _meta.Reward);
        }


        // Covers both kinds, so paid entries also show as taken once IsGetPrize reports it.
        if (Singleton<FestivalDailyGiftModel>.Instance.IsGetPrize(_meta.Id))
        {
            _cGet.selectedIndex = 1;
        }
        else
        {
            _cGet.selectedIndex = 0;
        }

        List<ItemInfo> awardList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.Award);

        _viewPrize.SetData(awardList);

    }
}
