/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumDungeonType
{
    ChampionShips = 0,
    GuildDungeon = 1,
    TerritoryKaiHuang = 2,
    Ladder = 3,
    Tower = 4,
    EpicDungeon = 5,
    Team = 6,
    TaskDup = 7,
    Normal = 8,
    Epic = 9,
}
