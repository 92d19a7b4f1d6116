/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public enum ActivityRedType
{
    MonthCard = 224,
    BigMonthCard = 225,
    GrowthFund = 226,
    DailyRecharge = 227,
    AddUpLimit = 228,
    GodMoon = 229,
    LimitConsumption = 230,
    SevenDayRecharge = 231,
}
