using LitJson;
/// <summary>
/// One badge totem. Indexes and Condition are kept as raw strings, with no parsing or validation
/// here.
/// </summary>
public class GuildBadgeMeta : IMeta
{
	/// <summary>
	/// 图腾ID
	/// </summary>
	public int ID { get; private set; }
	/// <summary>
	/// 图腾名
	/// </summary>
	public string Name { get; private set; }
	/// <summary>
	/// 图腾部位
	/// </summary>
	public string Indexes { get; private set; }
	/// <summary>
	/// 激活条件
	/// </summary>
	public string Condition { get; private set; }
	/// <summary>
	/// 图标
	/// </summary>
	public string Display { get; private set; }

	public void Init(JsonData jsonData)
	{
		ID = (int)(jsonData["ID"]);
		Name = (string)(jsonData["Name"]);
		Indexes = (string)(jsonData["Indexes"]);
		Condition = (string)(jsonData["Condition"]);
		Display = (string)(jsonData["Display"]);
	}
}
