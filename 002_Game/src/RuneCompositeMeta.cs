/*
 * Holds one rune composition row: the level, chance values, a required level and related item
 * fields. Only AddId is converted to an ItemInfo during Init, while CompItem stays a raw string.
 */
using LitJson;

public class RuneCompositeMeta: IMeta
{
    public int Level { get; private set; }
    public int Pro { get; private set; }
    public ItemInfo AddId { get; private set; }
    public int AddPro { get; private set; }
    public string CompItem { get; private set; }
    public int CompositeLevel { get; private set; }
    /// <summary>
    /// FailRetPro and the other chance fields are copied as plain ints, with no range check.
    /// </summary>
    public int FailRetPro { get; private set; }
    public int NeedLv { get; private set; }

    public void Init(JsonData jsonData)
    {
        Level = (int)jsonData["Level"];
        Pro = (int)jsonData["Pro"];
        // AddId is a single item parsed with ":" as the separator inside the one entry, not a
        // list.
        AddId = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["AddId"], ":", true);
        AddPro = (int)jsonData["AddPro"];
        CompItem = (string)jsonData["CompItem"];
        CompositeLevel = (int)jsonData["CompositeLevel"];
        FailRetPro = (int)jsonData["FailRetPro"];
        NeedLv = (int)jsonData["NeedLv"];
    }
}
