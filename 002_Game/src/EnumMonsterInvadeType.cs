/// <summary>
/// MonsterInvadeDB's MonsterType, numbered from 1 as MonsterSiegeMsgCom counts the rows (index + 1) and
/// MonsterSiegeMsgItemCom turns a type into its controller page (type - 1).
/// </summary>
public enum EnumMonsterInvadeType
{
    Invade1 = 1,
    Invade2 = 2,
    Invade3 = 3,
    Invade4 = 4,
    Invade5 = 5,
    Invade6 = 6,
}
