/// <summary>
/// Territory selection states numbered 0–9 in declared order; Injure is 0, the default.
/// </summary>
public enum EnumTerriSelState
{
    Injure = 0,
    MyOccupy = 1,
    KaiHuangBattle = 2,
    KaiHuang = 3,
    NotOpen = 4,
    Normal = 5,
    GuildOccupyMine = 6,
    MineOccupyDeclare = 7,
    MineOccupyBattle = 8,
    TheirOccupyDeclare = 9,
}
