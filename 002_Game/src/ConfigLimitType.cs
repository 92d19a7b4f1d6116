/// <summary>
/// Four config limit kinds numbered 0 to 3, two of them prefixed with White.
/// </summary>
public enum ConfigLimitType
{
    Channel = 0,
    WhiteChannel = 1,
    Apple = 2,
    WhiteApple = 3,
}
