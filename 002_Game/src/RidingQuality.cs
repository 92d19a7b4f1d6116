using UnityEngine;

/// <summary>
/// These are const ints, so they are compiled into the code that uses them. Callers must be rebuilt
/// if a value changes.
/// </summary>
public static class RidingQuality
{
    /// <summary>
    /// The values rise by one from None (0) to red (6).
    /// </summary>
    public const int None = 0; //无品质
    public const int Green = 1; //绿
    public const int Blue = 2; //蓝
    public const int Purple = 3; //紫
    public const int Orange = 4; //橙
    public const int Pink = 5; //粉
    public const int red = 6; //红
}

public struct RidingAttr
{
    /// <summary>属性id</summary>
    public int AttrID;
    /// <summary>属性当前值</summary>
    public int CurValue;
}

/// <summary>
/// The gain to the next level is NextValue minus CurValue, so 40 and 55 give 15.
/// </summary>
public struct RidingAttrChange
{
    /// <summary>属性id</summary>
    public int AttrID;
    /// <summary>属性当前值</summary>
    public int CurValue;
    /// <summary>属性下一级的值</summary>
    public int NextValue;
}
