/*
 * Holds one recharge product row: its ids, type, channel, name, prices and the amounts it grants,
 * a gift string, a purchase limit and a message. Init copies each field from JSON in declaration
 * order. The two enum fields are cast from integers.
 */
using LitJson;

public class RechargeMeta : IMeta
{
    public int TuIdx { get; private set; }

    public EnumProductType ProductType { get; private set; }

    public EnumRechargeChannel Channel { get; private set; }

    public string ProductId { get; private set; }

    public string ProductName { get; private set; }

    public int RmbNum { get; private set; }

    public int YbNum { get; private set; }

    public int BindYbNum { get; private set; }

    public int ExpReward { get; private set; }

    public int ProductPicture { get; private set; }

    /// <summary>
    /// Gift is kept as the raw string from JSON and is not parsed into items here.
    /// </summary>
    public string Gift { get; private set; }

    public int LimitBuy { get; private set; }

    public string Message { get; private set; }

    public void Init(JsonData jsonData) {
        TuIdx = (int) jsonData["TuIdx"];
        // A number is cast straight to the enum without checking. A value with no named member is
        // still stored as an unnamed enum value, and no exception is thrown.
        ProductType = (EnumProductType) (int) jsonData["ProductType"];
        Channel = (EnumRechargeChannel) (int) jsonData["Channel"];
        ProductId = (string) jsonData["ProductId"];
        ProductName = (string) jsonData["ProductName"];
        RmbNum = (int) jsonData["RmbNum"];
        YbNum = (int) jsonData["YbNum"];
        BindYbNum = (int) jsonData["BindYbNum"];
        ExpReward = (int) jsonData["ExpReward"];
        ProductPicture = (int) jsonData["ProductPicture"];
        Gift = (string) jsonData["Gift"];
        LimitBuy = (int) jsonData["LimitBuy"];
        Message = (string) jsonData["Message"];
    }
}
