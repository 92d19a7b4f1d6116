/// <summary>
/// Authority option enum whose only member, Territory, has the value 0.
/// </summary>
public enum AuthorityOption
{
    Territory = 0,
}
