/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumDupHornType
{
    DupHornType_BelowAll = 0,
    DupHornType_None = 1,
    DupHornType_TopBelowAll = 2,
}
