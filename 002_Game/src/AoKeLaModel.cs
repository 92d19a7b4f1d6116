/*
 * Holds the client-side state and rules for the Oakland purification activity. It decides from the
 * season table whether the activity is open today and when it ends, reads the player's scores and
 * task counts from hero properties, and turns settlement replies and share strings into
 * AoKeLaParam data for the result panel. One cached end time is shared between GetActEndTime,
 * OnAoKeLaSettment and Clear.
 */
using System.Collections.Generic;
using NetCmd;

/// <summary>
/// 奥克兰
/// </summary>
public class AoKeLaModel : Singleton<AoKeLaModel>
{

    public override void Dispose()
    {
    }

    /// <summary>
    /// Cached end timestamp in server seconds; 0 means not yet computed.
    /// </summary>
    private int _endTime;

    public void Clear()
    {
        _endTime = 0;
    }

    /// <summary>
    /// Checks run in order against the current season's open row, for example with OpenSeasonId 3
    /// and OpenSeasonDay 5: season 2 is closed, season 3 day 4 is closed, season 3 day 5 is open on
    /// any weekday, and later days are open only on listed weekdays.
    /// </summary>
    public bool IsActFunOpen()
    {
        int curSeasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        PurifyOklaOpenMeta meta =Singleton<DaoManager>.Instance.Query(DBName.PurifyOklaOpenDB,curSeasonId, false) as PurifyOklaOpenMeta;

        if (meta == null)
        {
            return false;
        }

        if (curSeasonId < meta.OpenSeasonId)
        {
            return false;
        }

        int curSeasonDay = Singleton<SeasonModel>.Instance.GetCurSeasonDay();
        if (curSeasonId == meta.OpenSeasonId && curSeasonDay < meta.OpenSeasonDay)
        {
            return false;
        }

        int weekDay = Singleton<TimeManager>.Instance.GetCurWeekDay();

        bool isFirstDay = curSeasonId == meta.OpenSeasonId && curSeasonDay == meta.OpenSeasonDay;

        // The opening day skips the weekday filter; on other days the weekday number, as text,
        // must appear in OpenWeekday.
        if (!meta.OpenWeekday.Contains(weekDay.ToString()) && !isFirstDay)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Once positive, the cached value is returned until Clear resets it or a settlement overwrites
    /// it.
    /// </summary>
    public int GetActEndTime()
    {
        if (_endTime > 0)
        {
            return _endTime;
        }

        int curSeasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        PurifyOklaOpenMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PurifyOklaOpenDB, curSeasonId, false) as PurifyOklaOpenMeta;
        if (meta == null)
        {
            return 0;
        }

        // Takes the second comma-separated field of OpenTime as a time of day in seconds and adds
        // today's server start stamp, so 72000 plus a start of 1000000 gives 1072000.
        _endTime = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(meta.OpenTime.Split(",")[1]) +
                   Singleton<TimeManager>.Instance.GetServerTodayStartStamp();

        return _endTime;
    }

    public int GetMaxAoKeLaTaskNum()
    {
        var seasonStageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
        if(seasonStageMeta == null)
            return 0;
        // The stage's PurifyOklaId selects the table row whose FinishTaskNumMax is returned.
        return (Singleton<DaoManager>.Instance.Query(DBName.PurifyOklaDB, seasonStageMeta.PurifyOklaId) as PurifyOklaMeta)
            .FinishTaskNumMax;
    }

