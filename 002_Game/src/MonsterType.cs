/// <summary>
/// Monster kinds; NormalMonster, valued 0, is the only one defined.
/// </summary>
public enum MonsterType
{
    NormalMonster = 0,
}
