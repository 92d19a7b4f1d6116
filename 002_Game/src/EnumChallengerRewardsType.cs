/// <summary>
/// Reward kinds numbered 0–2; PlayerWeekRank is 0, so an unset value reads as it.
/// </summary>
public enum EnumChallengerRewardsType
{
    PlayerWeekRank = 0,
    TeamRank = 1,
    PlayerRank = 2,
}
