public enum RewardRecoveryOptType
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches neither the free nor the cost option.
    /// </summary>
    Free = 1,   //免费找回
    Cost = 2,   //消耗找回
}
