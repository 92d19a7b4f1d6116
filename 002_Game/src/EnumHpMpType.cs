/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumHpMpType
{
    None = 0,
    HP = 1,
    MP = 2,
    HpMp = 3,
}
