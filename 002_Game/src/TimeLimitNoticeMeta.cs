/*
 * Loads one time-limited notice row. Week becomes an int list through ToolManager. SendTime and
 * CloseTime are "|"-separated time strings, and TimeManager turns each piece into a count of
 * seconds.
 */
using System.Collections.Generic;

/// <summary>
/// 限时提示元数据
/// </summary>
[MetaClass("timelimitnotice.json", DBName.TimeLimitNoticeDB, "Id")]
public class TimeLimitNoticeMeta : IMeta
{
	/// <summary>限时提示ID</summary>
	public int Id { get; private set; }
	/// <summary>限时提示名称</summary>
	public string Name  { get; private set; }
	/// <summary>限时提示图标</summary>
	public string IconId { get; private set; }
	/// <summary>限时提示开启的所有天数</summary>
    public List<int> Week { get; private set; }
	/// <summary>每次限时提示发送的时间</summary>
	public List<int> SendTime { get; private set; }
	/// <summary>限时提示开始的时间</summary>
    public string[] StartTime { get; private set; }
	/// <summary>限时提示关闭的时间</summary>
	public List<int> CloseTime { get; private set; }
	/// <summary>每天最大发送的次数</summary>
    public int Times { get; private set; }
	/// <summary>是否组队</summary>
	public int IsGroup { get; private set; }
	/// <summary>开服活动开启ID（功能开启天数）</summary>
	public int OpenDay { get; private set; }
	/// <summary>相关活动（关联日历的活动）活动ID，0未开启，1开启</summary>
	public int Association { get; private set; }
	/// <summary>跳转页签（跳转 1副本日历界面 2 活动日历界面 3 排行榜界面 4大厅界面 5.星盘页签）</summary>
	public int JumpID { get; private set; }
	/// <summary>二级排序（页签第2排序）</summary>
	public int SecondSort { get; private set; }
	/// <summary>前置时间（提前几天进行提前配置）</summary>
	public int ForeshowDay { get; private set; }
	
	public void Init(LitJson.JsonData jsonData) {
		Id = (int)jsonData["Id"];
		Name = (string)jsonData["Name"];
		IconId = (string)jsonData["IconId"];
		var weekStr =(string) jsonData["Week"];
		Week = Singleton<ToolManager>.Instance.ConvertStringToListInt(weekStr);
		var dataStr = (string)jsonData["SendTime"];
		SendTime = new List<int>();
		if (!string.IsNullOrEmpty(dataStr))
		{
			// StartTime keeps the raw pieces of SendTime, so StartTime[i] is the text behind
			// SendTime[i]. When SendTime is null or empty, SendTime is an empty list and StartTime
			// stays null.
			StartTime = dataStr.Split("|");
			foreach (var start in StartTime)
			{
				// Each piece is converted by TimeManager.ConvertStringTimeToSecond. A column
				// holding two times gives two entries in the same order.
				SendTime.Add(Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(start));	
			}
		}
		var timeStr =(string) jsonData["CloseTime"];
		CloseTime = new List<int>();
		if (!string.IsNullOrEmpty(timeStr))
		{
			// CloseTime is split the same way but keeps no raw strings. Its count does not depend
			// on SendTime's, so the two lists need not pair up.
			var time = timeStr.Split("|");
			foreach (var t in time)
			{
				CloseTime.Add(Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(t));	
			}
		}
		Times = (int)jsonData["Times"];
		IsGroup = (int)jsonData["IsGroup"];
		OpenDay = (int)jsonData["OpenDay"];
		Association = (int)jsonData["Association"];
		JumpID = (int)jsonData["JumpID"];
		SecondSort = (int)jsonData["SecondSort"];
		ForeshowDay = (int)jsonData["ForeshowDay"];
	}
}
