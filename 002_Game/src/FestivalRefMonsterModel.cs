/*
 * Picks the RefMonster activity rows that are open now, reports whether any are open and when the
 * last of them ends, and maps an activity's group to its control rows and monster ids. Open rows
 * come from the RefMonsterActivityDB table. Each must pass FestivalActivityModel's server-time
 * gate and TimeManager's activity window. IsOpen and GetEndTime rebuild that list on every call.
 * OnRetMonsterActivityInfo fills the _dicRefMonster cache that GetRefMonsterInfo reads, then
 * broadcasts a UI event.
 */
using System;
using System.Collections.Generic;
using NetCmd;

public class FestivalRefMonsterModel : Singleton<FestivalRefMonsterModel>
{
    /// <summary>
    /// Keyed by MonsterId and filled only by OnRetMonsterActivityInfo; nothing in this class
    /// removes entries.
    /// </summary>
    private Dictionary<int, NetCmd.RefMonsterInfo> _dicRefMonster = new Dictionary<int, NetCmd.RefMonsterInfo>();

    public override void Dispose()
    {
    }

    public List<IMeta> GetAllOpenMetas()
    {
        RefMonsterActivityDao dao = Singleton<DaoManager>.Instance.GetDao<RefMonsterActivityDao>(DBName.RefMonsterActivityDB);
        int openDayCount = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        List<IMeta> allMetas = dao.QueryAll();
        List<IMeta> openMetas = new List<IMeta>();
        for (int i = 0; i < allMetas.Count; i++)
        {
            RefMonsterActivityMeta refMonsterActivityMeta = allMetas[i] as RefMonsterActivityMeta;
            string openTimevalue = refMonsterActivityMeta.OpenTimevalue;
            // A row is open only when both gates pass: its OpenTimevalue time has been reached,
            // and its timetype/timevalue window is currently open.
            if (Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(openTimevalue) && Singleton<TimeManager>.Instance.CheckActivityIsOpen((EnumTimeType)refMonsterActivityMeta.timetype, refMonsterActivityMeta.timevalue))
            {
                openMetas.Add(refMonsterActivityMeta);
            }
        }
        // Orders by RefMonGrpId ascending, so groups 5 and 2 come out as 2 then 5.
        openMetas.Sort((IMeta a, IMeta b) =>
        {
            RefMonsterActivityMeta metaA = a as RefMonsterActivityMeta;
            return metaA.RefMonGrpId - ((b as RefMonsterActivityMeta)).RefMonGrpId;
        });
        return openMetas;
    }

    /// <summary>
    /// Returns whatever the DAO finds for the id, or null, without checking that it is a
    /// RefMonsterActivityMeta.
    /// </summary>
    public IMeta GetMeta(int id)
    {
        RefMonsterActivityDao dao = Singleton<DaoManager>.Instance.GetDao<RefMonsterActivityDao>(DBName.RefMonsterActivityDB);
        IMeta meta = dao.Query(id);
        if (meta == null)
        {
            return null;
        }
        return meta;
    }

    public bool IsOpen()
    {
        // Rebuilds and filters the whole open list just to test for emptiness.
        if (GetAllOpenMetas().Count > 0)
        {
            return true;
        }
        return false;
    }

    public bool IsShowRedPoint()
    {
        return false;
    }

