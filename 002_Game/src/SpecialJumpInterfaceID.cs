/// <summary>
/// All values are negative, so they never coincide with a non-negative id held in the same int.
/// </summary>
public enum SpecialJumpInterfaceID : int
{
    GuildDungeon = -1,  // 公会副本
    TerriKaiHuang = -2,  // 开荒皇陵
    WorldBoss = -3,   // 世界Boss
}