    /// <summary>
    /// 结算
    /// </summary>
    /// <param name="rsp"></param>
    public void OnAoKeLaSettment(NetCmd.PurifyOklaOpt rsp)
    {
        // Copies each settlement entry into AoKeLaData so that the panel gets its own list, not
        // the network message.
        AoKeLaParam param = new AoKeLaParam();
        List<AoKeLaData> datas = new List<AoKeLaData>();
        for (int i = 0; i < rsp.Settlement.Count; i++)
        {
            AoKeLaData newData = new AoKeLaData();
            newData.guildId = rsp.Settlement[i].GuildId;
            newData.guildName = rsp.Settlement[i].GuildName;
            newData.memberNum = rsp.Settlement[i].MemberNum;
            newData.scores = rsp.Settlement[i].Scores;
            datas.Add(newData);
        }

        param.aoKeLaDatas = datas;
        param.fromShare = false;
        
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.AoKeLaResultView, 0, false, param);
        // After settlement, GetActEndTime reports server time plus 30 seconds instead of the table
        // time.
        _endTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 30;
    }

    public void OnAoKeLaShare(string info)
    {
        AoKeLaParam param = new AoKeLaParam();
        param.aoKeLaDatas = new List<AoKeLaData>();
        param.fromShare = true;

        // Expected format is "myScore|guildId&name&members&score|...": segment 0 is the player's
        // score, and every later segment needs four '&' fields. uint.Parse throws on a non-numeric
        // field.
        string[] outArr = info.Split('|');
        for (int i = 0; i < outArr.Length; i++)
        {
            if (i == 0)
            {
                param.myScore = uint.Parse(outArr[i]);
            }
            else
            {
                string[] innerArr = outArr[i].Split('&');
                AoKeLaData data = new AoKeLaData();
                data.guildId = uint.Parse(innerArr[0]);
                data.guildName = innerArr[1]; 
                data.memberNum = uint.Parse(innerArr[2]);
                data.scores = uint.Parse(innerArr[3]);
                param.aoKeLaDatas.Add(data);
            }
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.AoKeLaResultView, 0, false, param);
    }

    public long GetMyAoKeLaScore()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyPurifyOklaScore); 
    }
    public long GetTodayFinishAoKeLaTaskNum()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_FinishPurifyOklaTaskNum);
    }
    public long GetHaveAoKeLaScore()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PurifyOklaScore);
    }

    /// <summary>
    /// Quality 0 to 4 each map to a hex color string; any other quality returns an empty string.
    /// </summary>
    public string GetTaskColorByQuality(int quality)
    {
        string color = "";
        if (quality == 0)
        {
            color = "ff0000";
        }
        if (quality == 1)
        {
            color = "ffcb66";
        }
        else if (quality == 2)
        {
            color = "c26cf3";
        }
        else if (quality == 3)
        {
            color = "7895ff";
        }
        else if (quality == 4)
        {
            color = "ffffff";
        }

        return color;
    }

    /// <summary>
    /// 入口
    /// </summary>
    public void EnterAoKeLa()
    {
        // The request is sent only when the function-open check passes.
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.AoKeLa))
        {
            Singleton<AoKeLaModule>.Instance.SendAoKeLaOpt(1);
        }
    }
    
    /// <summary>
    /// 道具入口 
    /// </summary>
    public void GetItemExtraTaskNum(out int redTask)
    {
        //微红点
        redTask = 0;
        // First source: active tasks of the AoKeLa show type whose table row has GroupId at least
        // 100001 and quality 0.
        List<TaskData> taskList =
            Singleton<TaskModule>.Instance.GetTasksByShowType(ShowType.AoKeLa,false);
        for (int i = 0; i < taskList.Count; i++)
        {
            PurifyOklaTaskMeta taskMeta =
                Singleton<DaoManager>.Instance.Query(DBName.PurifyOklaTaskDB, taskList[i].TaskID) as
                    PurifyOklaTaskMeta;
            if (taskMeta != null)
            {
                if (taskMeta.GroupId >= 100001 && taskMeta.TaskQuality == 0)
                {
                    redTask++;
                }
            }
        }

        // Second source: task ids stored as a comma-separated hero property, checked with the same
        // rule; entries that are not numbers are skipped.
        string taskStr = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_PurifyOklaFulfillTasks);
        if (!string.IsNullOrEmpty(taskStr))
        {
            string[] taskStrs = taskStr.Split(",");
            foreach (var task in taskStrs)
            {
                if (int.TryParse(task, out var taskId))
                {
                    PurifyOklaTaskMeta taskMeta =
                        Singleton<DaoManager>.Instance.Query(DBName.PurifyOklaTaskDB, taskId) as
                            PurifyOklaTaskMeta;
                    if (taskMeta != null)
                    {
                        if (taskMeta.GroupId >= 100001 && taskMeta.TaskQuality == 0)
                        {
                            redTask++;
                        }
                    }
                }
            }
        }
    }
}

public class AoKeLaData
{
    public uint guildId;
    public string guildName;
    public uint memberNum;
    public uint scores;
}

public class AoKeLaParam
{
    public uint myScore;
    public List<AoKeLaData> aoKeLaDatas;
    public bool fromShare;
}
