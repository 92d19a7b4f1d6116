/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public static class RedTypes
{
    public const int DragonClaw = 232;
    public const int DragonClawFeed = 233;
    public const int GUILD_DUNGEON_REMAIN = 234;
}
