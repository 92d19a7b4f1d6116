/// <summary>
/// Hurt font kinds numbered 0–6; None is 0, the value of an unset field.
/// </summary>
public enum EnumHurtFont
{
    None = 0,
    Ele = 1,
    Com = 2,
    Miss = 3,
    Critical = 4,
    shield = 5,
    Skill = 6,
}
