/// <summary>
/// Buff replace flags numbered 0–2; None is 0 and thus the default.
/// </summary>
public enum EnumBuffReplaceFlag
{
    None = 0,
    Overlap = 1,
    OverlapPartTime = 2,
}
