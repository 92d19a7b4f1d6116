/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum CandyOpType
{
    Sign = 0,
    Gift = 1,
}
