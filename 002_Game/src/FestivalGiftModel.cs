/*
 * Lists the discount gift rows of type 1 that are open at the current time, and reads their reward
 * and cost item lists. Init caches all discount gift rows. GetAllOpenMetas filters the cache by
 * type, OpenTimevalue, server open-day range, time window and, for DateTime windows, season;
 * IsOpen and GetEndTime derive from its result. GetMeta hides rows of other types by returning
 * null, so the list readers return empty lists for them.
 */
using System.Collections.Generic;
using System.Linq;

public class FestivalGiftModel : Singleton<FestivalGiftModel>
{

    /// <summary>
    /// Cache of every discount gift row, set by Init. GetAllOpenMetas needs Init to have run.
    /// </summary>
    List<DiscountGiftMeta> _allMetas;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        List<IMeta> metas = Singleton<DaoManager>.Instance.GetDao<DiscountGiftDao>(DBName.DiscountGiftDB).QueryAll();
        _allMetas = metas.OfType<DiscountGiftMeta>().ToList();
    }

    public List<IMeta> GetAllOpenMetas() {
        int curOpenDay =  Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        List <IMeta> entityModels = new List<IMeta>();
        for (int i = 0; i < _allMetas.Count; i++)
        {
            DiscountGiftMeta model = _allMetas[i];
            if (model.Type == 1)
            {
                string checkUnit = model.OpenTimevalue;
                if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit))
                    continue;
                // Either bound being 0 means no open-day limit; otherwise both bounds are
                // inclusive. For example, start 1 and end 10 accept day 10 but not day 11.
                if (model.OpendayStart == 0 || model.OpendayEnd == 0 || (curOpenDay >= model.OpendayStart && curOpenDay <= model.OpendayEnd)) {
                    if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(model.timetype, model.timevalue)) 
                    {
                        // Only DateTime windows also check the season list; rows with other time
                        // types are kept as soon as the window is open.
                        if (model.timetype == EnumTimeType.DateTime) 
                        {
                            bool isInSeason = false;
                            int curSeasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
                            // Null means any season, while a non-null empty array lets no season
                            // through.
                            if (model.SeasonRange == null) {
                                    isInSeason = true;
                            }
                            else 
                            {
                                for (int j = 0; j < model.SeasonRange.Length; j++)
                                {
                                    int seasonId = model.SeasonRange[j];
                                    if (curSeasonId == seasonId) {
                                        isInSeason = true;
                                    }
                                    if (isInSeason)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (isInSeason) {
                                entityModels.Add(model);
                            }
                        }
                        else 
                        {
                            entityModels.Add(model);
                        }
                    }
                }
            }
        }
        // Open rows come back in ascending ID order.
        entityModels.Sort((a, b) => 
        {
            DiscountGiftMeta meta1 = a as DiscountGiftMeta;
            DiscountGiftMeta meta2 = b as DiscountGiftMeta;
            return meta1.ID - meta2.ID ;
        });
        return entityModels;
    }

    public IMeta GetMeta(int id) {
        IMeta meta = Singleton<DaoManager>.Instance.GetDao<DiscountGiftDao>(DBName.DiscountGiftDB).Query(id);
        if (meta == null) {
            return null;
        }
        var dMeta = meta as DiscountGiftMeta;
        // A row of any type other than 1 is reported as absent.
        if (dMeta.Type != 1) {
            return null;
        }
        return dMeta;
    }

    public bool IsOpen()
    {
        if (GetAllOpenMetas().Count > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Always false; there is no red point for this feature.
    /// </summary>
    public bool IsShowRedPoint()
    {
        return false;
    }

    public int GetEndTime() {
        // Returns the latest end time among the open rows, or 0 when none is open. For example,
        // ends of 200 and 350 give 350.
        int maxTime = 0;
        if (!IsOpen()) {
            return maxTime;
        }
        List<IMeta> metaList = GetAllOpenMetas();
        for (int i = 0; i < metaList.Count; i++)
        {
            DiscountGiftMeta meta = metaList[i] as DiscountGiftMeta;
            int startTime = 0;
            int endTime = 0;
            string checkUnit = meta.OpenTimevalue;
            if(!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit)) 
            continue;
            // The window is converted again because GetAllOpenMetas does not keep the end times.
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref startTime, ref endTime);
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
    public List<ItemInfo> GetListRewardsItemInfo(int id) 
    {
        List<ItemInfo> infos = new List<ItemInfo>();
        IMeta iMeta = GetMeta(id);
        if (iMeta == null) 
        {
            return infos;
        }
        DiscountGiftMeta meta = iMeta as DiscountGiftMeta;
        string strInfo = meta.Reward;
        // Reward uses '|' between items and ':' inside an item. An id that is missing or of
        // another type yields an empty list.
        infos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(strInfo, "|", ":");
        return infos;
    }

    /// <summary>
    /// 消耗列表
    /// </summary>
    /// <param name="id"></param>
    public List<ItemInfo> GetListCostsItemInfo(int id) {
        List<ItemInfo> infos = new List<ItemInfo>();
        IMeta iMeta = GetMeta(id);
        if (iMeta == null) 
        {
            return infos;
        }
        DiscountGiftMeta meta = iMeta as DiscountGiftMeta;
        string strInfo = meta.Cost;
        // Cost is parsed the same way as Reward.
        infos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(strInfo, "|", ":");
        return infos;
    }
}
