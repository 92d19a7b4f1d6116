/*
 * String keys for season privileges, alongside an enum of numeric privilege operation codes. Each
 * key is the lowercase form of its constant's name.
 */
using UnityEngine;

public static class SeasonPrivilegeConst
{
    /// <summary>每日buff</summary>
    public const string Dailybuff = "dailybuff";
    /// <summary>挂机奖励</summary>
    public const string Hangingreward = "hangingreward";
    /// <summary>奖励找回次数</summary>
    public const string Rewardretrievalnum = "rewardretrievalnum";
    /// <summary>pvp积分上限</summary>
    public const string Addpvpscoremax = "addpvpscoremax";
    /// <summary>pvp积分下限绝对值上限</summary>
    public const string Subpvpscoremax = "subpvpscoremax";
    /// <summary>显示小地图怪物头像</summary>
    public const string Acradar = "acradar";
    /// <summary>击杀怪物可以获得更多奖励</summary>
    public const string Ackillmonsternum = "ackillmonsternum";
}

/// <summary>
/// Values start at 1, so the default value 0 matches no named member.
/// </summary>
public enum SeasonPrivilegeOptType
{
    GetReward = 1,
    GetBuff = 2,
    GetACItems = 3,
}
