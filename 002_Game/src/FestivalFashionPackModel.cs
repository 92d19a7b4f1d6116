/*
 * Selects the discount gift rows of type 2 that are open now, and reads the reward and cost lists
 * for one such row. Init caches every discount gift row once. GetAllOpenMetas filters that cache
 * by type, OpenTimevalue, server open-day range, time window and, for date-based windows, season;
 * IsOpen and GetEndTime build on that filter. GetMeta returns null for rows of any other type, so
 * the list readers return empty lists for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FestivalFashionPackModel : Singleton<FestivalFashionPackModel>
{
    /// <summary>
    /// Filled in Init and not reloaded afterwards. GetAllOpenMetas reads it, so Init must run
    /// first.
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

    public List<IMeta> GetAllOpenMetas()
    {
        int curOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        List<IMeta> entityModels = new List<IMeta>();
        for (int i = 0; i < _allMetas.Count; i++)
        {
            DiscountGiftMeta model = _allMetas[i];
            if (model.Type == 2)
            {
                string checkUnit = model.OpenTimevalue;
                if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit))
                    continue;
                // A zero OpendayStart or OpendayEnd removes the day limit; otherwise the range is
                // inclusive. For example, start 3 and end 7 accept days 3 through 7 and reject day
                // 8.
                if (model.OpendayStart == 0 || model.OpendayEnd == 0 || (curOpenDay >= model.OpendayStart && curOpenDay <= model.OpendayEnd))
                {
                    if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(model.timetype, model.timevalue))
                    {
                        // The season filter applies only to DateTime windows; rows with other time
                        // types are added as soon as their window is open.
                        if (model.timetype == EnumTimeType.DateTime)
                        {
                            bool isInSeason = false;
                            int curSeasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
                            // A null SeasonRange matches every season, while a non-null empty
                            // array matches none.
                            if (model.SeasonRange == null)
                            {
                                isInSeason = true;
                            }
                            else
                            {
                                for (int j = 0; j < model.SeasonRange.Length; j++)
                                {
                                    int seasonId = model.SeasonRange[j];
                                    if (curSeasonId == seasonId)
                                    {
                                        isInSeason = true;
                                    }
                                    // Stops scanning at the first season match.
                                    if (isInSeason)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (isInSeason)
                            {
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
        // Sorts the open rows by ascending ID.
        entityModels.Sort((a, b) =>
        {
            DiscountGiftMeta meta1 = a as DiscountGiftMeta;
            DiscountGiftMeta meta2 = b as DiscountGiftMeta;
            return meta1.ID - meta2.ID;
        });
        return entityModels;
    }
    public IMeta GetMeta(int id)
    {
        IMeta meta = Singleton<DaoManager>.Instance.GetDao<DiscountGiftDao>(DBName.DiscountGiftDB).Query(id);
        if (meta == null)
        {
            return null;
        }
        var dMeta = meta as DiscountGiftMeta;
        // Rows of another type are treated as absent here, even though the table holds them.
        if (dMeta.Type != 2)
        {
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
    /// Always false; this feature never lights a red point.
    /// </summary>
    public bool IsShowRedPoint()
    {
        return false;
    }

    public int GetEndTime()
    {
        // Latest end time among the open rows, or 0 when none is open. For example, windows ending
        // at 500 and 800 give 800.
        int maxTime = 0;
        if (!IsOpen())
        {
            return maxTime;
        }
        List<IMeta> metaList = GetAllOpenMetas();
        for (int i = 0; i < metaList.Count; i++)
        {
            DiscountGiftMeta meta = metaList[i] as DiscountGiftMeta;
            int startTime = 0;
            int endTime = 0;
            string checkUnit = meta.OpenTimevalue;
            if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit))
                continue;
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
        // Reward is split with '|' between items and ':' inside an item. An unknown or wrong-type
        // id gives an empty list.
        infos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(strInfo, "|", ":");
        return infos;
    }

    /// <summary>
    /// 消耗列表
    /// </summary>
    /// <param name="id"></param>
    public List<ItemInfo> GetListCostsItemInfo(int id)
    {
        List<ItemInfo> infos = new List<ItemInfo>();
        IMeta iMeta = GetMeta(id);
        if (iMeta == null)
        {
            return infos;
        }
        DiscountGiftMeta meta = iMeta as DiscountGiftMeta;
        string strInfo = meta.Cost;
        // Cost is parsed the same way as Reward in GetListRewardsItemInfo.
        infos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(strInfo, "|", ":");
        return infos;
    }
}
