/// <summary>
/// Single member Char at 0, so an unset value reads as Char.
/// </summary>
public enum EnumEffectRotateType
{
    Char = 0,
}
