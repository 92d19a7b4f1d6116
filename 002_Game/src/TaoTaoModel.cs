/*
 * Works out which TaoTao activity rows are live for the current server and time. QueryAllByTime
 * reads every row from TaoTaoDB and keeps those whose ServerId list covers
 * GlobalVar.serverInfo.serverId. It then drops season-bound rows once the current season is past
 * the first, and drops rows that fail the server open-time check or whose window TimeManager does
 * not report as open. IsOpen and GetEndTime both work from the list it returns. TimeManager turns
 * each row's TimeType1 and TimeValue1 into start and end timestamps.
 */
using System.Collections.Generic;

public class TaoTaoModel : Singleton<TaoTaoModel>
{
    /// <summary>
    /// 活动的结束时间 时间戳
    /// </summary>
    /// <returns></returns>
    public int GetEndTime()
    {
        // The result starts at 0, which is what callers get when no row is live. Each row's end
        // time is taken again from ConvertActivityOpenTime, and the largest one among rows still
        // open wins: for windows ending at 1000 and 1500 the result is 1500.
        int endTime = 0;

        List<TaoTaoMeta> list = QueryAllByTime();

        for (int i = 0; i < list.Count; i++)
        {
            TaoTaoMeta meta = list[i];

            int startTime = 0;
            int endtime = 0;

            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.TimeType1,
                meta.TimeValue1, ref startTime, ref endtime);

            if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endtime))
            {
                if (endtime > endTime)
                {
                    endTime = endtime;
                }
            }

           
        }
        
        return endTime;
    }
    /// <summary>
    /// 是否是可开放功能，不需要计算时间
    /// </summary>
    /// <returns></returns>
    public bool IsOpen()
    {
        bool isOpen = false;

        List<TaoTaoMeta> list = QueryAllByTime();

        // Any row that survives the filters in QueryAllByTime counts as open. No end time is
        // worked out here.
        if(list.Count > 0)
        {
            isOpen = true;
        }

        return isOpen;
    }

    /// <summary>
    /// 读取时间有效的淘淘活动列表
    /// </summary> 
    public List<TaoTaoMeta> QueryAllByTime()
    {
        List<TaoTaoMeta> list = new List<TaoTaoMeta>();
        List<TaoTaoMeta> listTime = new List<TaoTaoMeta>();

        TaoTaoDao taoTaoDao = Singleton<DaoManager>.Instance.GetDao(DBName.TaoTaoDB) as TaoTaoDao;

        int curServerId = GlobalVar.serverInfo.serverId;

        foreach (IMeta meta in taoTaoDao.QueryAll())
        {
            TaoTaoMeta taoTaoMeta = meta as TaoTaoMeta;
            if (taoTaoMeta != null)
            {
                string serverids = taoTaoMeta.ServerId;

                // A null or empty ServerId means the row applies to every server.
                if (string.IsNullOrEmpty(serverids))
                {
                    list.Add(taoTaoMeta);
                }
                else
                {
                    // ServerId is a '|'-separated list whose parts are either a single id or an
                    // inclusive 'start~end' range. With "3|10~20", server 15 matches through the
                    // range and server 3 through the single id. A part such as "1~2~3" is skipped,
                    // and a non-numeric part makes int.Parse throw. A row matched by several parts
                    // is added once for each match.
                    string[] parts = serverids.Split('|');

                    foreach (var part in parts)
                    {
                        if (part.Contains("~"))
                        {
                            string[] be = System.Text.RegularExpressions.Regex.Split(part, "~");
                            if (be.Length == 2)
                            {
                                int startId = int.Parse(be[0]);
                                int end = int.Parse(be[1]);

                                if (curServerId >= startId && curServerId <= end)
                                {
                                    list.Add(taoTaoMeta);
                                }
                            }
                        }
                        else
                        {
                            if (int.Parse(part) == curServerId)
                            {
                                list.Add(taoTaoMeta);
                            }
                        }
                    }
                }
            }
        }
        // Read once before the loop. Rows whose TimeType1 is Season or PrepareSeason5 are kept
        // only while this value is 1 or less.
        int seasonDay = Singleton<SeasonModel>.Instance.GetCurSeason();

        if (list.Count > 0)
        {
            foreach (var meta in list)
            {
                TaoTaoMeta taoTaoMeta = meta;
                if (taoTaoMeta != null)
                {
                    TaoTaoMeta taoTaoMeta1 = taoTaoMeta;

                    bool isRemove = false;

                     //如果是赛季开启的判断赛季开启
                    if (taoTaoMeta1.TimeType1 == (int)EnumTimeType.Season ||
                        taoTaoMeta1.TimeType1 == (int)EnumTimeType.PrepareSeason5)
                    {
                        isRemove = seasonDay > 1;
                    }
                    // A row still in play must pass two checks in order. First comes the server
                    // open time from OpenTimevalue through FestivalActivityModel, then the
                    // activity window from TimeType1 and TimeValue1. Only rows that pass both
                    // reach the returned list.
                    if (!isRemove)
                    {
                        //判断开服时间
                        string OpenTimes = taoTaoMeta1.OpenTimevalue;
                        //判断是否到开服时间
                        if (Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(OpenTimes))
                        {
                            int startTime = 0;
                            int endTime = 0;

                            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)(taoTaoMeta1.TimeType1),
                                taoTaoMeta1.TimeValue1, ref startTime, ref endTime);

                            //判断时间是否有效
                            if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime))
                            {
                                listTime.Add(taoTaoMeta1);
                            }
                        }
                    }
                }
            }
        }

        return listTime;
    }

 

    /// <summary>
    /// No state is kept between calls, so there is nothing to release. Every query reads the table
    /// again.
    /// </summary>
    public override void Dispose()
    {
    }
}
