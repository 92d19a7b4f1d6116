/// <summary>
/// Single member CharStopMove at 0, equal to an unset value.
/// </summary>
public enum EnumEffectHideOn
{
    CharStopMove = 0,
}
