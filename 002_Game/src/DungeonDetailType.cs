/// <summary>
/// Dungeon detail kinds: GuildDungeon is 0, the default value, and KaiHuang is 1.
/// </summary>
public enum DungeonDetailType
{
    GuildDungeon = 0,
    KaiHuang = 1,
}
