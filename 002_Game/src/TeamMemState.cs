/// <summary>
/// Enum with one member, OffLine, equal to zero.
/// </summary>
public enum TeamMemState
{
    OffLine = 0,
}
