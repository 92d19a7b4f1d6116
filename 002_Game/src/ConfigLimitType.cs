/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum ConfigLimitType
{
    Channel = 0,
    WhiteChannel = 1,
    Apple = 2,
    WhiteApple = 3,
}
