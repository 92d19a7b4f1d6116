/// <summary>
/// Implicit values run from 0 to 3. None is the default, so an unset state reads as not guiding.
/// </summary>
public enum UserGuideState
{
    /// <summary>
    /// 未进行引导
    /// </summary>
    None,
    /// <summary>
    /// 引导中
    /// </summary>
    Guiding,
    /// <summary>
    /// 引导中开启的窗口是否开启完成
    /// </summary>
    OpenWindow,
    /// <summary>
    /// 引导器等待
    /// </summary>
    Wait,
    NULL = None, // same as None
    none = None, // same as None
}
