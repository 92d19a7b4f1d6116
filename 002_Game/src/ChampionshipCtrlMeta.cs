/*
 * Loads the championship schedule: open weekdays, start and end text for each round, notice
 * entries, and names for time ids. Every list is split by hand except the weekday list, which
 * ToolManager parses after the text is rewritten.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ChampionshipCtrlMeta : IMeta
{
    // 开放星期
    public List<int> OpenWeekday { get; private set; }
    // 各轮次时间，从报名开始，18个数字，对应：报名开始时间  报名结束时间 匹配开始时间  匹配结束时间  初赛开始时间 初赛结束时间 16强开始时间 16强比赛结束 16强淘汰赛开始 16强淘汰赛结束 8强开始时间 8强比赛结束 8强淘汰赛开始 8强淘汰赛结束 4强开始时间 4强比赛结束 决赛开始时间 决赛比赛结束 最后1秒（0:00:00）
    public string[] PreparationTime { get; private set; }
    public string[] PreliminaryTime { get; private set; }
    public string[] RoundSixteenTime { get; private set; }
    public string[] RoundEightTime { get; private set; }
    public string[] RoundFourTime { get; private set; }
    public string[] FinalTime { get; private set; }

    // 备战阶段通知时间
    public List<ChampionshipStageTimeNoticeData> PreparationTimeNotice { get; private set; }

    // 备战阶段大字时间
    public List<ChampionshipStageTimeNoticeData> PreparationTimeBigName { get; private set; }

    // 中文对应
    public Dictionary<int, string> TimeName { get; private set; }

    public void Init(JsonData jsonData)
    {
        // 处理下周天设置为0而lua设置为7的问题
        var strWeek = (string) jsonData["OpenWeekday"];
        // Every '0' character becomes '7', so '0,3,5' turns into '7,3,5' and, after the sort, into
        // [3, 5, 7].
        strWeek = strWeek.Replace("0", "7");
        OpenWeekday = Singleton<ToolManager>.Instance.ConvertStringToListInt(strWeek);
        // Ascending order puts Sunday last, whatever order the column lists the days in.
        OpenWeekday.Sort();
        string strTime1 = (string) jsonData["PreparationTime"];
        // The round columns are only split on ','; each item stays text for whoever reads the
        // times.
        PreparationTime = strTime1.Split(",");
        string strTime2 = (string) jsonData["PreliminaryTime"];
        PreliminaryTime = strTime2.Split(",");
        string strTime3 = (string) jsonData["RoundSixteenTime"];
        RoundSixteenTime = strTime3.Split(",");
        string strTime4 = (string) jsonData["RoundEightTime"];
        RoundEightTime = strTime4.Split(",");
        string strTime5 = (string) jsonData["RoundFourTime"];
        RoundFourTime = strTime5.Split(",");
        string strTime6 = (string) jsonData["FinalTime"];
        FinalTime = strTime6.Split(",");

        PreparationTimeNotice = new List<ChampionshipStageTimeNoticeData>();
        var arrInit1 = ((string)jsonData["PreparationTimeNotice"]).Split(',');
        foreach (var item in arrInit1)
        {
            var arrInit2 = item.Split(":");
            // Each entry takes the form 'type:time:tipsKey'. A missing part, or a type or time
            // that is not a number, throws; extra parts are ignored.
            PreparationTimeNotice.Add(new ChampionshipStageTimeNoticeData(int.Parse(arrInit2[0]),
                int.Parse(arrInit2[1]), arrInit2[2]));
        }
        PreparationTimeBigName = new List<ChampionshipStageTimeNoticeData>();
        var arrInit3 = ((string)jsonData["PreparationTimeBigName"]).Split(',');
        foreach (var item in arrInit3)
        {
            var arrInit2 = item.Split(":");
            // Reuses the same per-entry format as the notice list above.
            PreparationTimeBigName.Add(new ChampionshipStageTimeNoticeData(int.Parse(arrInit2[0]),
                int.Parse(arrInit2[1]), arrInit2[2]));
        }
         var nameData = ((string) jsonData["TimeName"]).Split(',');
         TimeName = new Dictionary<int, string>();
         for (int i = 0; i < nameData.Length; i++)
         {
             var idAndName = nameData[i].Split(":");
             // Entries take the form 'id:name'. A repeated id makes Add throw, and a name
             // containing ':' keeps only the text before it.
             TimeName.Add(int.Parse(idAndName[0]), idAndName[1]);
         }
    }
}
/// <summary>
/// Same three fields as ChallengerStageTimeNoticeData, kept as a separate type for the championship
/// tables.
/// </summary>
public class ChampionshipStageTimeNoticeData
{
    // 类型 1大字 2跑马灯
    public int type;

    // 具体时间
    public int time;

    // 文本tipsKey
    public string tipsKey;

    /// <summary>
    /// Copies the parsed parts without checks.
    /// </summary>
    public ChampionshipStageTimeNoticeData(int _type, int _time, string _tipsKey)
    {
        type = _type;
        time = _time;
        tipsKey = _tipsKey;
    }
}
