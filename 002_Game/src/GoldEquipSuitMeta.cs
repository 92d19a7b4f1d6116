/*
 * Holds one suit row. Init copies the suit id and its attribute text, which stays unparsed.
 */
using LitJson;
public class GoldEquipSuitMeta : IMeta
{
	/// <summary>
	/// ID
	/// </summary>
	public int SuitId { get; private set; }
	/// <summary>
	/// 套装属性
	/// </summary>
	public string SuitAttribute { get; private set; }

	public void Init(JsonData jsonData)
	{
		SuitId = (int)(jsonData["SuitId"]);
		SuitAttribute = (string)(jsonData["SuitAttribute"]);
	}
}
