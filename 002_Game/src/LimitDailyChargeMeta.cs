/*
 * Holds one limited daily-charge activity row. Init copies the open-day window, time type and
 * value, reward text and display fields from JSON.
 */
using LitJson;

public class LimitDailyChargeMeta : IMeta
{
    //序号
    public string ID { get; private set; }
    //需求充值量
    public int Reward { get; private set; }
    //总展示数量
    public int ShowLimit { get; private set; }
    //开服天数开始
    public int OpendayStart { get; private set; }
    //开服天数结束
    public int OpendayEnd { get; private set; }
    //奖励道具
    public string Award { get; private set; }
    //界面展示资源图片
    public string Banner { get; private set; }

    //时间类型: 1、固定时间 2、时间段 3、永久 4、周一到周日 
    public EnumTimeType timetype { get; private set; }
    //时间，
    public string timevalue { get; private set; }
    //活动ID
    public int ActID { get; private set; }
    //每日活动开放ID段
    public string ServerId { get; private set; }

    public void Init(JsonData jsonData)
    {
        // ID is kept as a string here, so a numeric JSON value would fail the cast.
        ID = (string)jsonData["ID"];
        // The required amount arrives as a JSON string and is parsed to int, so it must be numeric
        // text.
        Reward = int.Parse((string)jsonData["Reward"]);
        ShowLimit = (int)jsonData["ShowLimit"];
        OpendayStart = (int)jsonData["OpendayStart"];
        OpendayEnd = (int)jsonData["OpendayEnd"];
        Award = (string)jsonData["Award"];
        Banner = (string)jsonData["Banner"];
        timetype = (EnumTimeType)(int)jsonData["timetype"];
        timevalue = (string)jsonData["timevalue"];
        this.ActID = (int)jsonData["ActID"];
        this.ServerId = (string)jsonData["ServerId"];
    }
}
