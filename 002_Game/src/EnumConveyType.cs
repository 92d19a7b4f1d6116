/// <summary>
/// Convey kinds: World is 0, the default value, and TargetPos is 1.
/// </summary>
public enum EnumConveyType
{
    World = 0,
    TargetPos = 1,
}
