/*
 * Reads one wing luster definition from a JSON table row: its name, quality, display names,
 * required job and linked item id.
 */
using LitJson;

public class WingLusterMeta : IMeta
{
    public int WingLusterIdx { get; private set; }
    public string WingLusterName { get; private set; }
    public int Quality { get; private set; }
    public string Apprname { get; private set; }
    public string WingBookname { get; private set; }
    public EnumJob NeedJob { get; private set; }
    public int ItemIdx { get; private set; }

    public void Init(JsonData jsonData)
    {
        WingLusterIdx = (int)jsonData["WingLusterIdx"];
        WingLusterName = (string)jsonData["WingLusterName"];
        Quality = (int)jsonData["Quality"];
        Apprname = (string)jsonData["Apprname"];
        WingBookname = (string)jsonData["WingBookname"];
        // Casting an int to an enum does no range check, so a table value that matches no EnumJob
        // member is still stored as that number.
        NeedJob = (EnumJob)((int)jsonData["NeedJob"]);
        ItemIdx = (int)jsonData["ItemIdx"];
    }
}
