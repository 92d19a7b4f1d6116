/// <summary>
///许愿池奖励-元数据
/// </summary>
[MetaClass("treviaward.json", DBName.TreviAwardDB, "inToKey")]
public class TreviAwardMeta : IMeta {
    /// <summary>活动ID</summary>
    public int activityID { get; private set; }
    /// <summary>许愿池ID</summary>
    public int ID   { get; private set; }
    /// <summary>档位</summary>
    public int Level { get; private set; }
    /// <summary>位置</summary>
    public int Pos  { get; private set; }
    /// <summary>档位名称</summary>
    public string Name  { get; private set; }
    /// <summary>奖励</summary>
    public string Reward    { get; private set; }
    /// <summary>货币消耗</summary>
    public string Cost  { get; private set; }
    /// <summary>最多购买次数</summary>
    public int MaxBuy   { get; private set; }
    /// <summary>开服第几天之后开放</summary>
    public string OpendayStart  { get; private set; }
    /// <summary>解锁方式 0 开启（默认 1货币开启2 道具开启</summary>
    public int OpenType { get; private set; }
    /// <summary>计时类型（0）   1 固定时间  2 挡板时间</summary>
    public int Timetype { get; private set; }
    /// <summary>时间时间开启时间【时.分】（type=0）/挡板值 （type=1）/开启货币 （type=2）</summary>
    public string Timevalue { get; private set; }
    /// <summary>页签1内容</summary>
    public string Des1  { get; private set; }
    /// <summary>描述</summary>
    public string Description   { get; private set; }
    /// <summary>是否可快速购买</summary>
    public int QuickPurchase    { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData) {
        // JSON keys are matched case-sensitively. This table's key is "activityID" with a
        // lower-case a, unlike the ActivityID key in the treasure tables.
        activityID = (int)jsonData["activityID"];
        ID = (int)jsonData["ID"];
        Level = (int)jsonData["Level"];
        Pos = (int)jsonData["Pos"];
        Name = (string)jsonData["Name"];
        // Reward and Cost stay raw strings; nothing here splits them into items.
        Reward = (string)jsonData["Reward"];
        Cost = (string)jsonData["Cost"];
        // MaxBuy is copied without bounds, so zero is stored as it is.
        MaxBuy = (int)jsonData["MaxBuy"];
        // OpendayStart is read as a string even though it counts days. The column must therefore
        // be a JSON string, and a numeric cell would fail the cast.
        OpendayStart =(string)jsonData["OpendayStart"];
        OpenType = (int)jsonData["OpenType"];
        Timetype = (int)jsonData["Timetype"];
        // Timevalue stays one string whichever Timetype or OpenType applies, so whoever reads it
        // does the parsing.
        Timevalue = (string)jsonData["Timevalue"];
        Des1 = (string)jsonData["Des1"];
        Description = (string)jsonData["Description"];
        // QuickPurchase remains the raw int flag.
        QuickPurchase = (int)jsonData["QuickPurchase"];
    }
}
