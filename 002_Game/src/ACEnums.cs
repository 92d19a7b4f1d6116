/// 寻物启事操作类型
public enum ACOptType
{
    /// <summary>
    /// Codes jump from 2 to 11, 21 and 101, so casting any other int gives an unnamed value, not an
    /// error.
    /// </summary>
    GetSeaonInfo        = 1,
    GetReward           = 2,
    UpdateTaskInfo      = 11,
    GetFindMonsterInfo  = 21,
    FindBack            = 101,
}

/// 奖励状态
public enum ACRewardState
{
    /// <summary>
    /// UnFinish is 0, so a default-initialized state reads as UnFinish; the codes run from 0 to 8
    /// without gaps.
    /// </summary>
    UnFinish            = 0,
    CanGet              = 1,
    HasGet              = 2,
    OutDate             = 3,
    None                = 4,
    HasFindBack         = 5,
    Finished = 6,
    IsLocked = 7,
    CanNotGet = 8,
}

/// 寻物启事合集类型
public enum ACTargetType
{
    None                = 0,
    CollectItem         = 1,
    CollectTreasureMap  = 2,
    CollectKey          = 3,
    CollectBox          = 4,
    KillMonster         = 5,
    BaseReward          = 6,
    ExtraReward         = 7,
    CollectWholeKey     = 8,
    CollectWholeMap     = 9,
    KillAnonymousMonster = 10,
    FindBox = 11,
    Treasure = 12,
    Npc = 13,
    HangupExp = 14,
    HangupKillCount = 15,
    CollectHiddenMap = 16,
    /// <summary>
    /// Reward and BaseReward both equal 6, so one switch cannot list both as cases.
    /// </summary>
    Reward = BaseReward, // same code as BaseReward
    RewardExtra = ExtraReward, // same code as ExtraReward
}
