/// <summary>
/// Mark kinds numbered 0–4; None is 0, the value of an unset mark.
/// </summary>
public enum EnumDupStatuesMarkType
{
    None = 0,
    BossAvater = 1,
    EnergyMonster = 2,
    Boss = 3,
    AddBuff = 4,
}
