/// <summary>
/// Link ids numbered 0–5 in declared order; SeasonStroy is 0, the default.
/// </summary>
public enum EnumFunctionInterfaceLinkId
{
    SeasonStroy = 0,
    Bag = 1,
    Ac = 2,
    Wardeobe = 3,
    Skill = 4,
    Blot = 5,
}
