/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumEntityType
{
    Normal = 0,
    Client = 1,
    Character = 2,
    CreateRole = 3,
    UI = 4,
    SelectRole = 5,
}
