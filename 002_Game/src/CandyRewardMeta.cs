/*
 * Holds one candy exchange row. ToolManager turns the Cost and Award strings, each holding a
 * single item, into ItemInfo values, and State is cast to EnumLimitBuyType with no range check.
 */
using LitJson;

public class CandyRewardMeta : IMeta
{
    public int ActivityID { get; private set; }
    public int ID { get; private set; }
    public int Sort { get; private set; }
    public string OpendayStart { get; private set; }
    public ItemInfo Cost { get; private set; }
    public ItemInfo Award { get; private set; }
    public EnumLimitBuyType State { get; private set; }
    public int CurrentLimitNum { get; private set; }
    public int PurchaseType { get; private set; }

    public void Init(JsonData jsonData)
    {
        ActivityID = (int)jsonData["ActivityID"];
        ID = (int)jsonData["ID"];
        Sort = (int)jsonData["Sort"];
        // OpendayStart is stored as a string here, while CandyChargeMeta reads its column of the
        // same name as an int.
        OpendayStart = (string)jsonData["OpendayStart"];
        var costStr = (string)jsonData["Cost"];
        Cost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(costStr);
        var awardStr = (string)jsonData["Award"];
        Award = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(awardStr);
        State = (EnumLimitBuyType)(int)jsonData["State"];
        CurrentLimitNum = (int)jsonData["CurrentLimitNum"];
        PurchaseType = (int)jsonData["PurchaseType"];
    }
}
