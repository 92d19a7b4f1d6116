/*
 * Holds one strengthen-level row for a Job, Grade and EquipPos. Init stores the PropValue text
 * raw, and the PropValue property parses it into an int dictionary only on first read.
 */
using LitJson;
using System.Collections.Generic;
public class GoldEquipStrengthenMeta : IMeta
{
	public int Job { get; private set; }
	public int Grade { get; private set; }
	public int StrengthenLevel { get; private set; }
	public int EquipPos { get; private set; }
	/// <summary>
	/// 强化上限
	/// </summary>
	public int Max { get; private set; }
	/// <summary>
	/// 强化增加属性
	/// </summary>
	private string _strPropValue;
	private Dictionary<int, int> _propValue;
	/// <summary>
	/// Init must run before the first read, since parsing uses _strPropValue. Once a non-null
	/// dictionary is cached, later Init calls do not clear it, so it keeps reflecting the string
	/// seen at first access.
	/// </summary>
	public Dictionary<int, int> PropValue
	{
		get
		{
			// A null result from the parser is not cached, so parsing repeats on every read until
			// it returns a dictionary.
			if (_propValue == null)
			{
				_propValue = ToolManager.Instance.ConverStringToDicInt(_strPropValue, ",", ":");
			}
			return _propValue;
		}
	}
	/// <summary>
	/// 强化消耗金钱
	/// </summary>
	public int ExpendMoney { get; private set; }
	/// <summary>
	/// 强化消耗材料
	/// </summary>
	public string ExpendMat { get; private set; }
	/// <summary>
	/// 强化消耗材料ID
	/// </summary>
	public int MatID { get; private set; }
	/// <summary>
	/// 最大使用材料数量
	/// </summary>
	public int MaxMatNum { get; private set; }
	/// <summary>
	/// 成功率
	/// </summary>
	public int SuccessRate { get; private set; }
	/// <summary>
	/// 失败强化等级下降
	/// </summary>
	public int LevelReduce { get; private set; }

	public void Init(JsonData jsonData)
	{
		Job = (int)(jsonData["Job"]);
		Grade = (int)(jsonData["Grade"]);
		StrengthenLevel = (int)(jsonData["StrengthenLevel"]);
		EquipPos = (int)(jsonData["EquipPos"]);
		Max = (int)(jsonData["Max"]);
		_strPropValue = (string)(jsonData["PropValue"]);
		ExpendMoney = (int)(jsonData["ExpendMoney"]);
		ExpendMat = (string)(jsonData["ExpendMat"]);
		MatID = (int)(jsonData["MatID"]);
		MaxMatNum = (int)(jsonData["MaxMatNum"]);
		SuccessRate = (int)(jsonData["SuccessRate"]);
		LevelReduce = (int)(jsonData["LevelReduce"]);
	}
}
