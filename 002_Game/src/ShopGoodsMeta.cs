using LitJson;

/// <summary>
/// LimitType is kept as the raw int code and is not mapped to EnumLimitBuyType as SeasonShopMeta
/// does, so readers must interpret the code themselves.
/// </summary>
public class ShopGoodsMeta : IMeta
{
	/// <summary> 商店ID </summary>
	public int ShopID { get; private set; }
	/// <summary> 角标标记ID </summary>
	public int Tag { get; private set; }
	/// <summary> 区服   MarketID:1000,1001,1002 </summary>
	public int Marketid { get; private set; }
	/// <summary> 区服发展阶段  1,2,3 </summary>
	public int ServerPhase { get; private set; }
	/// <summary> 购买道具&数量 itemid1:num1,itemid2:num2,…… </summary>
	public string BuyItem { get; private set; }
	/// <summary> 货币类型 goldpay,1001:1|itemid32:1 </summary>
	public string Currency { get; private set; }
	/// <summary> 限购类型 </summary>
	public int LimitType { get; private set; }
	/// <summary> 限购次数 </summary>
	public int LimitNumber { get; private set; }
	
	public string version1 { get; private set; }
	
	public int timetype1 { get; private set; }
	
	public string timevalue1 { get; private set; }
	
	public void Init(JsonData jsonData)
	{
		ShopID = (int)jsonData["ShopID"];
		Tag = (int)jsonData["Tag"];
		Marketid = (int)jsonData["Marketid"];
		ServerPhase = (int)jsonData["ServerPhase"];
		// BuyItem and Currency stay unparsed strings in the layouts given in their summaries.
		// Splitting them is left to the reader.
		BuyItem = (string)jsonData["BuyItem"];
		Currency = (string)jsonData["Currency"];
		LimitType = (int)jsonData["LimitType"];
		LimitNumber = (int)jsonData["LimitNumber"];
		version1 = (string)jsonData["version1"];
		timetype1 = (int)jsonData["timetype1"];
		timevalue1 = (string)jsonData["timevalue1"];
	}
}
