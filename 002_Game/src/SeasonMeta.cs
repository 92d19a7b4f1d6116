/*
 * Holds one season definition: its id, name, time period, world map, two texts, a job-trial
 * appearance, a gold-equipment name, PVE and PVP title ids, and a PVP activity index. Init copies
 * all of these directly from JSON with no parsing.
 */
using LitJson;

public class SeasonMeta : IMeta
{
    public int SeasonId { get; private set; }

    public string SeasonName { get; private set; }

    /// <summary>
    /// TimePeriod stays a raw string, and Init does not turn it into times.
    /// </summary>
    public string TimePeriod { get; private set; }

    public string WorldMap { get; private set; }

    public string SeasonText { get; private set; }

    public string SeasonText2 { get; private set; }

    public string JobTryAppr { get; private set; }

    public string GoldEquipName { get; private set; }

    public int PveTitle { get; private set; }

    public int PvpTitle { get; private set; }

    public int PvpActivityIdx { get; private set; }

    public void Init(JsonData jsonData) {
        SeasonId = (int) jsonData["SeasonId"];
        SeasonName = (string) jsonData["SeasonName"];
        TimePeriod = (string) jsonData["TimePeriod"];
        WorldMap = (string) jsonData["WorldMap"];
        SeasonText = (string) jsonData["SeasonText"];
        SeasonText2 = (string) jsonData["SeasonText2"];
        JobTryAppr = (string) jsonData["JobTryAppr"];
        GoldEquipName = (string) jsonData["GoldEquipName"];
        PveTitle = (int) jsonData["PveTitle"];
        PvpTitle = (int) jsonData["PvpTitle"];
        PvpActivityIdx = (int) jsonData["PvpActivityIdx"];
    }
}
