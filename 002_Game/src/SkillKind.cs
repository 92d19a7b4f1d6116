/// <summary>
/// Enumerates six skill kind codes 0 to 5; None is the zero default.
/// </summary>
public enum SkillKind
{
    None = 0,
    Damage = 1,
    Auxiliary = 2,
    Other = 3,
    Attack = 4,
    effective = 5,
}
