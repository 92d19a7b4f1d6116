/// <summary>
/// Effect kinds numbered 0–7; OnPosition is 0, the default value.
/// </summary>
public enum EnumEffectType
{
    OnPosition = 0,
    OnOwner = 1,
    OnOwnerPos = 2,
    OnAppr = 3,
    OnTarget = 4,
    BulletToRole = 5,
    BulletToPos = 6,
    OnTargetPos = 7,
}
