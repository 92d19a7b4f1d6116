/*
 * Describes one shop item for display and purchase. Init reads the JSON row, turns the
 * OriginalPrice and Award strings into ItemInfo through ToolManager, and maps the numeric State
 * column onto EnumLimitBuyType. Unlike the other meta classes here, every property has a public
 * setter, so any value can be overwritten after loading.
 */
using LitJson;

public class ShoppingMeta : IMeta
{
    /// <summary>
    /// id
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int OrderID { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 类别
    /// </summary>
    public int Class { get; set; }

    /// <summary>
    /// 花费钻石
    /// </summary>
    public string Cost { get; set; }

    /// <summary>
    /// 原价
    /// </summary>
    public ItemInfo OriginalPrice { get; set; }

    /// <summary>
    /// 折扣
    /// </summary>
    public int Discount { get; set; }

    /// <summary>
    /// 商品种类
    /// </summary>
    public int Kind { get; set; }

    /// <summary>
    /// 商品类型
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 限购类型
    /// </summary>
    public EnumLimitBuyType LimitBuyType { get; set; }

    /// <summary>
    /// 当前限购次数
    /// </summary>
    public int CurrentLimitNum { get; set; }

    /// <summary>
    /// 赠送永久次数
    /// </summary>
    public int Gift { get; set; }

    /// <summary>
    /// 奖品
    /// </summary>
    public ItemInfo Award { get; set; }

    /// <summary>
    /// 大厅显示类型
    /// </summary>
    public int HallType { get; set; }

    /// <summary>
    /// Icon
    /// </summary>
    public string Icon { get; set; }
    
    /// <summary>
    /// These five columns are stored as read, with no conversion, and Week and LimitedTimeSale stay
    /// raw strings.
    /// </summary>
    public int PurchaseType { get; set; }
    
    public string Week { get; set; }

    public string LimitedTimeSale { get; set; }
    
    public int Level { get; set; }
    
    public int Hide { get; set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        OrderID = (int)jsonData["OrderID"];
        Name = (string)jsonData["Name"];
        Class = (int)jsonData["Class"];
        Cost = (string)jsonData["Cost"];
        // Parsed with ':' as the separator inside the item string, and Award below uses the same
        // call and arguments.
        OriginalPrice = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["OriginalPrice"], ":", true);
        Discount = (int)jsonData["Discount"];
        Kind = (int)jsonData["Kind"];
        Type = (int)jsonData["Type"];
        int state = (int)jsonData["State"] ;
        // State has its own numbering: 1 is TotalLimit, 2 DayLimit and 3 WeekLimit, whereas in
        // SeasonShopMeta's LimitType 1 means DayLimit. Any other value, including 0, means
        // NoLimit.
        switch (state)
        {
            case 1:
                LimitBuyType = EnumLimitBuyType.TotalLimit;
                break;
            case 2:
                LimitBuyType =EnumLimitBuyType.DayLimit;
                break;
            case 3:
                LimitBuyType = EnumLimitBuyType.WeekLimit;
                break;
            default:
                LimitBuyType =EnumLimitBuyType.NoLimit;
                break;
        }
        
        // Loaded as the table's starting value, and the public setter lets other code replace it
        // later.
        CurrentLimitNum = (int)jsonData["CurrentLimitNum"];
        Gift = (int)jsonData["Gift"];
        Award = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["Award"], ":", true);
        HallType = (int)jsonData["HallType"];
        Icon = (string)jsonData["Icon"];
        PurchaseType = (int)jsonData["PurchaseType"];
        Week = (string)jsonData["Week"];
        LimitedTimeSale = (string)jsonData["LimitedTimeSale"];
        Level = (int)jsonData["Level"];
        Hide = (int)jsonData["Hide"];
    }
}
