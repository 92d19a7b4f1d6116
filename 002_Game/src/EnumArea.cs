/// <summary>
/// Single area CN at 0, so every unset area equals CN.
/// </summary>
public enum EnumArea
{
    CN = 0,
}
