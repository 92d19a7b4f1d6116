/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public static class RED_TYPE
{
    public const int RED_TYPE_TOTORO_TREASURY = 257;
}
