/// <summary>
/// Hurt kinds numbered 0–5; HP is 0, so an unset value reads as HP.
/// </summary>
public enum EnumHurtType
{
    HP = 0,
    Miss = 1,
    Rebound = 2,
    Critical = 3,
    Shield = 4,
    MP = 5,
}
