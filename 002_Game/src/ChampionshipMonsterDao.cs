/*
 * Groups ChampionshipMonster rows by GroupId, keeping rows in the order they appear in the
 * database. QueryAllByGroupId is the only lookup; this class overrides neither Query nor QueryAll.
 */
using System.Collections.Generic;
using LitJson;

public class ChampionshipMonsterDao : DaoBase
{
    public Dictionary<int,List<ChampionshipMonsterMeta>> _dictData = new Dictionary<int,List<ChampionshipMonsterMeta>> ();
    public ChampionshipMonsterDao()
    {
        JsonData arrayData  = DaoManager.Instance.GetDB(DBName.ChampionshipMonsterDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChampionshipMonsterMeta meta = new ChampionshipMonsterMeta();
                meta.Init(arrayData[i]);
                // Creates the group's list on first sight, so each list holds at least one row.
                if (!_dictData.ContainsKey(meta.GroupId))
                {
                    _dictData.Add(meta.GroupId,new List<ChampionshipMonsterMeta>());
                }
                _dictData[meta.GroupId].Add(meta);
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, so a caller that adds or removes entries
    /// changes the cached data. Returns null for an unknown group.
    /// </summary>
    public List<ChampionshipMonsterMeta> QueryAllByGroupId(int groupId)
    {
        if (_dictData.ContainsKey(groupId))
        {
            return _dictData[groupId];
        }
        return null;
    }
}
