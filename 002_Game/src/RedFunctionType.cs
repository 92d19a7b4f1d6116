/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; GuildApply and
/// GuildPage_4 (buildings) are RedPointType's, which GuildMembersManagedPanel's tabs bind (47, 70).
/// </summary>
public enum RedFunctionType
{
    GuildApply = RedPointType.GuildApply,
    GuildPage_4 = RedPointType.GuildBuild,
    GuildPage_3 = 200,
    GuildPage_2 = 201,
    GuildGoto = 202,
    GuildAssistantNewCount = 203,
    GuildGvgReward = 204,
}
