/*
 * Loads the candy charge table keyed by ActivityID and filters it down to the activities that are
 * open right now. QueryAllOpened applies three checks to each row. The festival start time must
 * have passed, the server must have been open enough days, and the current hour must fall inside
 * the row's daily window.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：庆典糖果储值数据库访问对象类
// 内容：
/************************************************************************************/
public class CandyChargeDao : DaoBase
{
    public Dictionary<long, CandyChargeMeta> _dictData = new Dictionary<long, CandyChargeMeta>();
    public CandyChargeDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.CandyChargeDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; i++)
            {
                CandyChargeMeta meta = new CandyChargeMeta();
                meta.Init(jd[i]);

                // Only one row is allowed per ActivityID, because a repeat throws.
                _dictData.Add(meta.ActivityID, meta);
            }
        }
    }
    /// <summary>
    /// This method takes object rather than int and unboxes it as long. The argument must therefore
    /// be a boxed long, since a boxed int throws InvalidCastException.
    /// </summary>
    public IMeta Query(object key)
    {
        long keyLong = (long)key;
        CandyChargeMeta ret = null;
        _dictData.TryGetValue(keyLong, out ret);

        return ret;
    }
    public override List<IMeta> QueryAll()
    {
        List<IMeta> ret = new List<IMeta>();
        foreach (var value in _dictData.Values)
        {
            ret.Add(value);
        }

        return ret;
    }

    public List<CandyChargeMeta> QueryAllOpened()
    {
        List<CandyChargeMeta> ret = new List<CandyChargeMeta>();
        List<IMeta> metaList = QueryAll();

        // The open-day count is read once, so every row is judged against the same value.
        int curOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
        for (int i = 0; i < metaList.Count; i++)
        {
            CandyChargeMeta candyChargeMeta = metaList[i] as CandyChargeMeta;
            // 判断是否时间已经到了
            string openTime = candyChargeMeta.OpenTimevalue;
            if (Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(openTime))
            {
                int beginHour = 0, endHour = 0;
                // A row needs the open-day count at or above OpendayStart. For example,
                // OpendayStart 3 passes from day 3 onward. ConvertActivityOpenTime then fills
                // beginHour and endHour from Timetype and Timevalue for the hour check.
                bool bOpen = curOpenDay >= candyChargeMeta.OpendayStart;
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)candyChargeMeta.Timetype, candyChargeMeta.Timevalue, ref beginHour, ref endHour);
                if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(beginHour, endHour) && bOpen)
                {
                    ret.Add(candyChargeMeta);
                }
            }
        }

        return ret;
    }
}
