/// <summary>
/// An enum whose only member, Abattoir, has the value 0.
/// </summary>
public enum MapSwitchType
{
    Abattoir = 0,
}
