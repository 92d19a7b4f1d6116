/// <summary>
/// Red-dot keys SeasonMedalView's tabs bind: the season medal keys SeasonMedalModel registers.
/// </summary>
public static class RedDotHandlerId
{
    public const int SeasonMedal = (int)RedPointType.SeasonMedal;
    public const int SeasonMedalTalent = (int)RedPointType.SeasonMedalTalent;
}
