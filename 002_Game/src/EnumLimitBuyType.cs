/// <summary>
/// SeasonShopMeta notes that its column codes (3 season, 4 total) do not follow this order, so the enum
/// runs day, week, total, season.
/// </summary>
public enum EnumLimitBuyType
{
    None = 0,
    DayLimit = 1,
    WeekLimit = 2,
    TotalLimit = 3,
    SeasonLimit = 4,
    NoLimit = 5,
    Infinite = 6,
}
