/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EAttrType
{
    Base = 0,
    Five = 1,
    Special = 2,
    Factions = 3,
}
