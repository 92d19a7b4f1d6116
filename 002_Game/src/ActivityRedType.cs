/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; the month card, big month
/// card, growth fund and daily recharge keys are RedPointType's, which RechargeModule refreshes (RedType.Type_*) and
/// GrowthFundView binds (3).
/// </summary>
public enum ActivityRedType
{
    MonthCard = RedPointType.MonthCard,
    BigMonthCard = RedPointType.BigMonthCard,
    GrowthFund = RedPointType.GrowthFund,
    DailyRecharge = RedPointType.DailyRecharge,
    AddUpLimit = 228,
    GodMoon = 229,
    LimitConsumption = 230,
    SevenDayRecharge = 231,
}
