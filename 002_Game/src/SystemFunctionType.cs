/// <summary>
/// Red-dot key of the reward recovery: RewardRecoveryItemCom's free button binds the key
/// RewardRecoveryModel registers (RedPointType.RewardRecovery).
/// </summary>
public enum SystemFunctionType
{
    RETRIEVE = RedPointType.RewardRecovery,
}
