/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumCtRankType
{
    match = 0,
    score = 1,
    support = 2,
    rankRound = 3,
}
