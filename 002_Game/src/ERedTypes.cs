/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public enum ERedTypes
{
    RedType_65 = 247,
}
