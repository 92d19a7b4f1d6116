/// <summary>
/// Enumerates six faction codes from 1, so default zero names no member.
/// </summary>
public enum SkillFactionType
{
    One = 1,
    Two = 2,
    Fa0 = 3,
    Fa1 = 4,
    Public = 5,
    GlobalWay = 6,
}
