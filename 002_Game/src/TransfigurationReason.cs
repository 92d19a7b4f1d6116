/// <summary>
/// Enum with one member, Die, equal to zero.
/// </summary>
public enum TransfigurationReason
{
    Die = 0,
}
