/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumDropBelongType
{
    Multi = 0,
    LastHit = 1,
    Single = 2,
}
