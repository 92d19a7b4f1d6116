/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum PickError
{
    Far = 0,
    LessBag = 1,
    NeedBagSpace = 2,
}
