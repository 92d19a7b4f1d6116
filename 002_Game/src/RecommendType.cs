/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public static class RecommendType
{
    public const int Manor = 0;
    public const int Bounty = 1;
}
