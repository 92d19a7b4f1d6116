/// <summary>
/// Single member ET_MOVE at 0, equal to an unset program bar type.
/// </summary>
public enum EnumProgramBarType
{
    ET_MOVE = 0,
}
