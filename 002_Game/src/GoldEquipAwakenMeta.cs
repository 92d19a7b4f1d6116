using LitJson;
using System.Collections.Generic;
/// <summary>
/// One awaken step for a job, grade, star level and equipment slot. Two of its columns are parsed
/// into collections at load time.
/// </summary>
public class GoldEquipAwakenMeta : IMeta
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
	/// 星级
	/// </summary>
	public int StarLevel { get; private set; }
	/// <summary>
	/// 装备部位
	/// </summary>
	public int EquipPos { get; private set; }
	/// <summary>
	/// 突破到此阶段的最大星级
	/// </summary>
	public int MaxStar { get; private set; }
	/// <summary>
	/// 增加的星级属性
	/// </summary>
	public string PropValue { get; private set; }
	/// <summary>
	/// 消耗的金钱
	/// </summary>
	public int ExpendMoney { get; private set; }
	/// <summary>
	/// 突破需要消耗的材料
	/// </summary>
	public string ExpendMat { get; private set; }
	/// <summary>
	/// 解锁洗练属性
	/// </summary>
	public Dictionary<int, List<int>> AttributeDatabase { get; private set; }
	/// <summary>
	/// 解锁次数
	/// </summary>
	public int UnlockAttribute { get; private set; }
	/// <summary>
	/// 转觉后属性加成
	/// </summary>
	public string AttributeUp { get; private set; }
	/// <summary>
	/// 获得幻化点数
	/// </summary>
	public int GetIllusion { get; private set; }
	/// <summary>
	/// 分解获得道具
	/// </summary>
	public List<ItemInfo> Disassemble { get; private set; }

	/// <summary>
	/// The packed columns are parsed here once. A malformed string fails the load rather than
	/// failing on first use.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		Job = (int)(jsonData["Job"]);
		Grade = (int)(jsonData["Grade"]);
		StarLevel = (int)(jsonData["StarLevel"]);
		EquipPos = (int)(jsonData["EquipPos"]);
		MaxStar = (int)(jsonData["MaxStar"]);
		PropValue = (string)(jsonData["PropValue"]);
		ExpendMoney = (int)(jsonData["ExpendMoney"]);
		ExpendMat = (string)(jsonData["ExpendMat"]);
		// The packed string is split with ',' and ':' into a map of int lists, so each key and
		// number must parse as an integer.
		AttributeDatabase = ToolManager.Instance.ConverStringToDicListInt((string)(jsonData["AttributeDatabase"]), ",", ":");
		UnlockAttribute = (int)(jsonData["UnlockAttribute"]);
		AttributeUp = (string)(jsonData["AttributeUp"]);
		GetIllusion = (int)(jsonData["GetIllusion"]);
		// This uses the same separators as AttributeDatabase but passes false as the last flag,
		// unlike the other item lists in these tables.
		Disassemble = ToolManager.Instance.ConvertStringToItemInfoList((string)(jsonData["Disassemble"]), ",", ":", false);
	}
}
