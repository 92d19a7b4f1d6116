/*
 * Parses one shop item row: its group, level gate, type and price, one reward item parsed from
 * colon text, its order inside the group, and a set of season numbers.
 */
using System.Collections.Generic;


/// <summary>
/// 拼多多刷新机制 - 商店(多种)  PDDShop.json
/// </summary>
public class PDDShopMeta : IMeta
{
    /// <summary>
    /// 序列号
    /// </summary>
    public int ID { get; private set; }

    /// <summary>
    /// 商品组ID
    /// </summary>
    public int ShopId { get; private set; }

    /// <summary>
    /// 所需角色等级
    /// </summary>
    public int Level { get; private set; }
    /// <summary>
    /// 商品类型
    /// </summary>
    public int ShopType { get; private set; }

    /// <summary>
    /// 购买价格
    /// </summary>
    public int Price { get; private set; }

    /// <summary>
    /// 物品ID
    /// </summary>
    public ItemInfo OrdinaryRewards { get; private set; }
    /// <summary>
    /// 在指定商品组ID中 该道具出现的顺序
    /// </summary>
    public int OrderID { get; private set; }

    /// <summary>
    /// 赛季中时间范围
    /// </summary>
    public HashSet<int> SeasonRange { get; private set; }

    public int State { get; private set; }
    public void Init(LitJson.JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        ShopId = (int)jsonData["ShopId"];
        Level = (int)jsonData["Level"];
        ShopType = (int)jsonData["ShopType"];
        Price = (int)jsonData["Price"];
        // ToolManager converts the reward text into a single ItemInfo using ':' as the separator;
        // the flag true is passed through as given.
        OrdinaryRewards = ToolManager.Instance.ConvertStringToItemInfo((string)jsonData["OrdinaryRewards"],":",true);
        OrderID = (int)jsonData["OrderID"];
        SeasonRange = new HashSet<int>();
        // SeasonRange is a comma list stored as a set, so "1,2,2" collapses to {1, 2}; an empty
        // field makes int.Parse throw.
        string[] seasonRanges = ((string)jsonData["SeasonRange"]).Split(',');
        for (int i = 0; i < seasonRanges.Length; i++)
        {
            SeasonRange.Add(int.Parse(seasonRanges[i]));
        }
        State = (int)jsonData["State"];
    }
}
