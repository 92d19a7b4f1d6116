/// <summary>
/// 拼多多 - 优惠券 PDDCoupon.json
/// </summary>
public class PDDCouponMeta : IMeta
{
    /// <summary>
    /// 优惠券Id
    /// </summary>
    public int ID { get; private set; }
    /// <summary>
    /// 达到充值界限
    /// </summary>
    public int QualifyPrice { get; private set; }
    /// <summary>
    /// 返利金额
    /// </summary>
    public int RebatePrice { get; private set; }
    /// <summary>
    /// 优惠券icon
    /// </summary>
    public string Icon { get; private set; }
    /// <summary>
    /// 优惠券名字
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// 显示序号
    /// </summary>
    public int Order { get; private set; }

    /// <summary>
    /// Six required keys. Prices stay whole integers as stored, with no unit conversion at load.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        QualifyPrice = (int)jsonData["QualifyPrice"];
        RebatePrice = (int)jsonData["RebatePrice"];
        Icon = (string)jsonData["Icon"];
        Name = (string)jsonData["Name"];
        // Order is a separate column from ID, so display order need not follow IDs.
        Order = (int)jsonData["Order"];
    }
}
