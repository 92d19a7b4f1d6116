/// <summary>
/// States: None is 0, the default value, and Disconnect is 1.
/// </summary>
public enum EnumGsState
{
    None = 0,
    Disconnect = 1,
}
