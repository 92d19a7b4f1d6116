/// <summary>
/// 翅膀属性
/// </summary>
public struct WingAttr
{
    // 属性定义
    public int AttrID;
    /// <summary>
    /// 当前属性值
    /// </summary>
    public int CurValue;
}

/// <summary>
/// This has the same two fields as WingAttr plus NextValue. As a struct, assigning or passing it
/// copies all three ints, so changing a copy leaves the source unchanged.
/// </summary>
public struct WingAttrChange
{
    // 属性定义
    public int AttrID;
    /// <summary>
    /// 当前属性值
    /// </summary>
    public int CurValue;

    /// <summary>
    /// 下一级属性值
    /// </summary>
    public int NextValue;
}
/// <summary>
/// 翅膀品质
/// </summary>
public static class WingQuality
{
    /// <summary>
    /// 无
    /// </summary>
    public const int None = 0;
    /// <summary>
    /// 绿色 1
    /// </summary>
    public const int Green = 1;
    /// <summary>
    /// 蓝色 2
    /// </summary>
    public const int Blue = 2;
    /// <summary>
    /// 紫色 3
    /// </summary>
    public const int Purple = 3;
    /// <summary>
    /// 橙色 4
    /// </summary>
    public const int Orange = 4;
    /// <summary>
    /// 粉红 5
    /// </summary>
    public const int Pink = 5;
    /// <summary>
    /// 红色 6
    /// </summary>
    public const int Red = 6;
}
