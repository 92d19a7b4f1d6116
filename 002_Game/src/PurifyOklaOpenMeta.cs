/*
 * Holds one opening-schedule row: a season id, a season day, and an opening time and weekday kept
 * as raw strings, all copied from the JSON object by Init.
 */
using LitJson;

public class PurifyOklaOpenMeta : IMeta
{
    public int OpenSeasonId { get; private set; }
    public int OpenSeasonDay { get; private set; }
    public string OpenTime { get; private set; }
    public string OpenWeekday { get; private set; }

    public void Init(JsonData jsonData) {
        OpenSeasonId = (int) jsonData["OpenSeasonId"];
        OpenSeasonDay = (int) jsonData["OpenSeasonDay"];
        OpenTime = (string) jsonData["OpenTime"];
        OpenWeekday = (string) jsonData["OpenWeekday"];
    }
}