    /// <summary>
    /// Returns 0 when nothing is open, otherwise the largest endtime that ConvertActivityOpenTime
    /// gives among open rows; ends of 1000 and 1500 give 1500.
    /// </summary>
    public int GetEndTime()
    {
        int latestEndTime = 0;
        if (!IsOpen())
        {
            return latestEndTime;
        }
        // The open list is built a second time here, after IsOpen has already built it once.
        List<IMeta> allOpenMetas = GetAllOpenMetas();
        for (int i = 0; i < allOpenMetas.Count; i++)
        {
            RefMonsterActivityMeta refMonsterActivityMeta = allOpenMetas[i] as RefMonsterActivityMeta;
            int begintime = 0;
            int endtime = 0;
            string openTimevalue = refMonsterActivityMeta.OpenTimevalue;
            // Rows whose open time is not reached are skipped and cannot raise the result.
            if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(openTimevalue))
            {
                continue;
            }
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)refMonsterActivityMeta.timetype, refMonsterActivityMeta.timevalue, ref begintime, ref endtime);
            if (endtime > latestEndTime)
            {
                latestEndTime = endtime;
            }
        }
        return latestEndTime;
    }

    /// <summary>
    /// Scans the whole control table on each call and returns an empty list when no row has this
    /// GroupId.
    /// </summary>
    public List<RefMonsterCtrlMeta> GetMonsterCtrlMetasForGroupId(int refMonGrpId)
    {
        List<RefMonsterCtrlMeta> groupMetas = new List<RefMonsterCtrlMeta>();
        List<IMeta> allMetas = Singleton<DaoManager>.Instance.GetDao<RefMonsterCtrlDao>(DBName.RefMonsterCtrlDB).QueryAll();
        for (int i = 0; i < allMetas.Count; i++)
        {
            RefMonsterCtrlMeta refMonsterCtrlMeta = allMetas[i] as RefMonsterCtrlMeta;
            if (refMonsterCtrlMeta.GroupId == refMonGrpId)
            {
                groupMetas.Add(refMonsterCtrlMeta);
            }
        }
        return groupMetas;
    }

    /// <summary>
    /// Each RefMonster string is a comma-separated list whose entries start with a monster id
    /// before an optional ':'. Ids are merged across all control rows of the group, deduplicated
    /// and sorted ascending. For example, "101:3,102:1" and "101:2" give [101, 102]. Entries whose
    /// id text does not parse as an int are dropped.
    /// </summary>
    public List<int> GetMonsterIdList(RefMonsterActivityMeta meta)
    {
        List<RefMonsterCtrlMeta> ctrlMetas = GetMonsterCtrlMetasForGroupId(meta.RefMonGrpId);
        HashSet<int> monsterIds = new HashSet<int>(ctrlMetas.Count * 2);
        foreach (RefMonsterCtrlMeta item in ctrlMetas)
        {
            string[] entries = item.RefMonster.Split(',');
            foreach (string entry in entries)
            {
                string[] parts = entry.Split(':');
                // Only the text before the first ':' is used; anything after it is ignored here.
                if (parts.Length >= 1 && int.TryParse(parts[0], out int monsterId))
                {
                    monsterIds.Add(monsterId);
                }
            }
        }
        return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(monsterIds, (int x) => x));
    }

    /// <summary>
    /// Merges a server list into the cache. For a known MonsterId only MonsterCount on the stored
    /// object is updated and its other fields are kept. An unseen id stores the incoming object
    /// itself. One broadcast follows the whole list, even when the list is empty.
    /// </summary>
    public void OnRetMonsterActivityInfo(RefMonsterActivityInfo proto)
    {
        for (int i = 0; i < proto.RefMonsterList.Count; i++)
        {
            NetCmd.RefMonsterInfo refMonsterInfo = proto.RefMonsterList[i];
            NetCmd.RefMonsterInfo value;
            if (_dicRefMonster.TryGetValue(refMonsterInfo.MonsterId, out value))
            {
                value.MonsterCount = refMonsterInfo.MonsterCount;
            }
            else
            {
                _dicRefMonster.Add(refMonsterInfo.MonsterId, refMonsterInfo);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalRefMonsterChanged, null);
    }

    /// <summary>
    /// Null means no info for this id has been received yet.
    /// </summary>
    public NetCmd.RefMonsterInfo GetRefMonsterInfo(int id)
    {
        if (!_dicRefMonster.TryGetValue(id, out var value))
        {
            return null;
        }
        return value;
    }
}
