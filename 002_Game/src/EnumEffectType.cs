/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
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
