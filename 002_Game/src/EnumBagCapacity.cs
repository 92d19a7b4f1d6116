/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumBagCapacity
{
    Empty = 0,
    Overflow = 1,
    Overload = 2,
}
