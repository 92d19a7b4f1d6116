/*
 * Holds the server state of the login-entrance cyclic activity: the current progress value per
 * activity, and the draw records per activity and section. OnCricleActivitiesDrawState merges
 * server updates into both dictionaries and then refreshes the red point and UI. GetCurrvalue and
 * GetFlag read that state for the current activity, which GetCurActivityID takes from the first
 * open row of GetAllOpenMetas. IsShowRedPoint compares that progress with each open section's
 * CheckNum and flag.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class FestivalLoginRewardsModel : Singleton<FestivalLoginRewardsModel>
{
    //活动id，当前值
    private Dictionary<int, int> dicActivityCurrvalue = new Dictionary<int, int>();
    //活动id，节点
    private Dictionary<int, Dictionary<int, NetCmd.CircleActivitiesDraw>> dicActivityDraw = new Dictionary<int, Dictionary<int, NetCmd.CircleActivitiesDraw>>();

    public override void Dispose()
    {
    }

    public int GetCurActivityID()
    {
        // Uses the ActivityID of the first open row after the SectionID sort, or 0 when nothing is
        // open.
        int activityId = 0;
        List<IMeta> metas = GetAllOpenMetas();
        if (metas.Count > 0)
        {
            activityId = (metas[0] as CyclicActivitiesMeta).ActivityID;
        }
        return activityId;
    }

    public List<IMeta> GetAllOpenMetas()
    {
        List<IMeta> metas = Singleton<DaoManager>.Instance.GetDao<CyclicActivitiesDao>(DBName.CyclicActivitiesDB).QueryAll();
        List<IMeta> entityModels = new List<IMeta>();
        for (int i = 0; i < metas.Count; i++)
        {
            CyclicActivitiesMeta model = metas[i] as CyclicActivitiesMeta;
            // Only rows whose Entrance is Login are considered.
            if (EnumCyclicActivitiesType.Login == model.Entrance)
            {
                int startTime = 0;
                int endTime = 0;
                string checkUnit = model.OpenTimevalue;
                if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit))
                    continue;
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)model.timetype, model.timevalue, ref startTime, ref endTime);
                if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime))
                {
                    entityModels.Add(model);
                }
            }
        }
        // Sorted by ascending SectionID, so metas[0] in GetCurActivityID is the lowest open
        // section.
        entityModels.Sort((a, b) =>
        {
            CyclicActivitiesMeta metaa = a as CyclicActivitiesMeta;
            CyclicActivitiesMeta metab = b as CyclicActivitiesMeta;
            return metaa.SectionID - metab.SectionID;
        });
        return entityModels;
    }

    public IMeta GetMeta(int id)
    {
        return Singleton<DaoManager>.Instance.GetDao<CyclicActivitiesDao>(DBName.CyclicActivitiesDB).Query(id);
    }

    public bool IsOpen()
    {
        if (GetAllOpenMetas().Count > 0)
            return true;
        return false;
    }

    public bool IsShowRedPoint()
    {
        bool redPoint = false;
        List<IMeta> metaList = GetAllOpenMetas();
        if (metaList.Count > 0)
        {
            int curValue = GetCurrvalue();
            for (int i = 0; i < metaList.Count; i++)
            {
                CyclicActivitiesMeta meta = metaList[i] as CyclicActivitiesMeta;
                int needValue = meta.CheckNum;
                int flag = GetFlag(meta.SectionID);
                // A section lights the point when progress has reached its CheckNum and its flag
                // is not 1. For example, progress 3, CheckNum 2 and flag 0 give true, while flag 1
                // gives false.
                if (curValue >= needValue && flag != 1)
                {
                    redPoint = true;
                    break;
                }
            }
        }
        return redPoint;
    }

    public int GetEndTime()
    {
        // Latest end time among the open rows, or 0 when none is open.
        int maxTime = 0;
        if (!IsOpen())
        {
            return maxTime;
        }
        List<IMeta> metaList = GetAllOpenMetas();
        for (int i = 0; i < metaList.Count; i++)
        {
            CyclicActivitiesMeta meta = metaList[i] as CyclicActivitiesMeta;
            int startTime = 0;
            int endTime = 0;
            string checkUnit = meta.OpenTimevalue;
            if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit))
                continue;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref startTime, ref endTime);
            if (endTime > maxTime)
            {
                maxTime = endTime;
            }
        }
        return maxTime;
    }



    /// <summary>
    /// 奖励列表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<ItemInfo> GetListItemInfo(int id)
    {
        List<ItemInfo> infos = new List<ItemInfo>();
        IMeta iMeta = GetMeta(id);
        if (iMeta == null)
        {
            return infos;
        }
        CyclicActivitiesMeta meta = iMeta as CyclicActivitiesMeta;
        string strInfo = meta.Reward;
        // Reward is split with '|' between items and ':' within an item; an unknown id gives an
        // empty list.
        infos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(strInfo, "|", ":");
        return infos;
    }


    public void OnCricleActivitiesDrawState(NetCmd.CircleActivitiesDrawState proto)
    {
        // Upserts the progress for proto.Activityid, replacing any earlier value.
        if (dicActivityCurrvalue.TryGetValue(proto.Activityid, out var value))
        {
            dicActivityCurrvalue[proto.Activityid] = proto.Currvalue;
        }
        else
        {
            dicActivityCurrvalue.Add(proto.Activityid, proto.Currvalue);
        }
        // Draw records are merged, not replaced: sections absent from this message keep their
        // earlier record. Each record is filed under its own Activityid rather than
        // proto.Activityid.
        if (proto.Drawlist != null)
        {
            for (int i = 0; i < proto.Drawlist.Count; i++)
            {
                NetCmd.CircleActivitiesDraw drawInfo = proto.Drawlist[i];
                if (!dicActivityDraw.TryGetValue(drawInfo.Activityid, out var actDict))
                {
                    actDict = new Dictionary<int, NetCmd.CircleActivitiesDraw>();
                    dicActivityDraw.Add(drawInfo.Activityid, actDict);
                }
                var actDraw = dicActivityDraw[drawInfo.Activityid];
                if (actDraw.TryGetValue(drawInfo.Sectionid, out var sectionDraw))
                {
                    actDraw[drawInfo.Sectionid] = drawInfo;
                }
                else
                {
                    actDraw.Add(drawInfo.Sectionid, drawInfo);
                }
            }
        }
        // Once both dictionaries are updated, the red point is recomputed and the UI is notified.
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalLoginRewards);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalLoginRewardsDataChanged);

    }

    internal void OnCricleActivititesDrawAck(NetCmd.CircleActivitiesDraw proto)
    {
        // A zero Flag shows nothing. Any other value shows the localized text under the key
        // FestivalLoginRewards_ plus that value, e.g. Flag 3 uses FestivalLoginRewards_3.
        if (proto.Flag != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"FestivalLoginRewards_{proto.Flag}"));
        }
    }


    public int GetCurrvalue()
    {
        int value = 0;
        if (dicActivityCurrvalue.TryGetValue(GetCurActivityID(), out int val))
        {
            value = val;
        }
        // Clamps to 0, so a missing record and a negative server value both read as 0.
        return System.Math.Max(0, value);
    }

    public int GetFlag(int sectionId)
    {
        // Returns 0 when the current activity or the section has no draw record.
        int ret = 0;
        if (dicActivityDraw.TryGetValue(GetCurActivityID(), out var dict))
        {
            if (dict.TryGetValue(sectionId, out var draw))
            {
                ret = draw.Flag;
            }
        }
        return ret;
    }

    public void Clear()
    {
        dicActivityCurrvalue.Clear();
        dicActivityDraw.Clear();
    }
}
