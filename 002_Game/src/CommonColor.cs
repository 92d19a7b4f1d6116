/*
 * Shared color constants, each a six-digit hex RGB string with no leading '#', kept as strings so
 * callers can pass them wherever a color code string is expected.
 */
using UnityEngine;

/// <summary>
/// 通用颜色
/// </summary>
public class CommonColor
{
    public const string White = "EAE6D0";
    public const string White2 = "FFFFFF";
    public const string Green = "3DEE34";
    public const string Bule = "87CFF5";
    public const string Bule2 = "47B9D5";
    public const string Red = "E24535";
    public const string Orange = "FF8B00";
    public const string Purple = "BE79FF";
    public const string Yellow = "FDF39C";
    public const string Yellow2 = "FFF8EA";
    public const string Gray = "999999";
    public const string Gm = "87CEEB";
    public const string Guild = "52a1ff";
}
