/// <summary>
/// Service events numbered 0–2; GuildSiege is 0, the default value.
/// </summary>
public enum EnumServiceEvent
{
    GuildSiege = 0,
    GuildRedPacket = 1,
    Dungeon = 2,
}
