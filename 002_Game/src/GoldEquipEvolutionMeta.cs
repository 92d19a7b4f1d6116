/*
 * Holds one grade's evolution row. Init converts the percentage to a fraction and turns the
 * delimited strings into lists and dictionaries through ToolManager, so callers read parsed
 * collections rather than raw text.
 */
using LitJson;
using System.Collections.Generic;
public class GoldEquipEvolutionMeta : IMeta
{
	/// <summary>
	/// 品阶
	/// </summary>
	public int Grade { get; private set; }
	/// <summary>
	/// 进化概率
	/// </summary>
	public float EvolutionProbability { get; private set; }
	/// <summary>
	/// 品阶提升消耗道具
	/// </summary>
	public List<ItemInfo> EvolutionConsume { get; private set; }
	/// <summary>
	/// 强化进化阈值
	/// </summary>
	public int StrengthenThreshold { get; private set; }
	/// <summary>
	/// 突破进化阈值
	/// </summary>
	public int AwakenThreshold { get; private set; }
	/// <summary>
	/// 突破减少优化
	/// </summary>
	public Dictionary<int, List<int>> AwakenReduce { get; private set; }
	/// <summary>
	/// 强化进化并行
	/// </summary>
	public Dictionary<int, List<string>> StrengthenParallel { get; private set; }
	/// <summary>
	/// 升阶材料ID
	/// </summary>
	public int MatID { get; private set; }
	/// <summary>
	/// 最大单次使用材料数量
	/// </summary>
	public int MaxMatNum { get; private set; }
	/// <summary>
	/// 进化星级继承道具ID
	/// </summary>
	public int StarItemID { get; private set; }

	public void Init(JsonData jsonData)
	{
		Grade = (int)(jsonData["Grade"]);
		// The stored value is a whole percentage scaled to a fraction, so 35 becomes 0.35f. The
		// field must be a JSON integer, so a fractional entry fails the cast.
		EvolutionProbability = (int)jsonData["EvolutionProbability"]*0.01f;
		EvolutionConsume = ToolManager.Instance.ConvertStringToItemInfoList((string)(jsonData["EvolutionConsume"]), ",", ":", true);
		StrengthenThreshold = (int)(jsonData["StrengthenThreshold"]);
		AwakenThreshold = (int)(jsonData["AwakenThreshold"]);
		// AwakenReduce and StrengthenParallel both use ',' between entries and ':' inside an
		// entry, but the first yields int lists and the second yields string lists.
		AwakenReduce = ToolManager.Instance.ConverStringToDicListInt((string)(jsonData["AwakenReduce"]), ",", ":");
		StrengthenParallel = ToolManager.Instance.ConverStringToDicListStr((string)(jsonData["StrengthenParallel"]), ",", ":");
		MatID = (int)(jsonData["MatID"]);
		MaxMatNum = (int)(jsonData["MaxMatNum"]);
		StarItemID = (int)(jsonData["StarItemID"]);
	}
}
