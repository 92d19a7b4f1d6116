/*
 * Holds one equipment attribute row identified by Type, database id and level, with the attribute
 * data kept as raw text; Init copies all four fields from JSON.
 */
using LitJson;

public class ChallengerEquipAttrDbMeta : IMeta
{
    /// <summary>
    /// 自增Id
    /// </summary>
    public int Type { get; private set; }

    /// <summary>
    /// 装备数据库Id
    /// </summary>
    public int DatabaseId { get; private set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int Lv { get; private set; }

    /// <summary>
    /// 属性
    /// </summary>
    public string Attribute { get; private set; }

    public void Init(JsonData jsonData)
    {
        Type = (int)jsonData["Type"];
        DatabaseId = (int)jsonData["DatabaseId"];
        Lv = (int)jsonData["Lv"];
        Attribute = (string)jsonData["Attribute"];
    }
}
