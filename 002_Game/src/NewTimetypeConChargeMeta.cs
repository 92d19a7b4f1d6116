using UnityEngine;
using LitJson;

/// <summary>
/// A top-up campaign tier keyed by activity and KeyID. Its opening window is described by TimeType
/// and TimeValue.
/// </summary>
public class NewTimetypeConChargeMeta : IMeta
{
    /// <summary>
    /// 活动ID
    /// </summary>
    public int ActID { get; private set; }
    /// <summary>
    /// 日期
    /// </summary>
    public int Day { get; private set; }
    /// <summary>
    /// 区分Key
    /// </summary>
    public int KeyID { get; private set; }
    /// <summary>
    /// 充值条件
    /// </summary>
    public int Num { get; private set; }
    /// <summary>
    /// RMB奖励
    /// </summary>
    public string Reward { get; private set; }
    /// <summary>
    /// 道具展示
    /// </summary>
    public int ItemDisplay { get; private set; }
    /// <summary>
    ///  图片展示
    /// </summary>
    public string PictureDisplay { get; private set; }
    /// <summary>
    /// 天数
    /// </summary>
    public string DayDisplay { get; private set; }
    /// <summary>
    /// 0=开服时间，当天 23:59:59 结束，1=开服时间，第二天00:00:00 开始，3=合服时间，当天 23:59:59 结束，4=合服时间，第二天00:00:00 开始
    /// </summary>
    public int TimeType { get; private set; }
    /// <summary>
    /// 0-X（X表示开服第几天，从 0开始）
    /// </summary>
    public string TimeValue { get; private set; }
    /// <summary>
    /// 区服ID
    /// </summary>
    public string ServerId { get; private set; }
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
        TimeType = (int)jsonData["TimeType"];
        // TimeValue and ServerId stay raw strings and are neither parsed nor checked here.
        // TimeType is not validated against the listed values.
        TimeValue = (string)jsonData["TimeValue"];
        ServerId = (string)jsonData["ServerId"];
    }
}
