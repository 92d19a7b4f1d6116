/// <summary>
/// Red-dot key PddShopView's coupon button binds: the spins left that PddShopModel registers.
/// </summary>
public enum SystemRedId
{
    PddShopCouponView = RedPointType.PddShop,
}
