/// <summary>
/// One member at 0, so an unset code already equals ErrChallengeEquipMaxUnlock.
/// </summary>
public enum EnumErrorCode
{
    ErrChallengeEquipMaxUnlock = 0,
}
