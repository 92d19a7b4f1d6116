/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumIdentity
{
    None = 0,
    Attacker = 1,
    Defender = 2,
}
