/// <summary>
/// Element properties: None is 0, the default value, and Ele_1 is 1.
/// </summary>
public enum EnumElementProperty
{
    None = 0,
    Ele_1 = 1,
}
