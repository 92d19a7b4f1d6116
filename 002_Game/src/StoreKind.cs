/// <summary>
/// 商店类型
/// </summary>
public enum StoreKind
{
    /// <summary>
    /// Values are explicit and not contiguous, with Privilege 7 listed after Bind 8. Numbers 3 to 6
    /// have no name.
    /// </summary>
    Bazaar = 1,
    Fashion = 2,
    Bind = 8,
    Privilege = 7,
}
