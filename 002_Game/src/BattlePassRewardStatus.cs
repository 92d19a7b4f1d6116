/// <summary>
/// Reward status enum; Locked is 0, so it is also the default value.
/// </summary>
public enum BattlePassRewardStatus
{
    Locked = 0,
}
