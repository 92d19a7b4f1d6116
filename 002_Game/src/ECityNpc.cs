/// <summary>
/// Single member ABATTOIR at 0, the value of an unset ECityNpc.
/// </summary>
public enum ECityNpc
{
    ABATTOIR = 0,
}
