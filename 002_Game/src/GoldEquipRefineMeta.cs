using LitJson;
/// <summary>
/// Refine cost and attribute config per job, grade and slot. Here EquipPos stays a plain int
/// instead of an enum.
/// </summary>
public class GoldEquipRefineMeta : IMeta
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
	/// 洗练区域
	/// </summary>
	public int EquipPos { get; private set; }
	/// <summary>
	/// 消耗材料
	/// </summary>
	public string ExpendMat { get; private set; }
	/// <summary>
	/// 属性配置
	/// </summary>
	public string AttributeData { get; private set; }
	/// <summary>
	/// 最大次数
	/// </summary>
	public int MaxNumber { get; private set; }
	/// <summary>
	/// 消耗金钱
	/// </summary>
	public int ExpendMoney { get; private set; }

	/// <summary>
	/// ExpendMat and AttributeData remain raw strings, and every column must exist.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		Job = (int)(jsonData["Job"]);
		Grade = (int)(jsonData["Grade"]);
		EquipPos = (int)(jsonData["EquipPos"]);
		ExpendMat = (string)(jsonData["ExpendMat"]);
		AttributeData = (string)(jsonData["AttributeData"]);
		MaxNumber = (int)(jsonData["MaxNumber"]);
		ExpendMoney = (int)(jsonData["ExpendMoney"]);
	}
}
