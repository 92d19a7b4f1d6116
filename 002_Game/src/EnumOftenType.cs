/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public enum EnumOftenType
{
    FestivalLoginRewards = 216,
    FestivalActivityPet = 217,
    FestivalActivityBingo = 218,
    FestivalExchange = 219,
    FestivalExchange2 = 220,
    FestivalExchange3 = 221,
    FestivalActivityConCharge = 222,
    FestivalActivityDraw = 223,
}
