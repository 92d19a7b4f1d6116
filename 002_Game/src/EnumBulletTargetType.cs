/// <summary>
/// Bullet target kinds numbered 0–2; Entity is 0, the default value.
/// </summary>
public enum EnumBulletTargetType
{
    Entity = 0,
    Pos = 1,
    Role = 2,
}
