using LitJson;
/// <summary>
/// One resonance level per job and grade. ResonanceType is kept as an unparsed string.
/// </summary>
public class GoldEquipResonanceMeta : IMeta
{
	/// <summary>
	/// 职业
	/// </summary>
	public int Job { get; private set; }
	/// <summary>
	/// 品阶
	/// </summary>
	public int Grade { get; private set; }
	/// <summary>
	/// 共鸣等级
	/// </summary>
	public int ResonanceLevel { get; private set; }
	/// <summary>
	/// 共鸣属性
	/// </summary>
	public string ResonanceType { get; private set; }

	public void Init(JsonData jsonData)
	{
		Job = (int)(jsonData["Job"]);
		Grade = (int)(jsonData["Grade"]);
		ResonanceLevel = (int)(jsonData["ResonanceLevel"]);
		ResonanceType = (string)(jsonData["ResonanceType"]);
	}
}
