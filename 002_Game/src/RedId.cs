/// <summary>
/// Red-dot keys BattlePassModel registers, under RedPointType's pass keys that BattlePassView and
/// ActivityBattlePassView bind (task, claim and pro buttons).
/// </summary>
public static class RedId
{
    public const int Pass_SeasonUpdate = (int)RedPointType.Pass;
    public const int Pass_SeasonBuyBattlePass = (int)RedPointType.PassIsPro;
    public const int Pass_SeasonBuyDailyTaskReward = (int)RedPointType.PassDailyTask;
    public const int Pass_SeasonBuySeasonTaskReward = (int)RedPointType.PassSeasonTask;
    public const int Pass_SeasonBuyLevelReward = (int)RedPointType.PassClimp;
    public const int Pass_ActivityUpdate = (int)RedPointType.PassActivity;
    public const int Pass_ActivityBuyBattlePass = (int)RedPointType.PassIsProActivity;
    public const int Pass_ActivityBuyDailyTaskReward = (int)RedPointType.PassDailyTaskActivity;
    public const int Pass_ActivityBuySeasonTaskReward = (int)RedPointType.PassSeasonTaskActivity;
    public const int Pass_ActivityBuyLevelReward = (int)RedPointType.PassClimpActivity;
}
