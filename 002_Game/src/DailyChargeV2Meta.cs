/*
 * Holds one daily charge row with the same columns as DailyChargeMeta, plus a server open time and
 * a set of seasons. Init copies the plain columns and splits SeasonRange into a HashSet of season
 * numbers.
 */
using LitJson;
using Proto;
using System;
using System.Collections.Generic;

public class DailyChargeV2Meta : IMeta
{
    ///GroupID
    public int GroupID { get; private set; }

    ///礼包花费
    public string Reward { get; private set; }

    ///购买限制次数
    public int ShowLimit { get; private set; }

    ///奖励
    public string Award { get; private set; }

    ///时间类型
    public EnumTimeType timetype { get; private set; }

    ///时间
    public string timevalue { get; private set; }

    ///服务器开启时间
    public string OpenTimevalue { get; private set; }

    /////指定赛季范围，服务器开启时间大于等于赛季1且小于等于赛季2，英文逗号拼接，目前一个赛季2个月
    public HashSet<int> SeasonRange { get; private set; }


    public void Init(JsonData jsonData)
    {
        GroupID = (int)(jsonData["GroupID"]);
        Reward = (string)(jsonData["Reward"]);
        ShowLimit = (int)(jsonData["ShowLimit"]);
        Award = (string)(jsonData["Award"]);
        timetype = (EnumTimeType)(int)(jsonData["timetype"]);
        timevalue = (string)(jsonData["timevalue"]);
        OpenTimevalue = (string)(jsonData["OpenTimevalue"]);
        SeasonRange = new HashSet<int>();
        // Every comma-separated part is parsed; for example "1,3" gives {1, 3}. The set holds only
        // the listed numbers, not the seasons between them. An empty cell makes int.Parse throw,
        // and a repeated number collapses to one entry.
        string[] seasonRange = ((string)(jsonData["SeasonRange"])).Split(',');
        for (int i = 0; i < seasonRange.Length; i++)
        {
            SeasonRange.Add(int.Parse(seasonRange[i]));
        }
    }
}
