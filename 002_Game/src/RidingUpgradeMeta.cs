/*
 * Holds one mount upgrade row. It gives, for a mount and level, the required player level, an
 * attribute list, the cost item, book experience gained, the star count, and a buff group with its
 * display texts. Init copies each field straight from JSON.
 */
using LitJson;

public class RidingUpgradeMeta : IMeta
{
    public int RidingIdx { get; private set; }
    public int PlayerLv { get; private set; }
    public int Level { get; private set; }
    public string AttrList { get; private set; }
    public string CostItem { get; private set; }
    public int GetBookExp { get; private set; }
    public int RidingStar { get; private set; }
    public string AddBuffGroup { get; private set; }
    public string DesVal { get; private set; }
    public string BuffDes { get; private set; }
    public string BuffName { get; private set; }

    public void Init(JsonData jsonData)
    {
        RidingIdx = (int)jsonData["RidingIdx"];
        // Level is read before PlayerLv, unlike their declaration order. Each read is independent,
        // so the order has no effect.
        Level = (int)jsonData["Level"];
        PlayerLv = (int)jsonData["PlayerLv"];
        AttrList = (string)jsonData["AttrList"];
        // CostItem and AddBuffGroup stay as raw strings, and Init does not split them.
        CostItem = (string)jsonData["CostItem"];
        GetBookExp = (int)jsonData["GetBookExp"];
        RidingStar = (int)jsonData["RidingStar"];
        AddBuffGroup = (string)jsonData["AddBuffGroup"];
        DesVal = (string)jsonData["DesVal"];
        BuffDes = (string)jsonData["BuffDes"];
        BuffName = (string)jsonData["BuffName"];
    }
}
