/*
 * Holds one activity row per season and type. Init splits Consume into an int array by hand and
 * parses both reward strings into ItemInfo lists.
 */
using System;
using LitJson;
using System.Collections.Generic;
public class GuildActivityMeta : IMeta
{
	/// <summary>
	/// 赛季ID
	/// </summary>
	public int SeasonId { get; private set; }
	/// <summary>
	/// 活动类型
	/// </summary>
	public int Type { get; private set; }
	/// <summary>
	/// 可参加次数(0为不限次数)
	/// </summary>
	public int NumOfTimes { get; private set; }
	/// <summary>
	/// 消耗王者币
	/// </summary>
	public int[] Consume { get; private set; }
	/// <summary>
	/// 参与奖励
	/// </summary>
	public List<ItemInfo> GroupReward { get; private set; }
	/// <summary>
	/// 活动预览
	/// </summary>
	public List<ItemInfo> PreReward { get; private set; }

	public void Init(JsonData jsonData)
	{
		SeasonId = (int)(jsonData["SeasonId"]);
		Type = (int)(jsonData["Type"]);
		NumOfTimes = (int)(jsonData["NumOfTimes"]);
		string consume = (string)(jsonData["Consume"]);
		// A null or empty Consume skips this block and Consume stays null. Otherwise "2:100" gives
		// {2, 100}, and any non-numeric part makes int.Parse throw.
		if (!string.IsNullOrEmpty(consume))
		{
			string[] strSplit = consume.Split(':');
			int len = strSplit.Length;
			Consume = new int[len];
			for (int i = 0; i < len; i++)
			{
				Consume[i] = int.Parse(strSplit[i]);
			}
		}
		// PreReward separates entries with ';', while GroupReward below uses ','.
		PreReward = ToolManager.Instance.ConvertStringToItemInfoList((string)(jsonData["PreReward"]), ";", ":", true);
		GroupReward = ToolManager.Instance.ConvertStringToItemInfoList((string)(jsonData["GroupReward"]), ",", ":", true);
	}
}
