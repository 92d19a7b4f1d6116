/*
 * Loads one territory row into TerritoryMeta. Most columns are copied straight from the LitJson
 * row. TerritoryBuff is also parsed into a list of buff ids, and RefMonster into a dictionary of
 * monster spawn entries keyed by EnumTerriMonsterType. Init must run before GetTerritoryBuff or
 * GetMonsterByType, since both read the collections it builds. RefMonsterInfo is the plain record
 * that each monster entry is parsed into.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The MetaClass attribute names territory.json, TerritoryDB and TerritoryId as the key column for
/// this table.
/// </summary>
[MetaClass("territory.json", DBName.TerritoryDB, "TerritoryId")]
public class TerritoryMeta :IMeta
{
    public int SeasonId {get;private set;}
    public int TerritoryId {get;private set;}
    public string TerritoryName {get;private set;}
    public int TerritoryLv {get;private set;}
    public string OpenTime {get;private set;}
    public string MapCode {get;private set;}
    public int DuplicateId {get;private set;}
    public int PreparationTime {get;private set;}
    public int PreparationCost {get;private set;}
    public int ChallengeCost {get;private set;}
    public string GuildReward {get;private set;}
    public int RankrewardID {get;private set;}
    public string RankrewardMail {get;private set;}
    public int RankNeed {get;private set;}
    public int FirstrankrewardID {get;private set;}
    public int BaseBid {get;private set;}
    public int RefRandNpcPeriod {get;private set;}
    public int EnterWarMapCdTime {get;private set;}
    public int PlayerNumLimit {get;private set;}
    public string GuildIncome {get;private set;}
    public string MemberIncome {get;private set;}
    public string FirstguildReward {get;private set;}
    public List<int> TerritoryBuff {get;private set;}
    public string RefRandNpc {get;private set;}
    public string RefNpc {get;private set;}
    public string WarMapCode {get;private set;}
    public string RefMonster {get;private set;}
    public int PvpRewardId {get;private set;}
    public int CollectNumMax {get;private set;}
    public int DelaySwitchDoor {get;private set;}
    public string GuildWinReward {get;private set;}
    public string GuildLoseReward {get;private set;}
    public string AttackQuickCommand {get;private set;}
    public string DefendQuickCommand {get;private set;}

    /// <summary>
    /// Init fills this from RefMonster and replaces it on every call. It is public and mutable, so
    /// changes made by callers are seen by GetMonsterByType.
    /// </summary>
    public Dictionary<EnumTerriMonsterType,RefMonsterInfo> dicMonsters;
    public void Init(JsonData jsonData)
    {
        SeasonId =(int)jsonData["SeasonId"];
        TerritoryId =(int)jsonData["TerritoryId"];
        TerritoryName =(string)jsonData["TerritoryName"];
        TerritoryLv =(int)jsonData["TerritoryLv"];
        OpenTime =(string)jsonData["OpenTime"];
        MapCode =(string)jsonData["MapCode"];
        DuplicateId =(int)jsonData["DuplicateId"];
        PreparationTime =(int)jsonData["PreparationTime"];
        PreparationCost =(int)jsonData["PreparationCost"];
        ChallengeCost =(int)jsonData["ChallengeCost"];
        GuildReward =(string)jsonData["GuildReward"];
        RankrewardID =(int)jsonData["RankrewardID"];
        RankrewardMail =(string)jsonData["RankrewardMail"];
        RankNeed =(int)jsonData["RankNeed"];
        FirstrankrewardID =(int)jsonData["FirstrankrewardID"];
        BaseBid =(int)jsonData["BaseBid"];
        RefRandNpcPeriod =(int)jsonData["RefRandNpcPeriod"];
        EnterWarMapCdTime =(int)jsonData["EnterWarMapCdTime"];
        PlayerNumLimit =(int)jsonData["PlayerNumLimit"];
        GuildIncome =(string)jsonData["GuildIncome"];
        MemberIncome =(string)jsonData["MemberIncome"];
        FirstguildReward =(string)jsonData["FirstguildReward"];
        // TerritoryBuff is a comma-separated id list; for example "101,102" gives [101, 102]. A
        // null or empty string leaves an empty list, and any non-numeric piece makes int.Parse
        // throw.
        var buffStr = (string) jsonData["TerritoryBuff"];
        TerritoryBuff = new List<int>();
        if (!string.IsNullOrEmpty(buffStr))
        {
            var buffStrs = buffStr.Split(",");
            for (int i = 0; i < buffStrs.Length; i++)
            {
                TerritoryBuff.Add(int.Parse(buffStrs[i]));
            }
        }
        RefRandNpc =(string)jsonData["RefRandNpc"];
        RefNpc =(string)jsonData["RefNpc"];
        WarMapCode =(string)jsonData["WarMapCode"];
        RefMonster =(string)jsonData["RefMonster"];
        dicMonsters =new Dictionary<EnumTerriMonsterType,RefMonsterInfo>();
        // RefMonster must hold at least one entry, because an empty string splits into one empty
        // entry that int.Parse rejects.
        var monsters = RefMonster.Split(",");
        RefMonsterInfo info;
        foreach (var entry in monsters)
        {
            info = new RefMonsterInfo();
            // Each entry is five colon-separated integers in the order
            // monsterId:type:posX:posY:posH. For example "3001:2:10:20:0" stores monster 3001
            // under type 2 at (10, 20, 0). An entry with fewer than five fields throws
            // IndexOutOfRangeException.
            var fields = entry.Split(":");
            info.monsterId = int.Parse(fields[0]);
            info.posX=int.Parse(fields[2]);
            info.posY=int.Parse(fields[3]);
            info.posH=int.Parse(fields[4]);
            // Dictionary.Add throws on a repeated type, so each monster type may appear only once
            // per territory.
            dicMonsters.Add((EnumTerriMonsterType)int.Parse(fields[1]),info);
        }
        PvpRewardId =(int)jsonData["PvpRewardId"];
        CollectNumMax =(int)jsonData["CollectNumMax"];
        DelaySwitchDoor =(int)jsonData["DelaySwitchDoor"];
        GuildWinReward =(string)jsonData["GuildWinReward"];
        GuildLoseReward =(string)jsonData["GuildLoseReward"];
        AttackQuickCommand =(string)jsonData["AttackQuickCommand"];
        DefendQuickCommand =(string)jsonData["DefendQuickCommand"];
    }

    /// <summary>
    /// Returns a fresh copy, so callers can change the list without touching the cached
    /// TerritoryBuff.
    /// </summary>
    public List<int> GetTerritoryBuff()
    {
        var ret = new List<int>();
        for (int i = 0; i < TerritoryBuff.Count; i++)
        {
            ret.Add(TerritoryBuff[i]);
        }
        return ret;
    }

    /// <summary>
    /// Returns null when RefMonster had no entry of that type, so callers must check the result.
    /// </summary>
    public RefMonsterInfo GetMonsterByType(EnumTerriMonsterType type)
    {
        if (dicMonsters.ContainsKey(type))
        {
            return dicMonsters[type];
        }
        return null;
    }
}

public class RefMonsterInfo
{
    public int monsterId;
    public int posX;
    public int posY;
    public int posH;
}
