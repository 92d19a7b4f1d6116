/// <summary>
/// Enumerates three siege reward codes; default zero matches none of them.
/// </summary>
public enum SiegeRewardType
{
    Normal = 1,
    Elite = 2,
    Boss = 3,
}
