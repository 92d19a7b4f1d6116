/// <summary>
/// 宝箱工坊元数据
/// </summary>
[MetaClass("treasureworkshop.json", DBName.TreasureWorkshopDB, "inToKey")]
public class TreasureWorkshopMeta : IMeta
{
    /// <summary>工坊ID</summary>
    public int ID { get; private set; }
    /// <summary>工坊槽类型</summary>
    public int HoleType { get; private set; }
    /// <summary>购买条件</summary>
    public int Condition { get; private set; }
    /// <summary>等级要求</summary>
    public int LvCondition { get; private set; }
    /// <summary>特权要求</summary>
    public int PrivilegeCondition { get; private set; }
    /// <summary>花费</summary>
    public string Consume { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        // Init copies every column as it is. HoleType and the three condition columns stay raw
        // integers with no checks between them, so a missing or non-integer column makes the
        // LitJson lookup or cast throw.
        ID = (int)jsonData["ID"];
        HoleType = (int)jsonData["HoleType"];
        Condition = (int)jsonData["Condition"];
        LvCondition = (int)jsonData["LvCondition"];
        PrivilegeCondition = (int)jsonData["PrivilegeCondition"];
        // Consume is kept as the raw cost string, unlike metas that convert cost columns into
        // ItemInfo lists during Init.
        Consume = (string)jsonData["Consume"];
    }
}
