using LitJson;
/// <summary>
/// One cumulative-recharge reward tier, linked to its event through ActID.
/// </summary>
public class GodMoonTotalMeta : IMeta
{
	/// <summary>
	/// ID
	/// </summary>
	public int ID { get; private set; }
	/// <summary>
	/// ID
	/// </summary>
	public int ActID { get; private set; }
	/// <summary>
	/// 累计充值
	/// </summary>
	public int Count { get; private set; }
	/// <summary>
	/// 奖品
	/// </summary>
	public string Reward { get; private set; }
	/// <summary>
	/// 预览
	/// </summary>
	public int Show { get; private set; }

	/// <summary>
	/// Reward stays a raw string, and all five columns must be present.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		ID = (int)(jsonData["ID"]);
		ActID = (int)(jsonData["ActID"]);
		Count = (int)(jsonData["Count"]);
		Reward = (string)(jsonData["Reward"]);
		Show = (int)(jsonData["Show"]);
	}
}
