using LitJson;
/// <summary>
/// Places a guardian item and its level in a grid slot.
/// </summary>
public class GuardMeta : IMeta
{
	/// <summary>
	/// 格子ID
	/// </summary>
	public int GridIdx { get; private set; }
	/// <summary>
	/// 道具ID
	/// </summary>
	public int ItemIdx { get; private set; }
	/// <summary>
	/// 等级
	/// </summary>
	public int Level { get; private set; }

	public void Init(JsonData jsonData)
	{
		GridIdx = (int)(jsonData["GridIdx"]);
		ItemIdx = (int)(jsonData["ItemIdx"]);
		Level = (int)(jsonData["Level"]);
	}
}
