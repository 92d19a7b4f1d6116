/// <summary>
/// Identities: None is 0, the default value, then Attacker is 1 and Defender is 2.
/// </summary>
public enum EnumIdentity
{
    None = 0,
    Attacker = 1,
    Defender = 2,
}
