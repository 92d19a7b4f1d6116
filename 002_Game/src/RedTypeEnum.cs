/// <summary>
/// Red-dot key the auto-fight drug settings refresh: AutoAttackModel's empty drug slot key.
/// </summary>
public static class RedTypeEnum
{
    public const int AUTO_ATTACK = (int)RedPointType.AutoUseDrug;
}
