/*
 * Loads one prize-pool configuration row and turns its delimited string columns into a season set,
 * a GodTime list and JackpotInfo tiers. Each of these is parsed by splitting strings, while the
 * cost and base items are parsed by ToolManager. The int.Parse calls throw on malformed or empty
 * text, so every packed column must be filled for Init to finish.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class LibraMeta : IMeta
{
    // 编号
    public int ID { get; private set; }
    //时间类型: 1、固定时间 2、时间段 3、永久 4、周一到周日 5、与赛季绑定
    public EnumTimeType timetype { get; private set; }
    //奖池ID
    public int PoolId { get; private set; }
    //时间
    public string timevalue { get; private set; }
    //开服奖池使用
    public string OpenTimevalue { get; private set; }
    // 赛季范围
    public HashSet<int> SeasonRange { get; private set; }

    public List<int> GodTime { get; private set; }
    //奖池消耗
    public ItemInfo Cost { get; private set; } 
    //奖池基数
    public ItemInfo Base { get; private set; } 
    //奖池积累上限
    public int UpLimit { get; private set; } 
    //快速购买
    public int QuickPurchase { get; private set; } 
    //大奖
    public string Jackpot { get; private set; }
    public List<JackpotInfo> JackpotList { get; private set; }
    // 每日次数上限
    public int TimesLimit { get; private set; }

    public void Init(JsonData jsonData)
    {
        this.ID = (int)jsonData["ID"];
        this.timetype = (EnumTimeType)(int)jsonData["timetype"];
        this.PoolId = (int)jsonData["PoolId"];
        this.timevalue = (string)jsonData["timevalue"];
        this.OpenTimevalue = (string)jsonData["OpenTimevalue"];
        string seasonRange = (string)jsonData["SeasonRange"];
        SeasonRange = new HashSet<int>();
        // Comma-separated season numbers; for example "3,4" gives {3, 4}. Duplicates collapse in
        // the set, and an empty string fails int.Parse.
        string[] ranges = seasonRange.Split(',');
        for (int i = 0, len = ranges.Length; i < len; i++)
        {
            int season = int.Parse(ranges[i]);
            SeasonRange.Add(season);
        }

        string godTime= (string)jsonData["GodTime"];
        GodTime = new List<int>();
        // Entries are separated by ';'. Only the part before the first ',' of each entry is kept,
        // and TimeManager converts it to seconds.
        var _ranges = godTime.Split(';');
        for (int i = 0, len = _ranges.Length; i < len; i++)
        {
            string range = _ranges[i].Split(',')[0];
            GodTime.Add(Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(range));
        }

        this.Cost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["Cost"], ":", true);
        string Base = (string)jsonData["Base"];
        this.Base = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(Base, ":", true);
        this.UpLimit = (int)jsonData["UpLimit"];
        // QuickPurchase is stored as a JSON string, so it is parsed rather than cast.
        this.QuickPurchase = int.Parse((string)jsonData["QuickPurchase"]);

        this.Jackpot = (string)jsonData["Jackpot"];

        JackpotList = new List<JackpotInfo>();
        // Tiers are comma-separated and each is "min:max:prob:reward". For example "0:100:50:2"
        // gives miniProg 0, maxProg 100, prob 50 and rewardNum 2. Fewer than four parts throws.
        var entries = Jackpot.Split(',');
        for (int i = 0, len = entries.Length; i < len; i++)
        {
            var parts = entries[i].Split(':');

            JackpotInfo info = new JackpotInfo();
            info.miniProg = int.Parse(parts[0]);
            info.maxProg = int.Parse(parts[1]);
            info.prob = int.Parse(parts[2]);
            info.rewardNum = int.Parse(parts[3]);

            JackpotList.Add(info);
        }

        this.TimesLimit = (int)jsonData["TimesLimit"];
    }
}

/// <summary>
/// One jackpot tier, parsed from LibraMeta.Jackpot.
/// </summary>
public class JackpotInfo
{
    public int miniProg;
    public int maxProg;
    public int prob;
    public int rewardNum;
}
