/*
 * Stores gift rows keyed by gift ID and order together, and picks out the gifts currently open by
 * comparing server time values with each row's opening settings.
 */
using System;
using System.Collections.Generic;

public class AliceGiftDao : DaoBase
{
    //活动表
    public Dictionary<long, AliceGiftMeta> _dictData = new Dictionary<long, AliceGiftMeta>();

    public AliceGiftDao()
    {
        var db = Singleton<DaoManager>.Instance.GetDB(DBName.AliceGiftDB);
        if (db != null)
        {
            for (int i = 0; i < db.Count; i++)
            {
                var meta = new AliceGiftMeta();
                meta.Init(db[i]);
                _dictData.Add(ConvertId(meta.ID, meta.OrderId), meta);
            }
        }
    }

    /// <summary>
    /// Order fills the low six digits: id 3 and order 12 give 3000012.
    /// </summary>
    public static long ConvertId(int id, int orderId)
    {
        return id * 1000000L+orderId;
    }

    public override IMeta Query(long key)
    {
        AliceGiftMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }
    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }

    /// <summary>
    /// Once a row with a positive ID passes CheckActivityIsOpen, later rows with a different ID are
    /// skipped, so the accepted rows share that ID. The result is sorted by OrderId.
    /// </summary>
    public List<AliceGiftMeta> QueryAllOpened()
    {
        List<AliceGiftMeta> list = new List<AliceGiftMeta>();
        int serverOpenDay = Singleton<TimeManager>.Instance.GetServerOpenDayTime();
        // 记录当前查找到的最小ID
        int lastMinID = 0;
        foreach (var gift in _dictData)
        {
            AliceGiftMeta meta = gift.Value;
            // 开启需求时间判断
            int needOpenDay = Singleton<TimeManager>.Instance.ConvertDateStrToStamp(meta.OpenTimevalue);
            // A row stays a candidate only when its converted OpenTimevalue is at or after the
            // server-open value.
            if (serverOpenDay > needOpenDay)
            {
                continue;
            }
            if (lastMinID > 0 && lastMinID != meta.ID)
            {
                continue;
            }
            if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(meta.timetype, meta.timevalue))
            {
                lastMinID = meta.ID;
                list.Add(meta);
            }
        }
        list.Sort((a, b) => a.OrderId.CompareTo(b.OrderId));
        return list;
    }
}
