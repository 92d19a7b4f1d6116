
/// <summary>
/// 领土活动时间表
/// </summary>
public class TerritoryActivityMeta : IMeta
{
    /// <summary>
    /// The weekday and hour settings are kept as raw strings. Splitting them into days or hours is
    /// left to the code that reads them.
    /// </summary>
    public string DeclareWarWeekday { get; private set; }

    public string DeclareWarHour { get; private set; }

    public string DeclareWarLockHour { get; private set; }

    public string TerritoryWarHour { get; private set; }

    public int SeasonId { get; private set; }

    public int EarlyLockDeclareMin { get; private set; }

    /// <summary>
    /// JsonData is named with its namespace because this file has no LitJson using directive.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        DeclareWarWeekday = (string)jsonData["DeclareWarWeekday"];
        DeclareWarHour = (string)jsonData["DeclareWarHour"];
        DeclareWarLockHour = (string)jsonData["DeclareWarLockHour"];
        TerritoryWarHour = (string)jsonData["TerritoryWarHour"];
        SeasonId = (int)jsonData["SeasonId"];
        EarlyLockDeclareMin = (int)jsonData["EarlyLockDeclareMin"];
    }
}
