/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumHurtType
{
    HP = 0,
    Miss = 1,
    Rebound = 2,
    Critical = 3,
    Shield = 4,
    MP = 5,
}
