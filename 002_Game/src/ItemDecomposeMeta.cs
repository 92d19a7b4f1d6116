/*
 * Holds one decompose row keyed by Grade, Quality, StrengthenLv and EquipPos, with the items it
 * returns.
 */
using LitJson;
using System.Collections.Generic;
public class ItemDecomposeMeta : IMeta
{
	/// <summary>
	/// 品阶
	/// </summary>
	public int Grade { get; private set; }
	/// <summary>
	/// 品质
	/// </summary>
	public int Quality { get; private set; }
	/// <summary>
	/// 强化等级
	/// </summary>
	public int StrengthenLv { get; private set; }
	/// <summary>
	/// 装备部位
	/// </summary>
	public string EquipPos { get; private set; }
	/// <summary>
	/// 返回物品
	/// </summary>
	public List<ItemInfo> ReturnItem { get; private set; }

	public void Init(JsonData jsonData)
	{
		Grade = (int)(jsonData["Grade"]);
		Quality = (int)(jsonData["Quality"]);
		StrengthenLv = (int)(jsonData["StrengthenLv"]);
		// EquipPos is kept as raw text, not converted to a number or enum.
		EquipPos = (string)(jsonData["EquipPos"]);
		// Entries are separated by ',' and the fields inside an entry by ':'.
		ReturnItem = ToolManager.Instance.ConvertStringToItemInfoList((string)(jsonData["ReturnItem"]), ",", ":", true);
	}
}
