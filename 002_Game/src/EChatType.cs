/// <summary>
/// Single member BossOpen at 0, also the value of default(EChatType).
/// </summary>
public enum EChatType
{
    BossOpen = 0,
}
