/// <summary>
/// 练功房 - 每周计划表 PracticeWeekly.json
/// </summary>
public class PracticeWeeklyMeta : IMeta
{
    /// <summary>
    ///序列号 决定显示顺序
    /// </summary>
    public int IDX { get; private set; }
    /// <summary>
    /// 周期 1对应周2 ,2对应周3 7对应周日
    /// </summary>
    public int Week { get; private set; }
    /// <summary>
    /// 是否为纵向分割1是，0不是
    /// </summary>
    public int DividingLine { get; private set; }
    /// <summary>
    /// 是否跨列显示 0不跨列 1跨列
    /// </summary>
    public int coordinate { get; private set; }
    /// <summary>
    /// 对应优先列表的功能ID
    /// </summary>
    public int FunctionId { get; private set; }
    /// <summary>
    /// 功能名
    /// </summary>
    public string ActName { get; private set; }
    /// <summary>
    /// 功能参数 对应功能的某个参数
    /// </summary>
    public int Parameter { get; private set; }
    /// <summary>
    /// 开始时间
    /// </summary>
    public string OPTime { get; private set; }
    /// <summary>
    /// 结束时间
    /// </summary>
    public string EDTime { get; private set; }
    /// <summary>
    /// 持续时间 20分钟
    /// </summary>
    public string Duration { get; private set; }
    /// <summary>
    /// 功能奖励ID 对应top功能表
    /// </summary>
    public string Award { get; private set; }
    /// <summary>
    /// 功能发生地点 景区3下-听经池
    /// </summary>
    public string Address { get; private set; }
    /// <summary>
    /// 简介 奖励多多（简介前组合星期ICON）
    /// </summary>
    public string Introduce { get; private set; }
    /// <summary>
    /// UI画的背景图
    /// </summary>
    public string PicBG { get; private set; }
    /// <summary>
    /// icon背景
    /// </summary>
    public string IconBG { get; private set; }
    /// <summary>
    ///系统公告描述
    /// </summary>
    public string NoticeDesc { get; private set; }
    /// <summary>
    /// 开服赛程ID
    /// </summary>
    public int SeasonStageId { get; private set; }

    /// <summary>
    /// Every field is required. OPTime, EDTime and Duration stay strings, so no time parsing or
    /// range check happens at load.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        IDX = (int)jsonData["IDX"];
        // Week keeps the table's own numbering and is not converted to System.DayOfWeek.
        Week = (int)jsonData["Week"];
        DividingLine = (int)jsonData["DividingLine"];
        coordinate = (int)jsonData["coordinate"];
        FunctionId = (int)jsonData["FunctionId"];
        ActName = (string)jsonData["ActName"];
        // Read as a plain int; what it means depends on FunctionId.
        Parameter = (int)jsonData["Parameter"];
        OPTime = (string)jsonData["OPTime"];
        EDTime = (string)jsonData["EDTime"];
        Duration = (string)jsonData["Duration"];
        Award = (string)jsonData["Award"];
        Address = (string)jsonData["Address"];
        Introduce = (string)jsonData["Introduce"];
        PicBG = (string)jsonData["PicBG"];
        IconBG = (string)jsonData["IconBG"];
        NoticeDesc = (string)jsonData["NoticeDesc"];
        SeasonStageId = (int)jsonData["SeasonStageId"];
    }
}
