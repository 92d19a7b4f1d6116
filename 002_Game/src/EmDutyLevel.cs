public enum EmDutyLevel
{
    COMMANDER = 0,
}
