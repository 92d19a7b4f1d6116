/// <summary>
/// Numbering starts at Attack = 1, so AttackCritical is 12 and zero is no member; inserting shifts
/// every later value.
/// </summary>
public enum ActionSoundType
{
    /// <summary>
    /// 攻击
    /// </summary>
    Attack = 1,
    /// <summary>
    /// 被击
    /// </summary>
    Behit,
    /// <summary>
    /// 死亡
    /// </summary>
    Die,
    /// <summary>
    /// 播放
    /// </summary>
    Play,
    /// <summary>
    /// 走
    /// </summary>
    Walk,
    /// <summary>
    /// 跑
    /// </summary>
    Run,
    /// <summary>
    /// 倒地
    /// </summary>
    Down,
    /// <summary>
    /// 跳跃
    /// </summary>
    Jump,
    /// <summary>
    /// 在水中跑步
    /// </summary>
    RunInWater,
    /// <summary>
    /// 在水中走路
    /// </summary>
    WalkInWater,
    /// <summary>
    /// 闪避
    /// </summary>
    Miss,
    /// <summary>
    /// 暴击
    /// </summary>
    AttackCritical
}
