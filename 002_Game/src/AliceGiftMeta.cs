/*
 * Holds one gift row with ids, a raw reward string, a price and time settings, all set once by
 * Init from a LitJson object.
 */
using LitJson;

public class AliceGiftMeta : IMeta
{
    public int ID { get; private set; }
    public int OrderId { get; private set; }
    public int ChargeID { get; private set; }
    public string Reward { get; private set; }
    public int Price { get; private set; }
    public EnumTimeType timetype { get; private set; }
    public string timevalue { get; private set; }
    public string OpenTimevalue { get; private set; }
    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        OrderId = (int)jsonData["OrderId"];
        ChargeID = (int)jsonData["ChargeID"];
        Reward = (string)jsonData["Reward"];
        // Price comes in as a JSON string and goes through int.Parse, so text that is not an
        // integer makes Init throw a FormatException.
        Price = int.Parse((string)jsonData["Price"]);
        timetype = (EnumTimeType)(int)jsonData["timetype"];
        timevalue = (string)jsonData["timevalue"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
    }
}
