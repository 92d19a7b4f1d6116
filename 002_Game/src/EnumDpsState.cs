/// <summary>
/// States numbered 0–3; None is 0, and PlayIng (1) is numbered before Start (2).
/// </summary>
public enum EnumDpsState
{
    None = 0,
    PlayIng = 1,
    Start = 2,
    End = 3,
}
