/// <summary>
/// HpMp (3) equals HP (1) plus MP (2) numerically; None is 0.
/// </summary>
public enum EnumHpMpType
{
    None = 0,
    HP = 1,
    MP = 2,
    HpMp = 3,
}
