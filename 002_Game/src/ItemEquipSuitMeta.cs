using LitJson;
public class ItemEquipSuitMeta : IMeta
{
	/// <summary>
	/// 道具ID
	/// </summary>
	public int ItemIdx { get; private set; }
	/// <summary>
	/// 道具名称
	/// </summary>
	public string Name { get; private set; }
	/// <summary>
	/// 增加属性 0 6000:7:1-3 万分比:属性ID:参加属性的装备数量(-1为全身)-多个属性以-分割 
	/// </summary>
	public string SuitAttribute { get; private set; }
	/// <summary>
	/// 套装特效Res
	/// </summary>
	public string Fx { get; private set; }

	/// <summary>
	/// SuitAttribute and Fx are kept as raw strings, and nothing here parses them.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		ItemIdx = (int)(jsonData["ItemIdx"]);
		Name = (string)(jsonData["Name"]);
		SuitAttribute = (string)(jsonData["SuitAttribute"]);
		Fx = (string)(jsonData["Fx"]);
	}
}
