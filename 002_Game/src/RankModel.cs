/// <summary>
/// Numeric ids for ranking boards, plus enums for the board display kind and the rush kind.
/// </summary>
public enum RankType
{
    SeasonPVE = 20101,  //赛季地下城
    SeasonPVP = 20102,  //赛季通天塔
    SeasonGuild = 20103,//赛季公会

    GR_ChallengerFortressScore = 20201,
    GR_ChallengerFortressTeam = 20202,
    
    ChampionshipsScore = 20301,         //个人排行榜
    ChampionshipsSupport = 20302,       //助力排行
    
    /// <summary>
    /// Hole, MonsterSiege and Combat use small values outside the five-digit 20xxx groups.
    /// </summary>
    Hole = 130,
    MonsterSiege = 131,
    Combat = 132,

    SeasonMonsterInvade = 20401,        //妖兽入侵
}

public enum RankShowType
{
    Guild = 0,
    PVP = 1,
    PVE = 2,
}

public enum RushType
{
    OpenServer = 0,
    Season = 1,
}
