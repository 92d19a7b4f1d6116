using LitJson;
/// <summary>
/// 王城神殿建筑表
/// </summary>
public class GuildValhallaMeta : IMeta
{
	/// <summary>
	/// 真实ID  Level10000 + idx
	/// </summary>
	public int idx { get; private set; }
	/// <summary>
	/// 建筑等级
	/// </summary>
	public int Level { get; private set; }
	/// <summary>
	/// 开启建设度
	/// </summary>
	public int NeedBuildDegree { get; private set; }
	/// <summary>
	/// 消耗王者币
	/// </summary>
	public int CostKing { get; private set; }
	/// <summary>
	/// 消耗皇城资金
	/// </summary>
	public int CostFund { get; private set; }
	/// <summary>
	/// 建造用时
	/// </summary>
	public int Time { get; private set; }
	/// <summary>
	/// 建筑名称
	/// </summary>
	public string Descirbe { get; private set; }
	/// <summary>
	/// 建筑简介
	/// </summary>
	public string Information { get; private set; }
	/// <summary>
	/// 建筑预览
	/// </summary>
	public string Preview { get; private set; }
	/// <summary>
	/// 建筑技能
	/// </summary>
	public string Skill { get; private set; }
	/// <summary>
	/// 升级需要的皇城大厅等级
	/// </summary>
	public int NeedGuildHallLv { get; private set; }

	/// <summary>
	/// Every column is required. A missing key or a wrongly typed value throws during loading.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		idx = (int)(jsonData["idx"]);
		Level = (int)(jsonData["Level"]);
		NeedBuildDegree = (int)(jsonData["NeedBuildDegree"]);
		CostKing = (int)(jsonData["CostKing"]);
		CostFund = (int)(jsonData["CostFund"]);
		Time = (int)(jsonData["Time"]);
		Descirbe = (string)(jsonData["Descirbe"]);
		Information = (string)(jsonData["Information"]);
		Preview = (string)(jsonData["Preview"]);
		Skill = (string)(jsonData["Skill"]);
		NeedGuildHallLv = (int)(jsonData["NeedGuildHallLv"]);
	}
}
