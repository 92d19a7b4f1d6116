public enum EmDutyLevel
{
    COMMANDER = 4, // the last duty with a button in each permission row (ModifyPermissionPage turns off duty 4's in row 6)
}
