using LitJson;
using System.Collections.Generic;
/// <summary>
/// One illusion level for a job, grade and slot.
/// </summary>
public class GoldEquipIllusionMeta : IMeta
{
	/// <summary>
	/// 职业
	/// </summary>
	public int Job { get; private set; }
	/// <summary>
	/// 阶段
	/// </summary>
	public int Grade { get; private set; }
	/// <summary>
	/// 幻化等级
	/// </summary>
	public int IllusionLv { get; private set; }
	/// <summary>
	/// 获得幻化点
	/// </summary>
	public int GetIllusion { get; private set; }
	/// <summary>
	/// 幻化属性
	/// </summary>
	public string IllusionValue { get; private set; }
	/// <summary>
	/// 幻化外貌
	/// </summary>
	public List<int> ApprId { get; private set; }
	/// <summary>
	/// 开放部位
	/// </summary>
	public EnumEquipPos EquipPos { get; private set; }
	/// <summary>
	/// 最大幻化等级
	/// </summary>
	public int LvMax { get; private set; }

	public void Init(JsonData jsonData)
	{
		Job = (int)(jsonData["Job"]);
		Grade = (int)(jsonData["Grade"]);
		IllusionLv = (int)(jsonData["IllusionLv"]);
		GetIllusion = (int)(jsonData["GetIllusion"]);
		IllusionValue = (string)(jsonData["IllusionValue"]);
		// Appearance IDs come from a comma-separated list.
		ApprId = ToolManager.Instance.ConvertStringToListInt((string)(jsonData["ApprId"]), ",");
		// The slot code is cast to the enum unchecked, so an unknown value is not rejected.
		EquipPos = (EnumEquipPos)(int)(jsonData["EquipPos"]);
		LvMax = (int)(jsonData["LvMax"]);
	}
}
