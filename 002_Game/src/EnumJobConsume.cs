/// <summary>
/// Consume kinds: Mp is 0, the default value, and Sp is 1.
/// </summary>
public enum EnumJobConsume
{
    Mp = 0,
    Sp = 1,
}
