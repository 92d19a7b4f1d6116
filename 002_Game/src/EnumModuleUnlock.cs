/// <summary>
/// Unlock kinds numbered 0–3; TopAreaMin (2) and TopAreaMax (3) are adjacent values.
/// </summary>
public enum EnumModuleUnlock
{
    UnOpenFuncBtn = 0,
    FailEgg = 1,
    TopAreaMin = 2,
    TopAreaMax = 3,
}
