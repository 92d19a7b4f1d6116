/*
 * Loads one territory war shop item. The CostItem string becomes an ItemInfo through ToolManager,
 * and the AttributeDisplay column becomes a list of AttributeInfo id/value pairs. The other
 * columns are copied as they are.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

[MetaClass("territorywarshop.json", DBName.TerritoryWarShopDB, "GoodsId")]
public class TerritoryWarShopMeta : IMeta {
	public int SeasonId { get; private set; }
	public int GoodsId { get; private set; }
	public ItemInfo CostItem { get; private set; }
	public string Job { get; private set; }
	public int TitleId { get; private set; }
	public int BuffType { get; private set; }
	public int BuffGroupId { get; private set; }
	public List<AttributeInfo> AttributeInfos { get; private set; }
	public int AddWarPoint { get; private set; }

	public void Init(JsonData jsonData) {
		SeasonId = (int)jsonData["SeasonId"];
		GoodsId = (int)jsonData["GoodsId"];
		var costItemStr = (string)jsonData["CostItem"];
		CostItem = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(costItemStr);
		Job = (string)jsonData["Job"];
		TitleId = (int)jsonData["TitleId"];
		BuffType = (int)jsonData["BuffType"];
		BuffGroupId = (int)jsonData["BuffGroupId"];
		// AttributeDisplay is a comma list of id:value pairs; for example "3:150,7:2" gives two
		// entries, ids 3 and 7, with their values kept as text. A null or empty string gives an
		// empty list, and a pair without a colon throws IndexOutOfRangeException.
		var attributeDisplayStr =(string) jsonData["AttributeDisplay"];
		AttributeInfos =new List<AttributeInfo>();
		if (!string.IsNullOrEmpty(attributeDisplayStr))
		{
			var str = attributeDisplayStr.Split(',');
			for (int i = 0, j = str.Length; i < j; i++)
			{
				var attributeInfo = str[i];
				var infos = attributeInfo.Split(':');
				AttributeInfos.Add(new AttributeInfo{attrId=int.Parse(infos[0]),attrValue = infos[1]});
			}
		}
		AddWarPoint = (int) jsonData["AddWarPoint"];
	}
}

public class AttributeInfo {
	public int attrId;
	public string attrValue;
}
