/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum AttrEnum
{
    AE_Miss = 0,
    AE_Default = 1,
    AE_Critical = 2,
    AE_SzAvoid = 3,
    AE_Rebounce = 4,
}
