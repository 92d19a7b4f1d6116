/// <summary>
/// Drug kinds numbered 0–6: HP, MP and HPMP each have a plain and a Continuous member.
/// </summary>
public enum EnumDrugType
{
    None = 0,
    HP = 1,
    HPContinuous = 2,
    MP = 3,
    MPContinuous = 4,
    HPMP = 5,
    HPMPContinuous = 6,
}
