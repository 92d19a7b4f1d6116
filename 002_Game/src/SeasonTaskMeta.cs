/*
 * Reads one season task row from JSON. Times and preview text stay as raw strings, and the
 * PostTask column becomes a set of prerequisite task IDs.
 */
using System.Collections.Generic;
using LitJson;

public class SeasonTaskMeta : IMeta
{
	/// <summary> 赛季id </summary>
	public int SeasonId { get; private set; }
	/// <summary> APP任务 </summary>
	public int TaskId { get; private set; }
	/// <summary> 预告时间 </summary>
	public string PreviewTime { get; private set; }
	
	/// <summary> 启动时间 </summary>
	public string BeginTime { get; private set; }
	
	/// <summary> 结束时间 </summary>
	public string EndTime { get; private set; }
	
	/// <summary> 预告文字 </summary>
	public string PreviewText { get; private set; }
	
	/// <summary> 赛季任务前置任务限制 </summary>
	public HashSet<int> PostTask { get;private set; }
	
	public void Init(JsonData jsonData)
	{
		SeasonId = (int)jsonData["SeasonId"];
		TaskId = (int)jsonData["TaskId"];
		PreviewTime = (string)jsonData["PreviewTime"];
		BeginTime = (string)jsonData["BeginTime"];
		EndTime = (string)jsonData["EndTime"];
		PreviewText = (string)jsonData["PreviewText"];
		// A null or empty column yields an empty set rather than null. Otherwise IDs are
		// comma-separated, so "101,102" gives {101, 102}.
		string postTaskText = (string)jsonData["PostTask"];
		if (string.IsNullOrEmpty(postTaskText))
		{
			PostTask = new HashSet<int>();
		}
		else
		{
			PostTask = Singleton<ToolManager>.Instance.ConvertStringToHashSetInt(postTaskText, ",");
		}
	}
	
}
