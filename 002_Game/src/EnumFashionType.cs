/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumFashionType
{
    No = 0,
    Normal = 1,
    GoldEquip = 2,
    ChallengerEquip = 3,
}
