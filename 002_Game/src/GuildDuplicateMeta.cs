using LitJson;
/// <summary>
/// One guild dungeon stage with preparation limits, costs and rewards.
/// </summary>
public class GuildDuplicateMeta : IMeta
{
	/// <summary>
	/// ID
	/// </summary>
	public int ID { get; private set; }
	/// <summary>
	/// 关卡ID
	/// </summary>
	public int DuplicateId { get; private set; }
	/// <summary>
	/// 筹备开启时间
	/// </summary>
	public int PreparationTime { get; private set; }
	/// <summary>
	/// 筹备最大人数
	/// </summary>
	public int PreparationNum { get; private set; }
	/// <summary>
	/// 筹备花费
	/// </summary>
	public int PreparationCost { get; private set; }
	/// <summary>
	/// 挑战消耗
	/// </summary>
	public int ChallengeCost { get; private set; }
	/// <summary>
	/// 皇城奖励
	/// </summary>
	public string GuildReward { get; private set; }
	/// <summary>
	/// 排名奖励ID
	/// </summary>
	public int RankrewardID { get; private set; }
	/// <summary>
	/// 达成需求
	/// </summary>
	public int RankNeed { get; private set; }
	/// <summary>
	/// 排名奖励邮件
	/// </summary>
	public string RankrewardMail { get; private set; }
	/// <summary>
	/// 参与奖励
	/// </summary>
	public string ParticipationReward { get; private set; }
	/// <summary>
	/// 排序
	/// </summary>
	public int Sort { get; private set; }

	/// <summary>
	/// Only the ID, cost, count and sort columns are read as integers. GuildReward, RankrewardMail
	/// and ParticipationReward stay raw strings, and a missing column throws.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		ID = (int)(jsonData["ID"]);
		DuplicateId = (int)(jsonData["DuplicateId"]);
		PreparationTime = (int)(jsonData["PreparationTime"]);
		PreparationNum = (int)(jsonData["PreparationNum"]);
		PreparationCost = (int)(jsonData["PreparationCost"]);
		ChallengeCost = (int)(jsonData["ChallengeCost"]);
		GuildReward = (string)(jsonData["GuildReward"]);
		RankrewardID = (int)(jsonData["RankrewardID"]);
		RankNeed = (int)(jsonData["RankNeed"]);
		RankrewardMail = (string)(jsonData["RankrewardMail"]);
		ParticipationReward = (string)(jsonData["ParticipationReward"]);
		Sort = (int)(jsonData["Sort"]);
	}
}
