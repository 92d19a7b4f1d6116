/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumMapClickOptType
{
    Direct = 0,
    Defalult = 1,
    SharePos = 2,
}
