/// <summary>
/// Operation type enum whose only member, Refresh, has the value 0.
/// </summary>
public enum ACTaskOptType
{
    Refresh = 0,
}
