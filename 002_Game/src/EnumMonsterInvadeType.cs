/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumMonsterInvadeType
{
    Invade1 = 0,
    Invade2 = 1,
    Invade3 = 2,
    Invade4 = 3,
    Invade5 = 4,
    Invade6 = 5,
}
