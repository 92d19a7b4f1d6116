/// <summary>
/// Head bar kinds: Monster is 0, the default, and MonsterMine is 1.
/// </summary>
public enum EmHeadBarType
{
    Monster = 0,
    MonsterMine = 1,
}
