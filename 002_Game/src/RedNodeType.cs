/// <summary>
/// Red-dot keys BattlePassMissionView's daily and season buttons bind (BattlePassModel's task rewards).
/// </summary>
public enum RedNodeType
{
    BattlePassDailyBtnRedNode = RedPointType.PassDailyTask,
    BattlePassSeasonBtnRedNode = RedPointType.PassSeasonTask,
}
