using LitJson;
/// <summary>
/// One row of the lucky-draw event table. Reward, Probability and the time columns are kept as raw
/// strings, and nothing here parses them.
/// </summary>
public class GodMoonMeta : IMeta
{
	/// <summary>
	/// ID
	/// </summary>
	public int ActID { get; private set; }
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; private set; }
	/// <summary>
	/// 奖励列表
	/// </summary>
	public string Reward { get; private set; }
	/// <summary>
	/// 概率
	/// </summary>
	public string Probability { get; private set; }
	/// <summary>
	/// 奖品显示
	/// </summary>
	public string Icon { get; private set; }
	/// <summary>
	/// 获得次数类型
	/// </summary>
	public string GetCountType { get; private set; }
	/// <summary>
	/// 展示
	/// </summary>
	public string RechargeId { get; private set; }
	/// <summary>
	/// 开启类型
	/// </summary>
	public CarnivalOpenType OpenType { get; private set; }
	/// <summary>
	/// 类型
	/// </summary>
	public int timetype { get; private set; }
	/// <summary>
	/// 开启时间
	/// </summary>
	public string timevalue { get; private set; }
	/// <summary>
	/// 次数
	/// </summary>
	public int Count { get; private set; }
	/// <summary>
	/// 次数文本
	/// </summary>
	public string Des { get; private set; }
	/// <summary>
	/// 次数文本
	/// </summary>
	public string Des1 { get; private set; }
	/// <summary>
	/// 次数文本
	/// </summary>
	public string Des2 { get; private set; }
	/// <summary>
	/// 预览
	/// </summary>
	public int ItemDisplay { get; private set; }
	/// <summary>
	/// 图片预览
	/// </summary>
	public string PictureDisplay { get; private set; }
	/// <summary>
	/// 服ID
	/// </summary>
	public string ServerId { get; private set; }
	/// <summary>
	/// 快捷购买
	/// </summary>
	public int QuickPurchase { get; private set; }
	/// <summary>
	/// 开启时间文本
	/// </summary>
	public string OpenTimevalue { get; private set; }

	/// <summary>
	/// Every column is required. A missing key, or a JSON value of a different type than the cast,
	/// throws during loading, so one bad row stops the whole table.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		ActID = (int)(jsonData["ActID"]);
		Id = (int)(jsonData["Id"]);
		Reward = (string)(jsonData["Reward"]);
		Probability = (string)(jsonData["Probability"]);
		Icon = (string)(jsonData["Icon"]);
		GetCountType = (string)(jsonData["GetCountType"]);
		RechargeId = (string)(jsonData["RechargeId"]);
		// The integer is cast to the enum without any range check, so an unknown code loads
		// silently as an undefined CarnivalOpenType value.
		OpenType = (CarnivalOpenType)(int)(jsonData["OpenType"]);
		timetype = (int)(jsonData["timetype"]);
		timevalue = (string)(jsonData["timevalue"]);
		Count = (int)(jsonData["Count"]);
		Des = (string)(jsonData["Des"]);
		Des1 = (string)(jsonData["Des1"]);
		Des2 = (string)(jsonData["Des2"]);
		ItemDisplay = (int)(jsonData["ItemDisplay"]);
		PictureDisplay = (string)(jsonData["PictureDisplay"]);
		ServerId = (string)(jsonData["ServerId"]);
		QuickPurchase = (int)(jsonData["QuickPurchase"]);
		OpenTimevalue = (string)(jsonData["OpenTimevalue"]);
	}
}
