/// <summary>
/// Property value type of a property update; PropertyData reads 8 as the string payload.
/// </summary>
public enum ValType
{
    Str = 8,
}
