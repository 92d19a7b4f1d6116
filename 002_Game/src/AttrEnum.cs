/// <summary>
/// Five attribute result kinds, AE_Miss to AE_Rebounce, numbered 0 to 4.
/// </summary>
public enum AttrEnum
{
    AE_Miss = 0,
    AE_Default = 1,
    AE_Critical = 2,
    AE_SzAvoid = 3,
    AE_Rebounce = 4,
}
