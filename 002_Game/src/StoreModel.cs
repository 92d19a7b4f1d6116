/// <summary>
/// Purchase count for one shop item, keyed by the server-side item id.
/// </summary>
public class StoreModel
{
    /// <summary>
    /// 商品ID（在服务器的ID）
    /// </summary>
    public int shopId { get; set; }

    /// <summary>
    /// 购买次数
    /// </summary>
    public int buyCount { get; set; }
}
