/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table. The riding keys are RedPointType's
/// riding keys, which RidingMainView's tabs and the main menu's riding button (by function id)
/// bind; RewardRecovery continues the sequence of red keys after RedPointType.
/// </summary>
public static class RedPointFunType
{
    public const int RewardRecovery = 194;
    public const int Riding = (int)RedPointType.Riding;
    public const int RidingTraining = (int)RedPointType.RidingTraining;
    public const int RidingBook = (int)RedPointType.RidingBook;
}
