/*
 * Holds one guard star-up recipe. Init reads the ids directly and turns the CostItem text into a
 * single ItemInfo.
 */
using LitJson;
public class GuardComposeMeta : IMeta
{
	/// <summary>
	/// 守护ID
	/// </summary>
	public int ItemIdx { get; private set; }
	/// <summary>
	/// 提升星级
	/// </summary>
	public int AscendingStar { get; private set; }
	/// <summary>
	/// 消耗物品
	/// </summary>
	public ItemInfo CostItem { get; private set; }
	/// <summary>
	/// 生成物品
	/// </summary>
	public int ComposeItemIdx { get; private set; }

	public void Init(JsonData jsonData)
	{
		ItemIdx = (int)(jsonData["ItemIdx"]);
		AscendingStar = (int)(jsonData["AscendingStar"]);
		// This is a single entry split on ':' only, so each row holds one cost item.
		CostItem = ToolManager.Instance.ConvertStringToItemInfo((string)(jsonData["CostItem"]), ":", false);
		ComposeItemIdx = (int)(jsonData["ComposeItemIdx"]);
	}
}
