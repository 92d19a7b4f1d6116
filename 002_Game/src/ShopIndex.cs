/// <summary>
/// Enum with one member, OperationShop, equal to zero.
/// </summary>
public enum ShopIndex
{
    OperationShop = 0,
}
