/// <summary>
/// Enumerates four show codes from 1, so default zero names no member.
/// </summary>
public enum ShowType
{
    Main = 1,
    Branch = 2,
    Activity = 3,
    AoKeLa = 4,
}
