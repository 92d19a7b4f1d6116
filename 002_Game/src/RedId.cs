/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public static class RedId
{
    public const int Pass_SeasonUpdate = 175;
    public const int Pass_SeasonBuyBattlePass = 176;
    public const int Pass_SeasonBuyDailyTaskReward = 177;
    public const int Pass_SeasonBuySeasonTaskReward = 178;
    public const int Pass_SeasonBuyLevelReward = 179;
    public const int Pass_ActivityUpdate = 180;
    public const int Pass_ActivityBuyBattlePass = 181;
    public const int Pass_ActivityBuyDailyTaskReward = 182;
    public const int Pass_ActivityBuySeasonTaskReward = 183;
    public const int Pass_ActivityBuyLevelReward = 184;
}
