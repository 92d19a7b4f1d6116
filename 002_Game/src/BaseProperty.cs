/// <summary>
/// Property enum whose only member, CHANGED_APPR, has the value 0.
/// </summary>
public enum BaseProperty
{
    CHANGED_APPR = 0,
}
