/*
 * Renders one discounted gift row and sends its purchase. SetData must run before any click,
 * because OnClickBuy reads the stored meta. Both methods read Cost as an item id and an amount
 * separated by a colon.
 */
using FairyGUI;

public class DiscountGiftItem : UIViewBase
{
    private Controller _cUi;
    private GTextField _txtTitle;
    private GTextField _labTitle;
    private GTextField _txtLimit;
    private CommonPrizeCom _viewPrize;
    private GButton _btnBuy;

    private DiscountGiftMeta _meta;

    public override void OnCreate(object obj = null)
    {
        _cUi = view.GetController("cUi");
        _txtTitle = view.GetChild("txtTitle").asTextField;
        _labTitle = view.GetChild("labTitle").asTextField;
        _txtLimit = view.GetChild("txtLimit").asTextField;
        _viewPrize = view.GetChild("comPrize").asCom as CommonPrizeCom;
        _btnBuy = view.GetChild("btnBuy").asButton;
        _btnBuy.onClick.Set(OnClickBuy);
    }

    private void OnClickBuy(EventContext context)
    {
        // A cost such as "1:300" splits into id 1 and amount 300; a string with no colon leaves
        // one part, and the click does nothing.
        var costs = _meta.Cost.Split(":");
        if (costs.Length < 2)
        {
            return;
        }

        var itemId = int.Parse(costs[0]);
        // Only item id 1 goes through the count check, which sends the purchase request as its
        // callback; any other id sends the request at once.
        if (itemId == 1)
        {
            Singleton<ItemModel>.Instance.CheckItemCount(itemId, int.Parse(costs[1]), () => { Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(_meta.ID); });
        }
        else
        {
            Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(_meta.ID);
        }
    }

    public void SetData(DiscountGiftMeta data)
    {
        _meta = data;
        // ColorId is one-based and the controller index is zero-based, so ColorId 1 picks page 0.
        _cUi.selectedIndex = _meta.ColorId - 1;
        var price = _meta.Cost.Split(":");
        _btnBuy.icon = Singleton<ToolManager>.Instance.GetItemIconById(int.Parse(price[0]));
        _btnBuy.title = price[1];
        _labTitle.text = LanguageManager.GetFormat("ActivityTxt_2", _meta.Discount);
        // Remaining purchases are MaxBuyCount minus the module's bought count: 5 and 2 show 3 of
        // 5.
        _txtLimit.text = LanguageManager.GetFormat("ActivityTxt_3", _meta.MaxBuyCount - Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(_meta.ID), _meta.MaxBuyCount);
        var dataList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.Reward);
        _viewPrize.SetData(dataList);
        _txtTitle.text = _meta.Text;
    }
}
