using System;
using LitJson;
using System.Collections.Generic;
public class HangingRewardMeta : IMeta
{
	/// <summary>
	/// 奖励组ID
	/// </summary>
	public int GroupId { get; private set; }
	/// <summary>
	/// 挂机奖励
	/// </summary>
	public string Reward { get; private set; }
	public Dictionary<int, List<ItemInfo>> RewardDict { get; private set; }

	public void Init(JsonData jsonData)
	{
		GroupId = (int)(jsonData["GroupId"]);
		Reward = (string)(jsonData["Reward"]);
		// Groups are separated by ';', and empty segments such as a trailing ';' are skipped.
		var groups = Reward.Split(';');
		RewardDict = new Dictionary<int, List<ItemInfo>>();
		for (int i = 0; i < groups.Length; i++)
		{
			if (!string.IsNullOrEmpty(groups[i]))
			{
				// Each group is "key|items". A duplicate key makes Dictionary.Add throw, and a
				// group without '|' fails on keyAndItems[1].
				var keyAndItems = groups[i].Split('|');
				RewardDict.Add(int.Parse(keyAndItems[0]), ToolManager.Instance.ConvertStringToItemInfoList(keyAndItems[1], ",", ":", true));
			}
		}
	}
}
