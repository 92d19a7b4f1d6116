/*
 * Loads one fortress schedule row: time type, open weekdays and hours, duration and rank weeks. It
 * also holds an opening day, converted from 'year-month-day' text into a count of seconds.
 */
using System.Collections.Generic;
using LitJson;

public class ChallengerFortressControlMeta : IMeta
{
    public int ID { get; private set; }

    public EnumTimeType TimeType { get; private set; }

    public string TimeValue { get; private set; }

    public int OpenTimevalue { get; private set; }

    public List<int> OpenWeek { get; private set; }

    public string[] OpenOclock { get; private set; }

    public int DurationTime { get; private set; }

    public List<int> WeekRank { get; private set; }

    public string Title { get; private set; }
    
    public void Init(JsonData jsonData)
    {
        ID = (int) jsonData["ID"];
        TimeType = (EnumTimeType) ((int) jsonData["TimeType"]);
        TimeValue = (string) jsonData["TimeValue"];
        var dateParts = ((string) jsonData["OpenTimevalue"]).Split("-");
        // The date parts are taken in year, month, day order. A part that is not a number, or is
        // out of range, throws.
        var startDateTime = new System.DateTime(int.Parse(dateParts[0]), int.Parse(dateParts[1]), int.Parse(dateParts[2]));
        var ts = startDateTime.Subtract(new System.DateTime(1970, 1, 1));
        // Counts seconds since the Unix epoch, truncates them to int, then moves the result back
        // 10800 seconds, which is three hours.
        OpenTimevalue = (int) ts.TotalSeconds - 10800;
        OpenWeek = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["OpenWeek"]);
        OpenOclock = ((string) jsonData["OpenOclock"]).Split(",");
        DurationTime = (int) jsonData["DurationTime"];
        WeekRank = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["WeekRank"],"-");
        Title = (string) jsonData["Title"];
    }
}
