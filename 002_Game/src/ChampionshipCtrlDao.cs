/*
 * Holds a single control row from the ChampionshipCtrl database. Query ignores its key and always
 * returns that row.
 */
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

public class ChampionshipCtrlDao : DaoBase
{
    public ChampionshipCtrlMeta _meta;
    
    public ChampionshipCtrlDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChampionshipCtrlDB);
        if (arrayData != null)
        {
            // Every row replaces _meta, so when the table has several rows only the last one is
            // kept.
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                _meta = new ChampionshipCtrlMeta();
                _meta.Init(arrayData[i]);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // Returns _meta regardless of key; it stays unset if the database was missing or empty.
        return _meta;
    }
}
