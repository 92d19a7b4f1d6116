/*
 * Holds one fragment composite row, copied column by column from a LitJson object in Init. AddId
 * and CompItem are kept as raw strings; nothing here parses them.
 */
using LitJson;

public class FragmentCompositeMeta : IMeta
{
    public int Type { get; private set; }
    public int Level { get; private set; }
    public int Pro { get; private set; }
    public string AddId { get; private set; }
    public int AddPro { get; private set; }
    public string CompItem { get; private set; }
    public int FailRetPro { get; private set; }
    public int NeedLv { get; private set; }
    public void Init(JsonData jsonData)
    {
        Type = (int)jsonData["Type"];
        Level = (int)jsonData["Level"];
        Pro = (int)jsonData["Pro"];
        AddId = (string)jsonData["AddId"];
        AddPro = (int)jsonData["AddPro"];
        CompItem = (string)jsonData["CompItem"];
        FailRetPro = (int)jsonData["FailRetPro"];
        NeedLv = (int)jsonData["NeedLv"];
    }
}
