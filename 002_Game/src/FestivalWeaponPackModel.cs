/*
 * Serves DiscountGiftMeta rows of Type 3 for a festival pack activity. Init loads the whole
 * DiscountGiftDB table into _allMetas, so Init must run before GetAllOpenMetas, which reads that
 * cached list. GetAllOpenMetas filters rows by server-time gate, open-day range and activity
 * window, and by current season for DateTime rows. IsOpen and GetEndTime build on that filtered
 * list. GetMeta and the reward and cost helpers instead query the DAO directly and reject rows of
 * other types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FestivalWeaponPackModel : Singleton<FestivalWeaponPackModel>
{
    /// <summary>
    /// Snapshot taken in Init; it is not refreshed afterwards by this class.
    /// </summary>
    private List<DiscountGiftMeta> _allMetas;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        List<IMeta> list = Singleton<DaoManager>.Instance.GetDao<DiscountGiftDao>(DBName.DiscountGiftDB).QueryAll();
        // OfType drops nulls and rows of any other meta type.
        _allMetas = list.OfType<DiscountGiftMeta>().ToList();
    }

    public List<IMeta> GetAllOpenMetas()
    {
        int openDayCount = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        List<IMeta> list = new List<IMeta>();
        for (int i = 0; i < _allMetas.Count; i++)
        {
            DiscountGiftMeta discountGiftMeta = _allMetas[i];
            // Only Type 3 rows belong to this activity.
            if (discountGiftMeta.Type != 3)
            {
                continue;
            }
            string openTimevalue = discountGiftMeta.OpenTimevalue;
            // The open-day limit applies only when both OpendayStart and OpendayEnd are non-zero,
            // with both bounds inclusive. With start 3 and end 7, day 7 stays and day 8 is
            // skipped. If either bound is 0, there is no day limit.
            if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(openTimevalue) || ((discountGiftMeta.OpendayStart != 0 && discountGiftMeta.OpendayEnd != 0) && (openDayCount < discountGiftMeta.OpendayStart || openDayCount > discountGiftMeta.OpendayEnd)) || !Singleton<TimeManager>.Instance.CheckActivityIsOpen(discountGiftMeta.timetype, discountGiftMeta.timevalue))
            {
                continue;
            }
            // Season filtering applies only to DateTime rows. A null SeasonRange matches every
            // season, but an empty array matches none and excludes the row. With SeasonRange [2,3]
            // and current season 3, the row is kept.
            if (discountGiftMeta.timetype == EnumTimeType.DateTime)
            {
                bool inSeason = false;
                int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
                if (discountGiftMeta.SeasonRange == null)
                {
                    inSeason = true;
                }
                else
                {
                    for (int j = 0; j < discountGiftMeta.SeasonRange.Length; j++)
                    {
                        int season = discountGiftMeta.SeasonRange[j];
                        if (curSeason == season)
                        {
                            inSeason = true;
                        }
                        if (inSeason)
                        {
                            break;
                        }
                    }
                }
                if (inSeason)
                {
                    list.Add(discountGiftMeta);
                }
            }
            else
            {
                list.Add(discountGiftMeta);
            }
        }
        // Orders by ID ascending.
        list.Sort((IMeta a, IMeta b) =>
        {
            DiscountGiftMeta metaA = a as DiscountGiftMeta;
            return metaA.ID - ((b as DiscountGiftMeta)).ID;
        });
        return list;
    }

    /// <summary>
    /// Null for a missing id and also for a row whose Type is not 3.
    /// </summary>
    public IMeta GetMeta(int id)
    {
        IMeta meta = Singleton<DaoManager>.Instance.GetDao<DiscountGiftDao>(DBName.DiscountGiftDB).Query(id);
        if (meta == null)
        {
            return null;
        }
        DiscountGiftMeta discountGiftMeta = meta as DiscountGiftMeta;
        if (discountGiftMeta.Type != 3)
        {
            return null;
        }
        return discountGiftMeta;
    }

    public bool IsOpen()
    {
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
    /// Same rule as the open list: 0 when nothing is open, otherwise the latest endtime among open
    /// rows.
    /// </summary>
    public int GetEndTime()
    {
        int latestEndTime = 0;
        if (!IsOpen())
        {
            return latestEndTime;
        }
        List<IMeta> allOpenMetas = GetAllOpenMetas();
        for (int i = 0; i < allOpenMetas.Count; i++)
        {
            DiscountGiftMeta discountGiftMeta = allOpenMetas[i] as DiscountGiftMeta;
            int begintime = 0;
            int endtime = 0;
            string openTimevalue = discountGiftMeta.OpenTimevalue;
            if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(openTimevalue))
            {
                continue;
            }
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime(discountGiftMeta.timetype, discountGiftMeta.timevalue, ref begintime, ref endtime);
            if (endtime > latestEndTime)
            {
                latestEndTime = endtime;
            }
        }
        return latestEndTime;
    }

    /// <summary>
    /// Returns an empty list for an id that GetMeta rejects. Otherwise it parses Reward with "|"
    /// between items and ":" inside each item.
    /// </summary>
    public List<ItemInfo> GetListRewardsItemInfo(int id)
    {
        List<ItemInfo> result = new List<ItemInfo>();
        IMeta meta = GetMeta(id);
        if (meta == null)
        {
            return result;
        }
        string reward = (meta as DiscountGiftMeta).Reward;
        return Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(reward, "|", ":", true);
    }

    /// <summary>
    /// Same as the reward helper, but parses the Cost string.
    /// </summary>
    public List<ItemInfo> GetListCostsItemInfo(int id)
    {
        List<ItemInfo> result = new List<ItemInfo>();
        IMeta meta = GetMeta(id);
        if (meta == null)
        {
            return result;
        }
        string cost = (meta as DiscountGiftMeta).Cost;
        return Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(cost, "|", ":", true);
    }
}
