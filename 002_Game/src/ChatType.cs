using UnityEngine;
using LGame;


/// <summary>
/// 聊天类型
/// </summary>
public enum ChatType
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
    /// Room (7) has no ChatSetting counterpart.
    /// </summary>
    Room = 7,
    /// <summary>
    /// 聊天系统消息
    /// </summary>
    System = 8,

    System_Top = 9,

    System_Center = 10,
    System_TopAndSystem = 11,

    TALKTYPE_PICTURE = 12,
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
    /// These reuse numbers 101–103 that ChatSetting gives to Shake, Stranger and Level, so never
    /// cast between the two enums above 100.
    /// </summary>
    SystemTopAndFamily = 101,
    SystemTipAndFamily = 102,
    SystemTopAndWorld = 103,
    SystemTopAndWar = 104,
    GMMsg = 105,
    SpecialTip = 106,
    ChallengerBattle = 107,
    CrossCountry = 108,
    GuildWar = 109,
    Friend = 110,
    Scene = 111,
}
