using UnityEngine;
using LGame;

/// <summary>
/// 聊天设置
/// </summary>
public enum ChatSetting
{
    /// <summary>
    /// 世界
    /// </summary>
    World = 1,

    /// <summary>
    /// 附近
    /// </summary>
    Near = 2,

    /// <summary>
    /// 私聊
    /// </summary>
    Private = 3,

    /// <summary>
    /// 行会
    /// </summary>
    Family = 4,

    /// <summary>
    /// 队伍
    /// </summary>
    Team = 5,

    /// <summary>
    /// 招募
    /// </summary>
    Recruit = 6,

    /// <summary>
    /// 聊天系统消息
    /// </summary>
    System = 8,

    /// <summary>
    /// 跨服
    /// </summary>
    CrossServer = 13,

    /// <summary>
    /// 好友
    /// </summary>
    GuildFriend = 14,

    /// <summary>
    /// 战场
    /// </summary>
    War = 15,

    /// <summary>
    /// Values up to 15 match the ChatType numbers for the same channels, but 101–103 mean something
    /// else here than in ChatType.
    /// </summary>
    Shake = 101,

    Stranger = 102,

    /// <summary>
    /// 等级
    /// </summary>
    Level = 103,
}
