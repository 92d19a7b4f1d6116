/// <summary>
/// Single member Type_receive at 0, equal to an unset FirstChargeState.
/// </summary>
public enum FirstChargeState
{
    Type_receive = 0,
}
