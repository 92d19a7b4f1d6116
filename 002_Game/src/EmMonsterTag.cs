/// <summary>
/// Single tag BOSS at 0, so an unset tag reads as BOSS.
/// </summary>
public enum EmMonsterTag
{
    BOSS = 0,
}
