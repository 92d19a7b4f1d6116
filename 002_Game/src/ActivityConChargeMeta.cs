/*
 * Holds one row of an activity charge table, identified by ActID, Day and KeyID; Init copies each
 * JSON key of the same name into a private-set property. Reward, the display strings and the time,
 * server and season fields are kept as unparsed text.
 */
using LitJson;

public class ActivityConChargeMeta : IMeta
{
    public int ActID { get; private set; }
    public int Day { get; private set; }
    public int KeyID { get; private set; }
    public int Num { get; private set; }
    public string Reward { get; private set; }
    public int ItemDisplay { get; private set; }

    /// <summary>
    /// 图片ID_背景图_默认状态_已领取状态
    /// </summary>
    public string PictureDisplay { get; private set; }
    public string DayDisplay { get; private set; }

    public int TimeType { get; private set; }

    public string TimeValue { get; private set; }
    public string ServerId { get; private set; }
    public string OpenTimevalue { get; private set; }
    public string SeasonRange { get; private set; }
    public void Init(JsonData jsonData)
    {
        ActID = (int)jsonData["ActID"];
        Day = (int)jsonData["Day"];
        KeyID = (int)jsonData["KeyID"];
        Num = (int)jsonData["Num"];
        Reward = (string)jsonData["Reward"];
        ItemDisplay = (int)jsonData["ItemDisplay"];
        PictureDisplay = (string)jsonData["PictureDisplay"];
        DayDisplay = (string)jsonData["DayDisplay"];

        // TimeType is stored as a plain int, unlike the other time fields, which remain raw
        // strings.
        TimeType = (int)jsonData["TimeType"];
        TimeValue = (string)jsonData["TimeValue"];
        ServerId = (string)jsonData["ServerId"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
        SeasonRange = (string)jsonData["SeasonRange"];
    }
}
