using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// 赛季阶段表
/// </summary>
public class SeasonStageMeta : IMeta
{
	/// <summary> 赛季ID </summary>
	public int SeasonId { get; private set; }
	
	/// <summary> 赛季阶段ID </summary>
	public int SeasonstageId { get; private set; }
	
	/// <summary> 赛季子阶段名字 </summary>
	public string SeasonstageName { get; private set; }
	
	/// <summary> 赛季阶段开始时间 </summary>
	public string StartTime { get; private set; }
	
	/// <summary> 阶段结算奖励 </summary>
	public int RewardId { get; private set; }
	
	/// <summary> 奖励领取时间 </summary>
	public string RewardTime { get; private set; }
	
	/// <summary> 赛季说明 </summary>
	public string Description { get; private set; }
	
	/// <summary> 背景图 </summary>
	public string BackgroundImage { get; private set; }
	
	/// <summary> 主题图标 </summary>
	public string IconId { get; private set; }
	
	/// <summary> 赛季阶段结束的文本 </summary>
	public string EndText { get; private set; }
	
	/// <summary> 孟菲斯疆域的文字 </summary>
	public string TerritoryText { get; private set; }
	
	/// <summary> 赛季限定主线流程最大收集的等级 </summary>
	public int LevelLimit { get; private set; }
	
	/// <summary> 赛季APP任务id </summary>
	public int TaskId { get; private set; }
	
	/// <summary> 赛季打工副本 </summary>
	public List<int> GuildduplicateId { get; private set; }
	
	/// <summary> 血色樱花 </summary>
	public int BloodDupId { get; private set; }
	
	/// <summary> 孟菲斯风云  </summary>
	public int ValkyrId { get; private set; }
	
	/// <summary> 怪物入侵 </summary>
	public int MonsterInvadeId { get; private set; }
	
	/// <summary> 世界BOSS </summary>
	public int GlobalBossId { get; private set; }
	
	/// <summary> 试炼所 </summary>
	public int PracticeId { get; private set; }
	
	/// <summary> 公会召唤次数配置 </summary>
	public int GuildSummonTimes { get; private set; }
	
	/// <summary> 挂机奖励周常任务掷骰子 </summary>
	public int RollTaskRewardId { get;private set; }
	
	/// <summary> 折磨之影 </summary>
	public int ZCMGroupId { get; private set; }
	
	/// <summary> 净化之火Id </summary>
	public int PurifyOklaId { get; private set; }
	
	/// <summary> 奖励找回组id </summary>
	public int RewardRetrievalGroupId { get;private set; }
	
	/// <summary> 挂机奖励id </summary>
	public int HangingRewardGroupId { get;private set; }
	
	/// <summary>
	/// Every property is overwritten from its column. The time fields stay raw strings, so their
	/// format is checked only where they are read.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		SeasonId = (int)jsonData["SeasonId"];
		SeasonstageId = (int)jsonData["SeasonstageId"];
		SeasonstageName = (string)jsonData["SeasonstageName"];
		StartTime = (string)jsonData["StartTime"];
		RewardId = (int)jsonData["RewardId"];
		RewardTime = (string)jsonData["RewardTime"];
		Description = (string)jsonData["Description"];
		BackgroundImage = (string)jsonData["BackgroundImage"];
		IconId = (string)jsonData["IconId"];
		EndText = (string)jsonData["EndText"];
		TerritoryText = (string)jsonData["TerritoryText"];
		LevelLimit = (int)jsonData["LevelLimit"];
		TaskId = (int)jsonData["TaskId"];
		// GuildduplicateId is a comma-separated id list: "101,102" gives [101, 102]. A null or
		// empty value gives an empty list instead of null, so callers can iterate without a check.
		// An empty entry such as a trailing comma makes int.Parse throw.
		var guildduplicateId = (string)jsonData["GuildduplicateId"];
		if (string.IsNullOrEmpty(guildduplicateId))
		{
			GuildduplicateId = new List<int>();
		}
		else
		{
			GuildduplicateId = guildduplicateId.Split(',').Select(int.Parse).ToList();
		}
		BloodDupId = (int)jsonData["BloodDupId"];
		ValkyrId = (int)jsonData["ValkyrId"];
		MonsterInvadeId = (int)jsonData["MonsterInvadeId"];
		GlobalBossId = (int)jsonData["GlobalBossId"];
		PracticeId = (int)jsonData["PracticeId"];
		GuildSummonTimes = (int)jsonData["GuildSummonTimes"];
		RollTaskRewardId = (int)jsonData["RollTaskRewardId"];
		ZCMGroupId = (int)jsonData["ZCMGroupId"];
		PurifyOklaId = (int)jsonData["PurifyOklaId"];
		RewardRetrievalGroupId = (int)jsonData["RewardRetrievalGroupId"];
		HangingRewardGroupId = (int)jsonData["HangingRewardGroupId"];
	}
}
