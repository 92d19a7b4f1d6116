/// <summary>
/// Single member ROLL at 0, which any unset ECity also equals.
/// </summary>
public enum ECity
{
    ROLL = 0,
}
