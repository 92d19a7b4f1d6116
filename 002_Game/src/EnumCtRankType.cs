/// <summary>
/// Rank kinds numbered 0–3 in declared order; match is 0, the default.
/// </summary>
public enum EnumCtRankType
{
    match = 0,
    score = 1,
    support = 2,
    rankRound = 3,
}
