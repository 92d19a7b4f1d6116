/// <summary>
/// Plain int constants, Manor = 0 and Bounty = 1, compared against ordinary int values.
/// </summary>
public static class RecommendType
{
    public const int Manor = 0;
    public const int Bounty = 1;
}
