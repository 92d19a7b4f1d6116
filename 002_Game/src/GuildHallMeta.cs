using LitJson;
/// <summary>
/// 王城大厅
/// </summary>
public class GuildHallMeta : IMeta
{
	/// <summary>
	/// 真实ID  Level10000 + idx
	/// </summary>
	public int idx { get; set; }
	/// <summary>
	/// 建筑等级
	/// </summary>
	public int Level { get; set; }
	/// <summary>
	/// 开启建设度
	/// </summary>
	public int NeedBuildDegree { get; set; }
	/// <summary>
	/// 消耗拉格王冠
	/// </summary>
	public int CostKing { get; set; }
	/// <summary>
	/// 消耗皇城资金
	/// </summary>
	public int CostFund { get; set; }
	/// <summary>
	/// 建造用时
	/// </summary>
	public int Time { get; set; }
	/// <summary>
	/// 皇城人数上限
	/// </summary>
	public int Maximum { get; set; }
	/// <summary>
	/// 建筑名称
	/// </summary>
	public string Descirbe { get; set; }
	/// <summary>
	/// 建筑简介
	/// </summary>
	public string Information { get; set; }
	/// <summary>
	/// 建筑图片
	/// </summary>
	public string Preview { get; set; }

	/// <summary>
	/// Carries Maximum but has no NeedGuildHallLv column. All ten columns are required.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		idx = (int)(jsonData["idx"]);
		Level = (int)(jsonData["Level"]);
		NeedBuildDegree = (int)(jsonData["NeedBuildDegree"]);
		CostKing = (int)(jsonData["CostKing"]);
		CostFund = (int)(jsonData["CostFund"]);
		Time = (int)(jsonData["Time"]);
		Maximum = (int)(jsonData["Maximum"]);
		Descirbe = (string)(jsonData["Descirbe"]);
		Information = (string)(jsonData["Information"]);
		Preview = (string)(jsonData["Preview"]);
	}
}
