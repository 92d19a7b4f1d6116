/*
 * Holds one equipment item row and lookups derived from it. Init copies the scalar fields and
 * parses NeedJob into a job list and NeedAttrPoints into a dictionary. It also builds a private
 * attribute dictionary from AttrList through SetEquipPropDict. CheckJobAvailable and
 * GetEquipPropDict read that parsed state, so both need Init to have run.
 */
using System;
using LitJson;
using System.Collections.Generic;
using static ToolManager;
public class ItemEquipMeta : IMeta
{
	/// <summary>
	/// 道具ID
	/// </summary>
	public int ItemIdx { get; private set; }
	/// <summary>
	/// 道具英文名
	/// </summary>
	public string Name { get; private set; }
	/// <summary>
	/// 装备阶数
	/// </summary>
	public int Grade { get; private set; }
	/// <summary>
	/// 储备精炼
	/// </summary>
	public int TierInit { get; private set; }
	/// <summary>
	/// 外貌ID
	/// </summary>
	public int Appr { get; private set; }

    /// <summary>
    /// 武器类型：若非武器则写-1
    /// 0单手剑 1双手剑 3弓 4单手杖 5双手杖 7匕首 8双刀... 若为武器且拥有专属影子舞装需继续拓展
    /// </summary>
    public EnumWeaponType WeaponType { get; private set; }
    /// <summary>
    /// 装备精炼ID
    /// </summary>
    public int EquipAscendingStarId { get; private set; }
	/// <summary>
	/// 品质
	/// </summary>
	public int Quality { get; private set; }
	/// <summary>
	/// 套装ID List
	/// </summary>
	public string SuitId { get; private set; }
	/// <summary>
	/// 最大附魔等级
	/// </summary>
	public int AdditionalLevelMax { get; private set; }
	/// <summary>
	/// 基础属性组 |E-点数 字符串映射属性
	/// </summary>
	public string AttrList { get; private set; }
	/// <summary>
	/// 强化等级
	/// </summary>
	public int StrengthenLevelMax { get; private set; }
	/// <summary>
	/// 觉醒等级
	/// </summary>
	public int Cultivate { get; private set; }
	/// <summary>
	/// 装备类型 E
	/// </summary>
	public EnumEquipPos EquipPos { get; private set; }
	/// <summary>
	/// 精炼等级  影子圣遗物使用
	/// </summary>
	public int StarLevel { get; private set; }

	public void Init(JsonData jsonData)
	{
		ItemIdx = (int)(jsonData["ItemIdx"]);
		Name = (string)(jsonData["Name"]);
		Grade = (int)(jsonData["Grade"]);
		TierInit = (int)(jsonData["TierInit"]);
		Appr = (int)(jsonData["Appr"]);
		WeaponType = (EnumWeaponType)(int)(jsonData["WeaponType"]);
		EquipAscendingStarId = (int)(jsonData["EquipAscendingStarId"]);
		Quality = (int)(jsonData["Quality"]);
		SuitId = (string)(jsonData["SuitId"]);
		AdditionalLevelMax = (int)(jsonData["AdditionalLevelMax"]);
		AttrList = (string)(jsonData["AttrList"]);
		StrengthenLevelMax = (int)(jsonData["StrengthenLevelMax"]);
		Cultivate = (int)(jsonData["Cultivate"]);
		string needJobStr = (string)(jsonData["NeedJob"]);
		NeedJob = ToolManager.Instance.ConvertStringToListInt(needJobStr, ",");
		// Unlike the other int fields, EquipPos arrives as a string and is parsed, so the JSON
		// value must be a quoted number.
		EquipPos = (EnumEquipPos)int.Parse((string)(jsonData["EquipPos"]));
		string needAttrStr = (string)(jsonData["NeedAttrPoints"]);
		// NeedAttrPoints uses '|' between entries, whereas AttrList uses ','.
		NeedAttrPoints = ToolManager.Instance.ConverStringToDicInt(needAttrStr, "|", ":");
		// This call must follow the AttrList assignment, since the dictionary is built from it.
		SetEquipPropDict();
		StarLevel = (int)(jsonData["StarLevel"]);
	}

	public List<int> NeedJob;
	public Dictionary<int, int> NeedAttrPoints;

	/// <summary>
	/// 佩戴是否符合条件
	/// </summary>
	/// <param name="job"></param>
	public bool CheckJobAvailable(EnumJob job)
	{
		// Necklace, both ring slots and WenShi skip the job check and return true for any job.
		if (this.EquipPos == EnumEquipPos.Necklace
			|| this.EquipPos == EnumEquipPos.Ring
			|| this.EquipPos == EnumEquipPos.Ring2
			|| this.EquipPos == EnumEquipPos.WenShi)
		{
			return true;
		}
		return NeedJob.Contains((int)job);
	}

	private Dictionary<int, int> _equipPropDict;

	public void SetEquipPropDict()
	{
		// A new dictionary is made on each call, so calling again rebuilds it from the current
		// AttrList. A null or empty AttrList leaves it empty.
		_equipPropDict = new Dictionary<int, int>();
		if (string.IsNullOrEmpty(AttrList))
		{
			return;
		}
		var attrEntries = AttrList.Split(",");
		int len = attrEntries.Length;
		for (int i = 0; i < len; i++)
		{
			string[] attrAndValue = attrEntries[i].Split(":");
			int attrType = int.Parse(attrAndValue[0]);
			int attrValueAndStep = int.Parse(attrAndValue[1]);
			// For "7:100,8:50" this gives {7: 100, 8: 50}. A repeated attribute id makes Add
			// throw, and an entry without ':' fails on attrAndValue[1].
			_equipPropDict.Add(attrType, attrValueAndStep);
		}
	}

	public Dictionary<int, int> GetEquipPropDict()
	{
		// Returns the stored dictionary itself, so changes by a caller affect later reads.
		return _equipPropDict;
	}
}
