/*
 * Tracks the player's daily sign-ins and cumulative sign rewards for a month, and answers whether
 * a sign red dot should show. GetSignDataList fills a shared list of that month's attendance rows,
 * and GetSignReward derives reward days from that list. IsHaveSignRed reads whatever GetSignReward
 * last built, so the calls must run in that order for the red dot to see current rewards.
 */
using System;
using System.Collections.Generic;
public class SignModel : Singleton<SignModel>
{
    /// <summary>
    /// Holds the day-of-month numbers already signed; GetCurDaySigned compares them with the server
    /// date's Day.
    /// </summary>
    public List<int> daysignlist = new List<int>();
    /// <summary>
    /// Reward days in this list are treated as unavailable by JudgeIsReceivedReward.
    /// </summary>
    public List<int> extrasignlist = new List<int>();
    List<DailyAttendanceMeta> signDataList = new List<DailyAttendanceMeta>();
    List<GameData> rewardDataList = new List<GameData>();
    public int tempDay;

    public override void Dispose()
    {
    }


    /// <summary>
    /// Returns true only when rewardDay is not in extrasignlist and the number of signed days has
    /// reached it; for example, with five signed days and extrasignlist {3}, days 3 and 7 give
    /// false and day 5 gives true.
    /// </summary>
    public bool JudgeIsReceivedReward(int rewardDay)
    {
        if (extrasignlist.Count > 0)
        {
            for (int i = 0; i < extrasignlist.Count; i++)
            {
                if (rewardDay == extrasignlist[i])
                {
                    return false;
                }
            }
        }
        if(rewardDay > daysignlist.Count)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取当天是否签到
    /// </summary>    
    public bool GetCurDaySigned()
    {
        if (Singleton<HeroModel>.Instance.heroData != null)
        {
            int property = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SignDayRefresh);
            // Property 0 means checking today's day in daysignlist, and 1 means signed; any other
            // value, or missing hero data, reads as not signed.
            if (property == 0)
            {
                DateTime dateTime = Singleton<TimeManager>.Instance.GetServerDataTime();
                int curDay = dateTime.Day;

                if (daysignlist.Count > 0)
                {
                    for (int i = 0; i < daysignlist.Count; i++)
                    {
                        if (curDay == daysignlist[i])
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else if (property == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取每日礼包数据
    /// </summary>
    /// <returns></returns>
    public List<DailyAttendanceMeta> GetSignDataList(int month = 0) 
    {
        // 0 selects the server's current month.
        if(month == 0)
        {
            month = TimeManager.Instance.GetServerDataTime().Month;
        }
        // The same list instance is cleared and returned on every call, so earlier results change
        // too.
        signDataList.Clear();
        var metaDatas = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyAttendanceDB);//每日礼包Meta数据
        for (int i = 0; i < metaDatas.Count; i++)
        {
            DailyAttendanceMeta meta = metaDatas[i] as DailyAttendanceMeta;
            if (meta.Month == month)
                signDataList.Add(meta);
        }
        return signDataList;
    }
    /// <summary>
    /// 获取累计签到数据
    /// </summary>
    /// <returns></returns>
    public List<GameData> GetSignReward()
    {
        rewardDataList.Clear();
        for (int i = 0; i < signDataList.Count; i++)
        {
            if (signDataList[i].ExtraGiftGroup != "")
            {
                GameData data = new GameData();
                // The day is the row's position in signDataList plus one, not a field of the row,
                // so it depends on the query order.
                data["day"] = i + 1;
                data["reward"] = signDataList[i].ExtraGiftGroup;
                rewardDataList.Add(data);
            }
        }
        return rewardDataList;
    }

    public List<int> GetDaysignlist()
    {
        return daysignlist;
    }

    public List<int> GetCumulativeSignlist()
    {
        return extrasignlist;
    }

    /// <summary>
    /// 签到红点
    /// </summary>
    /// <returns></returns>
    public bool IsHaveSignRed()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Fuli, false))
        {
            return false;
        }
        bool isHaveNewDay = false;
        DateTime dateTime = Singleton<TimeManager>.Instance.GetServerDataTime();
        // The unsigned-day check is skipped during the minute from 05:00 to 05:00:59 server time.
        if (dateTime.Minute >= 1 || dateTime.Hour != 5)
        {
            isHaveNewDay = !GetCurDaySigned();
        }
        bool isHaveReward = false;
        // Uses rewardDataList as last built by GetSignReward.
        for (int i = 0; i < rewardDataList.Count; i++)
        {
            GameData data = rewardDataList[i];
            if (data != null)
            {
                int day = int.Parse(data["day"].ToString());
                bool isReceive = JudgeIsReceivedReward(day);
                if (isReceive)
                {
                    isHaveReward = true;
                    break;
                }
            }
        }
        return isHaveNewDay || isHaveReward; ;
    }

}
