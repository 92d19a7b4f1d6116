using LitJson;
//王城大厅
public class GuildAssemblyHallMeta : IMeta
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
	/// 消耗拉格王冠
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
	/// 建筑图片
	/// </summary>
	public string Preview { get; private set; }
	/// <summary>
	/// 建筑属性
	/// </summary>
	public string Buff { get; private set; }
	/// <summary>
	/// 升级需要的皇城大厅等级
	/// </summary>
	public int NeedGuildHallLv { get; private set; }

	/// <summary>
	/// Same columns as GuildShopMeta and GuildValhallaMeta apart from Buff, which is kept as an
	/// unparsed string. Every column must be present, or LitJSON throws.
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
		Buff = (string)(jsonData["Buff"]);
		NeedGuildHallLv = (int)(jsonData["NeedGuildHallLv"]);
	}
}
