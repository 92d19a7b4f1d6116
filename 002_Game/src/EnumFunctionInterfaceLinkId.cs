/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumFunctionInterfaceLinkId
{
    SeasonStroy = 0,
    Bag = 1,
    Ac = 2,
    Wardeobe = 3,
    Skill = 4,
    Blot = 5,
}
