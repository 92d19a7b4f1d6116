/// <summary>
/// Implicit values: None 0, ToStrArray 1, ToBool 2, ToNumber 3.
/// </summary>
public enum UserGuideParamChange
{
    None,
    /// <summary>
    /// 字符串转变到字符串
    /// </summary>
    ToStrArray,
    ToBool,
    /// <summary>
    /// 用数字存存起来
    /// </summary>
    ToNumber,
}
