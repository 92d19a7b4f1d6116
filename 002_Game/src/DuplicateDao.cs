/*
 * Loads the duplicate table keyed by DuplicateId and adds static helpers that read a row's Ext
 * string. The helpers fetch the row through DaoManager rather than this instance's field. They
 * treat Ext as comma-separated entries of colon-separated numbers: a monster or boss id, a state,
 * then a time in seconds. Every helper except IsHaveBossTime requires the row's Type to be Tower
 * and otherwise returns 0 or an empty list. A malformed entry makes int.Parse throw.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class DuplicateDao : DaoBase
{
    public Dictionary<int, DuplicateMeta> _dictData = new Dictionary<int, DuplicateMeta>();

    public DuplicateDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.DuplicateDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                DuplicateMeta meta = new DuplicateMeta();
                meta.Init(jd[i]);
                // Add throws on a repeated DuplicateId, so ids in the table must be unique.
                _dictData.Add(meta.DuplicateId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        DuplicateMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (DuplicateMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }

    public static bool IsHaveBossTime(int duplicateId, int bossId)
    {
        // Type is not checked here, so Ext is searched on any row that has one.
        DuplicateMeta duplicateMeta = DaoManager.Instance.Query(DBName.DuplicateDB, duplicateId, true) as DuplicateMeta;
        if (duplicateMeta == null || string.IsNullOrEmpty(duplicateMeta.Ext))
        {
            return false;
        }
        string[] exts = duplicateMeta.Ext.Split(',');
        foreach (string ext in exts)
        {
            // Only the text before the first colon is parsed; the other fields are ignored.
            int ilocbossid = int.Parse(ext.Split(':')[0]);
            if (ilocbossid == bossId)
            {
                return true;
            }
        }
        return false;
    }

    public static int GetBossTime(int duplicateId, int statues, int timeSec)
    {
        DuplicateMeta duplicateMeta = DaoManager.Instance.Query(DBName.DuplicateDB, duplicateId, true) as DuplicateMeta;
        if (duplicateMeta == null || duplicateMeta.Type != EnumDungeonType.Tower || string.IsNullOrEmpty(duplicateMeta.Ext))
        {
            return 0;
        }
        string[] exts = duplicateMeta.Ext.Split(',');
        foreach (string ext in exts)
        {
            string[] infos = ext.Split(':');
            // Entries are checked in Ext order, and the first whose state and time both reach the
            // arguments wins. Example: with Ext "101:2:30,102:3:60", statues 3 and timeSec 40, the
            // first entry fails on state and 60 is returned.
            if (int.Parse(infos[1]) >= statues && int.Parse(infos[2]) >= timeSec)
            {
                return int.Parse(infos[2]);
            }
        }
        return 0;
    }

    //找出爬塔副本对应的数量
    public static List<TowerExtData> GetTowerExtDatasByDuplicateId(int duplicateId)
    {
        List<TowerExtData> towerExtDates = new List<TowerExtData>();
        DuplicateMeta duplicateMeta = DaoManager.Instance.Query(DBName.DuplicateDB, duplicateId, true) as DuplicateMeta;
        if (duplicateMeta == null || duplicateMeta.Type != EnumDungeonType.Tower || string.IsNullOrEmpty(duplicateMeta.Ext))
        {
            return towerExtDates;
        }
        string[] exts = duplicateMeta.Ext.Split(',');
        foreach (string ext in exts)
        {
            string[] infos = ext.Split(':');
            // One record per Ext entry, in Ext order; each entry needs at least three colon parts
            // or the indexing throws.
            TowerExtData towerExtData = new TowerExtData();
            towerExtData.duplicateId = duplicateId;
            towerExtData.monsterId = int.Parse(infos[0]);
            towerExtData.state = int.Parse(infos[1]);
            towerExtData.timeoutSec = int.Parse(infos[2]);
            towerExtDates.Add(towerExtData);
        }
        return towerExtDates;
    }

    //找出爬塔副本目标BossId
    public static int GetBossIdByDuplicateId(int duplicateId)
    {
        DuplicateMeta duplicateMeta = DaoManager.Instance.Query(DBName.DuplicateDB, duplicateId, true) as DuplicateMeta;
        if (duplicateMeta == null || duplicateMeta.Type != EnumDungeonType.Tower || string.IsNullOrEmpty(duplicateMeta.Ext))
        {
            return 0;
        }
        string[] exts = duplicateMeta.Ext.Split(',');
        if (exts.Length > 0)
        {
            // Only the first Ext entry is used. Example: "101:2:30,102:3:60" gives 101.
            string[] infos = exts[0].Split(':');
            return int.Parse(infos[0]);
        }
        return 0;
    }
}
