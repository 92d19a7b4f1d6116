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
    // MainView compares it with DungeonModel.GetDungeonType(), the dungeon's sub type (DmTab).
    Epic = EnumDungeonSubType.EpicDungeon,
}
