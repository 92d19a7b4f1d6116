/*
 * Tracks the client-side state of the Bingo cyclic activity: which configured rows are open now,
 * the player's progress value per activity, and per-section claim flags pushed by the server.
 * GetAllOpenMetas filters the CyclicActivities table by entrance type, server open day and time
 * window, then sorts the matches by SectionID. GetCurActivityID takes the first of them, and
 * GetCurrvalue, GetFlag and IsShowRedPoint all find the current activity through it.
 * OnCricleActivitiesDrawState merges server pushes into the two caches, then refreshes red point
 * 90 and broadcasts to the UI. Clear empties both caches.
 */
using System.Collections.Generic;
using NetCmd;

/// <summary>
/// 节日活动----Biongo
/// </summary>
public class FestivalActivityBingoConChargeModel : Singleton<FestivalActivityBingoConChargeModel>
{
    /// <summary>
    /// Progress value per activity id, overwritten on every state push; GetCurrvalue reads only the
    /// entry of the current activity.
    /// </summary>
    private Dictionary<int, int> dicActivityCurrvalue = new Dictionary<int, int>();//<activityid,currvalue
    /// <summary>
    /// Two-level cache of activity id, then section id, then the latest draw record; GetFlag reads
    /// the record's Flag and falls back to 0 when either key is missing.
    /// </summary>
    private Dictionary<int, Dictionary<int, NetCmd.CircleActivitiesDraw>> dicActivityDraw = new Dictionary<int, Dictionary<int, CircleActivitiesDraw>>();//<activityid,Dictionary<sectionid,CircleActivitiesDraw>>
    public override void Dispose()
    {
    }

    /// <summary>
    /// Returns the ActivityID of the open row with the smallest SectionID, or 0 when nothing is
    /// open. Outside the activity window, lookups keyed by this id therefore find no cached data.
    /// </summary>
    public int GetCurActivityID()
    {
        int curActivityID = 0;
        List<IMeta> metas = GetAllOpenMetas();
        if(metas.Count > 0)
        {
            curActivityID = (metas[0] as CyclicActivitiesMeta).ActivityID;
        }
        return curActivityID;
    }

