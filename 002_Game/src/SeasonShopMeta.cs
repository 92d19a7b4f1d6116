/*
 * Builds one season shop row from a LitJson object. Init copies each column into read-only
 * properties and turns the numeric LimitType code into an EnumLimitBuyType. LockState and
 * LockValue are the only members Init does not fill.
 */
using LitJson;

public class SeasonShopMeta : IMeta
{
	/// <summary> 商店ID </summary>
	public int ShopID { get;private set; }
	/// <summary> 角标标记ID </summary>
	public int Tag { get;private set; }
	/// <summary> 购买道具&数量 </summary>
	public string BuyItem { get;private set; }
	/// <summary> 货币类型 </summary>
	public string Currency { get;private set; }
	/// <summary> 限购类型 </summary>
	public EnumLimitBuyType LimitBuyType { get;private set; }
	/// <summary> 限购次数 </summary>
	public int LimitNumber { get;private set; }
	/// <summary> 赛季ID </summary>
	public int SeasonId { get;private set; }
	/// <summary> 赛季阶段ID </summary>
	public int SeasonstageId { get;private set; }
	/// <summary> 荣耀点数</summary>
	public int PvpNeed { get;private set; }
	/// <summary> 勇者积分</summary>
	public int PveNeed { get;private set; }
	/// <summary> 等级 </summary>
	public int LvNeed { get;private set; }
	/// <summary> 职业 </summary>
	public int JobNeed { get;private set; }
	
	/// <summary>
	/// Not read from JSON, so both start at 0 and only change when other code assigns them.
	/// </summary>
	public int LockState { get; set; }
	public int LockValue { get; set; }
	
	
	public void Init(JsonData jsonData)
	{
		ShopID = (int)jsonData["ShopID"];
		Tag = (int)jsonData["Tag"];
		BuyItem = (string)jsonData["BuyItem"];
		Currency = (string)jsonData["Currency"];
		int type = (int)jsonData["LimitType"];
		// Codes map 1 to DayLimit, 2 to WeekLimit, 3 to SeasonLimit and 4 to TotalLimit. 0 or any
		// other code falls back to NoLimit; for example, 7 gives NoLimit.
		switch (type)
		{
			case 1:
				LimitBuyType = EnumLimitBuyType.DayLimit;
				break;
			case 2:
				LimitBuyType = EnumLimitBuyType.WeekLimit;
				break;
			case 4:
				LimitBuyType = EnumLimitBuyType.TotalLimit;
				break;
			case 3:
				LimitBuyType = EnumLimitBuyType.SeasonLimit;
				break;
			default:
				LimitBuyType = EnumLimitBuyType.NoLimit;
				break;
		}

		LimitNumber = (int)jsonData["LimitNumber"];
		SeasonId = (int)jsonData["SeasonId"];
		SeasonstageId = (int)jsonData["SeasonstageId"];
		PvpNeed = (int)jsonData["PvpNeed"];
		PveNeed = (int)jsonData["PveNeed"];
		LvNeed = (int)jsonData["LvNeed"];
		JobNeed = (int)jsonData["JobNeed"];
	}
}
