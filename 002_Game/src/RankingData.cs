/*
 * Read-only view of one CombatAndShineRankItem. Each getter returns one field of that item
 * unchanged.
 */
using NetCmd;
using UnityEngine;

public class RankingData
{
    /// <summary>
    /// Set once by the constructor and read by every getter.
    /// </summary>
    private CombatAndShineRankItem _singleRanking;
    
    public RankingData(CombatAndShineRankItem singleRanking)
    {
        _singleRanking = singleRanking;
    }

    /// <summary>
    /// Rank position, taken as sent in the item's No field.
    /// </summary>
    public int GetRankNum()
    {
        return _singleRanking.No;
    }

    public string GetName()
    {
        return _singleRanking.Name;
    }

    public int GetJob()
    {
        return _singleRanking.Job;
    }
    
    public int GetLevel()
    {
        return _singleRanking.Level;
    }

    public int GetSex()
    {
        return _singleRanking.Sex;
    }

    public string GetGuildName()
    {
        return _singleRanking.GuildName;
    }

    public string GetUid()
    {
        return _singleRanking.Uid;
    }

    public uint GetBelike()
    {
        return _singleRanking.Belike;
    }

    public uint GetValue()
    {
        return  _singleRanking.Value;
    }
}
