/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumDupStatuesMarkType
{
    None = 0,
    BossAvater = 1,
    EnergyMonster = 2,
    Boss = 3,
    AddBuff = 4,
}
