/*
 * Holds one festival exchange row read from a LitJson object in Init. Most columns are copied as
 * they are. SeasonRange is kept twice: once as its raw text and once as a list of ints derived
 * from it. Needcont and Reward stay unparsed strings for other code to split.
 */
using LitJson;
using System.Collections.Generic;

public class FestivalExchangeMeta : IMeta
{
    public int ActId { get; private set; }
    public int Id { get; private set; }
    public string Needcont { get; private set; }
    public string Reward { get; private set; }
    public int Maxcont { get; private set; }
    public int Timetype { get; private set; }
    public string Timevalue { get; private set; }
    public string OpenTimevalue { get; private set; }
    public EnumFestivalExchangeType ActType { get; private set; }
    public string SeasonRange { get; private set; }
    public List<int> SeasonRangeArray { get; private set; }
    public void Init(JsonData jsonData)
    {
        ActId = (int)jsonData["ActId"];
        Id = (int)jsonData["Id"];
        Needcont = (string)jsonData["Needcont"];
        Reward = (string)jsonData["Reward"];
        Maxcont = (int)jsonData["Maxcont"];
        Timetype = (int)jsonData["Timetype"];
        Timevalue = (string)jsonData["Timevalue"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
        // The stored integer is cast straight to EnumFestivalExchangeType; no check rejects values
        // outside the enum.
        ActType = (EnumFestivalExchangeType)(int)jsonData["ActType"];
        SeasonRange = (string)jsonData["SeasonRange"];
        // Splits the same SeasonRange text on commas through ToolManager, so SeasonRangeArray
        // always reflects SeasonRange as it was at Init time.
        SeasonRangeArray = Singleton<ToolManager>.Instance.ConvertStringToListInt(SeasonRange, ",");
    }
}
