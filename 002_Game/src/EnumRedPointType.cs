/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; MonthCard is the month card key
/// RechargeActivityModel registers (RedPointType.MonthCard), WeekCard its big month card key (the card MonthCardView
/// shows when not the month card).
/// </summary>
public static class EnumRedPointType
{
    public const int MonthCard = (int)RedPointType.MonthCard;
    public const int WeekCard = (int)RedPointType.BigMonthCard;
    public const int SecondChargeTab = 250;
}
