/// <summary>
/// 许愿池累积奖励元数据
/// </summary>
[MetaClass("treviTotalaward.json", DBName.TreviTotalAwardDB, "inToKey")]
public class TreviTotalAwardMeta : IMeta {
    /// <summary>活动ID</summary>
    public int activityID { get; private set; }
    /// <summary>许愿池ID</summary>
    public int ID   { get; private set; }
    /// <summary>累积许愿次数</summary>
    public int Count   { get; private set; }
    /// <summary>开服第几天之后开放</summary>
    public string OpendayStart  { get; private set; }
    /// <summary>奖励</summary>
    public string Reward    { get; private set; }
    /// <summary>图片</summary>
    public string Icon  { get; private set; }
    /// <summary>是否展示，0 不展示（默认） 1 展示</summary>
    public int Show { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData) {
        // Uses the lower-case "activityID" key, matching TreviAwardMeta rather than the treasure
        // tables.
        activityID = (int)jsonData["activityID"];
        ID = (int)jsonData["ID"];
        // Count is copied as stored, and nothing here orders rows by it.
        Count = (int)jsonData["Count"];
        // OpendayStart must be a JSON string, as in TreviAwardMeta.
        OpendayStart =(string)jsonData["OpendayStart"];
        // Reward and Icon stay raw strings.
        Reward = (string)jsonData["Reward"];
        Icon = (string)jsonData["Icon"];
        // Show stays the raw int, not a bool.
        Show = (int)jsonData["Show"];
    }
}
