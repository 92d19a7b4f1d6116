/// <summary>
/// Operation kinds numbered 0–2; Auto is 0, the value an unset field takes.
/// </summary>
public enum EnumOperationType
{
    Auto = 0,
    Transfer = 1,
    TransferThenWalk = 2,
}
