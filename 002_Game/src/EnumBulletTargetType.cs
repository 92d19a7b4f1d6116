/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumBulletTargetType
{
    Entity = 0,
    Pos = 1,
    Role = 2,
}
