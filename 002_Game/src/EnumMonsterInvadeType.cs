public enum EnumMonsterInvadeType
{
    Invade1 = 0,
    Invade2 = 1,
    Invade3 = 2,
    Invade4 = 3,
    Invade5 = 4,
    Invade6 = 5,
}
