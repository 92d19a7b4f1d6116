/// <summary>
/// Numbering starts at 1: AutoAttackQuickSubView reads the kinds as (EnumFastUse)i + 1.
/// </summary>
public enum EnumFastUse
{
    Drug = 1,
    Equip = 2,
    Func = 3,
}
