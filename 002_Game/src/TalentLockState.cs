/// <summary>
/// 天赋解锁状态
/// </summary>
enum TalentLockState
{
    /// <summary>
    /// With no modifier this enum is internal. default(TalentLockState) is Lock, at 0.
    /// </summary>
    Lock = 0,
    CanActive = 1,
    Actived = 2,
}
