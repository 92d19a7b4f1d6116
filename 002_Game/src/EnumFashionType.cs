/// <summary>
/// Fashion kinds numbered 0–3; No is 0, the value of an unset field.
/// </summary>
public enum EnumFashionType
{
    No = 0,
    Normal = 1,
    GoldEquip = 2,
    ChallengerEquip = 3,
}