    public List<IMeta> GetAllOpenMetas()
    {
        List<IMeta> allmeta = DaoManager.Instance.GetDao<CyclicActivitiesDao>(DBName.CyclicActivitiesDB).QueryAll();
        List<IMeta> resMeta = new List<IMeta>();
        for (int i = 0; i < allmeta.Count; i++)
        {
            CyclicActivitiesMeta meta = allmeta[i] as CyclicActivitiesMeta;
            // Only Bingo-entrance rows are considered, and a row that fails the server open day
            // gate is dropped before its time window is converted.
            if (EnumCyclicActivitiesType.Bingo == meta.Entrance)
            {
                int openTime = 0;
                int closeTime = 0;
                string serverOpenTime = meta.OpenTimevalue;
                if  (FestivalActivityModel.Instance.CheckIfServerTimeIsReached(serverOpenTime))
                {
                    // The configured timetype and timevalue become an open and close pair, which
                    // CheckActivityIsOpen then tests against the current time.
                    TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref openTime, ref closeTime);
                   
                    if (TimeManager.Instance.CheckActivityIsOpen(openTime, closeTime))
                    {
                        resMeta.Add(meta);
                    }
                }
            }
        }
        //按sectionID排序
        resMeta.Sort((a, b) =>
        {
            CyclicActivitiesMeta ah = a as CyclicActivitiesMeta;
            CyclicActivitiesMeta ba = b as CyclicActivitiesMeta;

            // Ascending order, so index 0 is the row GetCurActivityID treats as current.
            return ah.SectionID - ba.SectionID;
        });
        return resMeta;
    }

    public IMeta GetMeta(int id)
    {
        return DaoManager.Instance.GetDao<CyclicActivitiesDao>(DBName.CyclicActivitiesDB).Query(id);
    }

    public bool IsOpen()
    {
        if(GetAllOpenMetas().Count > 0)
        {
            return true;
        }
        return false;
    }

    public bool IsShowRedPoint()
    {
        bool showRedPoint = false;
        // No red point is shown while the Bingo function is locked.
        if (FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.FestivalActivityBingo,false))
        {
            List<IMeta> metas = GetAllOpenMetas();
            if (metas.Count > 0)
            {
                int curNumvalue = GetCurrvalue();
                for (int i = 0; i < metas.Count; i++)
                {
                    CyclicActivitiesMeta cyclicActivitiesMeta = metas[i] as CyclicActivitiesMeta;
                    int needNumvalue = cyclicActivitiesMeta.CheckNum;
                    // Called without an activityId, GetFlag resolves the current activity through
                    // GetAllOpenMetas again on every iteration.
                    int flag = GetFlag(cyclicActivitiesMeta.SectionID);
                    // A section lights the red point when progress reaches its CheckNum and its
                    // flag is anything but 1; a section with no cached record counts as flag 0.
                    // Example: progress 3, sections needing 1, 3 and 5 with flags 1, 0, 0: the
                    // first is skipped, the second matches, and the loop stops.
                    if (curNumvalue>=needNumvalue && flag != 1)
                    {
                        showRedPoint = true;
                        break;
                    }
                }
            }
        }
        return showRedPoint;
    }

    /// <summary>
    /// 获取结束时间
    /// </summary>
    /// <returns></returns>
    public int GetEndTime()
    {
        // Gives 0 when nothing is open; otherwise the latest close time among open rows. For
        // example, close times 1000 and 2500 give 2500.
        int endTime = 0;
        if (!IsOpen()) return endTime;
        List<IMeta> metas = GetAllOpenMetas();
        for (int i = 0; i < metas.Count; i++)
        {
            CyclicActivitiesMeta meta = metas[i] as CyclicActivitiesMeta;
            int openTime = 0;
            int closeTime = 0;
            string serverOpenTime = meta.OpenTimevalue;
            if (FestivalActivityModel.Instance.CheckIfServerTimeIsReached(serverOpenTime))
            {
                TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref openTime, ref closeTime);
                if (closeTime > endTime)
                {
                    endTime = closeTime;
                }
            }
        }
        return endTime;       
    }

    public List<ItemInfo> GetListItemInfo(int id)
    {
        List<ItemInfo> list = new List<ItemInfo>();
        IMeta meta = GetMeta(id);
        if (null == meta)
        {
            return list;
        }
        string reward = (meta as CyclicActivitiesMeta).Reward;
        // Each item in the reward string is separated by "|" and its fields by ":"; an unknown id
        // returns an empty list, never null.
        list = ToolManager.Instance.ConvertStringToItemInfoList(reward, "|", ":", true);
        return list;
    }

    public void OnCricleActivitiesDrawState(NetCmd.CircleActivitiesDrawState proto)
    {
        int currvalue;
        // Upsert of the progress value: an existing entry is overwritten, a new one is added.
        if (dicActivityCurrvalue.TryGetValue(proto.Activityid, out currvalue))
        {
            dicActivityCurrvalue[proto.Activityid] = proto.Currvalue;
        }
        else
        {
            dicActivityCurrvalue.Add(proto.Activityid, proto.Currvalue);
        }
        if (null!=proto.Drawlist)
        {
            for (int i = 0; i < proto.Drawlist.Count; i++)
            {
                NetCmd.CircleActivitiesDraw draw = proto.Drawlist[i];
                //没有相应key的时候添加会报错
                Dictionary<int, NetCmd.CircleActivitiesDraw> dic;
                // Each draw record is filed under its own Activityid rather than the push's, and
                // records are merged, so sections absent from Drawlist keep their cached record.
                if (!dicActivityDraw.TryGetValue(draw.Activityid,out dic))
                {
                    dic = new Dictionary<int, NetCmd.CircleActivitiesDraw>();
                    dicActivityDraw.Add(draw.Activityid, dic);
                }
                Dictionary<int, NetCmd.CircleActivitiesDraw> dicSections = dicActivityDraw[draw.Activityid];
                NetCmd.CircleActivitiesDraw drawInfo;
                if (dicSections.TryGetValue(draw.Sectionid,out drawInfo))
                {
                    dicSections[draw.Sectionid] = draw;
                }
                else
                {
                    dicSections.Add(draw.Sectionid, draw);
                }
            }
        }
        // Runs after both caches are updated, so the red point check and the views listening for
        // FestivalLoginRewardsDataChanged see the new values.
        RedManager.Instance.UpdateRedType(90);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalLoginRewardsDataChanged);
    }

    internal void OnCricleActivititesDrawAck(NetCmd.CircleActivitiesDraw proto)
    {
        // A nonzero Flag selects a localized tip by key: Flag 3 looks up "FestivalLoginRewards_3".
        // A zero Flag shows nothing.
        if (0 != proto.Flag)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get(string.Format("FestivalLoginRewards_{0}", proto.Flag)));
        }
    }

    public int GetCurrvalue()
    {
        int currvalue = 0;
        int value;
        if (dicActivityCurrvalue.TryGetValue(GetCurActivityID(), out value))
        {
            currvalue = value;
        }
        // A missing entry gives 0, and a negative server value is clamped to 0.
        return System.Math.Max(0, currvalue);
    }

    /// <summary>
    /// 标记是否领取。0：未领取1;已领取 2:可领取
    /// </summary>
    /// <param name="sectionId"></param>
    /// <returns></returns>
    public int GetFlag(int sectionId, int activityId = -1)
    {
        // The default -1 means the current activity, found through GetAllOpenMetas.
        if (activityId == -1)
            activityId = GetCurActivityID();
        int flag = 0;
        Dictionary<int, NetCmd.CircleActivitiesDraw> dicSections;
        NetCmd.CircleActivitiesDraw sectionInfo;
        if (dicActivityDraw.TryGetValue(activityId, out dicSections) && dicSections.TryGetValue(sectionId,out sectionInfo))
        {
            flag = sectionInfo.Flag;
        }
        return flag;
    }


    /// <summary>
    /// After this, progress reads as 0 and every flag reads as 0 until the next state push.
    /// </summary>
    public void Clear()
    {
        dicActivityCurrvalue.Clear();
        dicActivityDraw.Clear();
    }
}
