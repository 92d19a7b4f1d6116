/// <summary>
/// Enum with one member, GUARANTEE, zero, so a default value is GUARANTEE.
/// </summary>
public enum RelivePointType
{
    GUARANTEE = 0,
}
