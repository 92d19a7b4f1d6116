/// <summary>
/// 配置字符串里的分隔符
/// </summary>
public static class Constants
{
    /// <summary>
    /// Colon separator used in config strings.
    /// </summary>
    public const string Colon = ":";
    /// <summary>
    /// Comma and COMMA hold the same separator text.
    /// </summary>
    public const string Comma = ",";
    public const string COMMA = ",";
}
