/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table. The riding keys are RedPointType's
/// riding keys, which RidingMainView's tabs and the main menu's riding button (by function id)
/// bind; RewardRecovery is RedPointType's, which RewardRecoveryItemCom's free button binds.
/// </summary>
public static class RedPointFunType
{
    public const int RewardRecovery = (int)RedPointType.RewardRecovery;
    public const int Riding = (int)RedPointType.Riding;
    public const int RidingTraining = (int)RedPointType.RidingTraining;
    public const int RidingBook = (int)RedPointType.RidingBook;
}
