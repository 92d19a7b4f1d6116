/// <summary>
/// Two operation codes: Sign is 0 and Gift is 1.
/// </summary>
public enum CandyOpType
{
    Sign = 0,
    Gift = 1,
}
