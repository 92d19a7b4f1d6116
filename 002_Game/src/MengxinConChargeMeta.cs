using UnityEngine;
using LitJson;


/// <summary>
/// One tier of a top-up campaign for a given Period and Day. Reward and the display fields stay raw
/// strings; nothing here parses them.
/// </summary>
public class MengxinConChargeMeta : IMeta
{
    /// <summary>
    /// 期数
    /// </summary>
    public int Period { get; private set; }
    /// <summary>
    /// 天数
    /// </summary>
    public int Day { get; private set; }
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
	/// Every column is required, and each LitJSON cast throws if its cell holds a different JSON
	/// type.
	/// </summary>
	public void Init(JsonData jsonData)
	{
        Period = (int)jsonData["Period"];
        Day = (int)jsonData["Day"];
        Num = (int)jsonData["Num"];
        Reward = (string)jsonData["Reward"];
        ItemDisplay = (int)jsonData["ItemDisplay"];
        PictureDisplay = (string)jsonData["PictureDisplay"];
        DayDisplay = (string)jsonData["DayDisplay"];
    }
}
