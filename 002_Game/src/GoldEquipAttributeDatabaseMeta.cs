/*
 * Holds one table row. Init copies each JSON field straight into a read-only property and leaves
 * the Attribute string unparsed.
 */
using System;
using LitJson;
public class GoldEquipAttributeDatabaseMeta : IMeta
{
	public int Type { get; private set; }
	/// <summary>
	/// 品阶
	/// </summary>
	public int Grade { get; private set; }
	public int DatabaseId { get; private set; }
	/// <summary>
	/// 等级
	/// </summary>
	public int Lv { get; private set; }
	/// <summary>
	/// 洗练属性
	/// </summary>
	public string Attribute { get; private set; }
	/// <summary>
	/// 最大洗练次数
	/// </summary>
	public int LvMax { get; private set; }

	public void Init(JsonData jsonData)
	{
		// Each (int) cast needs a JSON integer, so a quoted number in the data fails here.
		Type = (int)(jsonData["Type"]);
		Grade = (int)(jsonData["Grade"]);
		DatabaseId = (int)(jsonData["DatabaseId"]);
		Lv = (int)(jsonData["Lv"]);
		Attribute = (string)(jsonData["Attribute"]);
		LvMax = (int)(jsonData["LvMax"]);
	}
}
