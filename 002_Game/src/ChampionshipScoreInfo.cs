/*
 * Plain data holders for championship results: a two-team scoreboard, and per-team settlement
 * records with player rows. ChampionshipsModel fills the scoreboard from live match info, keeping
 * the local side as team A, and builds the settlement records when a match ends.
 */
using System.Collections.Generic;
using NetCmd;

public class ChampionScoreInfo
{
    public string teamAName;
    public uint teamAScore;
    public uint teamAId;
    public string teamBName;
    public uint teamBScore;
    public uint teamBId;
}

public class ChampionshipSettlementTeamInfo
{
    public uint teamId;
    public string teamName;
    public uint teamScore;
    public bool isWin;
    public List<ChampionshipSettlementPlayerInfo> playerInfos;
}

public class ChampionshipSettlementPlayerInfo
{
    public ulong playerId;
    public string playerName;
    public bool isMVP;
    public bool isSVP;
    public uint scoring;
    public int myScore;
    public EnumJob job;
    public EnumSex sex;
    public EnumEvaluation evaluation;
}
