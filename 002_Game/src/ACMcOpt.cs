/// <summary>
/// Two operation codes: FindNoCollectReward is 0 and ClaimReward is 1.
/// </summary>
public enum ACMcOpt
{
    FindNoCollectReward = 0,
    ClaimReward = 1,
}
