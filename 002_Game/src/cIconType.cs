/// <summary>
/// 按钮类型
/// </summary>
enum cIconType
{
    /// <summary>
    /// 无
    /// </summary>
    None,
    /// <summary>
    /// 左按钮
    /// </summary>
    Left,
    /// <summary>
    /// 右按钮
    /// </summary>
    Right
}
