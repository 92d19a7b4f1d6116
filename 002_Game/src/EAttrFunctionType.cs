/// <summary>
/// Read by casting a table or message number; the code names no member, so none is declared.
/// </summary>
public enum EAttrFunctionType
{
}
