/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public enum RedFunctionType
{
    GuildApply = 198,
    GuildPage_4 = 199,
    GuildPage_3 = 200,
    GuildPage_2 = 201,
    GuildGoto = 202,
    GuildAssistantNewCount = 203,
    GuildGvgReward = 204,
}
