/*
 * Holds one season stage's PVP point caps, which Init unpacks from a single comma-separated
 * MaxMilitaryCore column into five integer limits.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// pvp赛季荣耀点控制表
/// </summary>
public class SeasonStagePvpScoreMeta : IMeta
{
	public int SeasonId { get; private set; }
	public int SeasonstageId { get; private set; }
	public int DailyLimit { get; private set; }
	public int TerritoryLimit { get; private set; }
	public int FieldLimit { get; private set; }
	public int LimitMoney { get; private set; }
	public int LimitPer { get; private set; }
	public void Init(JsonData jsonData)
	{
		SeasonId = (int)jsonData["SeasonId"];
		SeasonstageId = (int)jsonData["SeasonstageId"];
		
		// The column must hold at least five numbers in this order. For example, "10,20,30,40,50"
		// sets DailyLimit to 10 through LimitPer to 50, and fewer entries make the list index
		// throw.
		List<int> list = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["MaxMilitaryCore"], ",");
		DailyLimit =list[0];
		TerritoryLimit = list[1];
		FieldLimit = list[2];
		LimitMoney = list[3];
		LimitPer = list[4];
	}

}
