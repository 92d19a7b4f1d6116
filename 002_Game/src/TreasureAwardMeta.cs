/// <summary>
/// 宝箱奖励元数据
/// </summary>
[MetaClass("treasureaward.json", DBName.TreasureAwardDB, "inToKey")]
public class TreasureAwardMeta : IMeta
{
    /// <summary>活动ID</summary>
    public int ActivityID { get; private set; }
    /// <summary>奖励索引</summary>
    public int RewardIdx { get; private set; }
    /// <summary>等级</summary>
    public int Level { get; private set; }
    /// <summary>宝箱道具奖励</summary>
    public string Reward { get; private set; }
    /// <summary>概率</summary>
    public int Rate { get; private set; }
    /// <summary>概率总和</summary>
    public int TotalRate { get; private set; }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        // Init copies the columns as they are, and Reward stays the raw string.
        ActivityID = (int)jsonData["ActivityID"];
        RewardIdx = (int)jsonData["RewardIdx"];
        Level= (int)jsonData["Level"];
        Reward = (string)jsonData["Reward"];
        // TotalRate is not a column. Init leaves it at 0, and it holds a value only after
        // SetTotalRate.
        Rate =(int)jsonData["Rate"];
    }
    /// <summary>
    /// 设置概率总和
    /// </summary>
    public void SetTotalRate(int totalRate)
    {
        // This is the only writer of TotalRate. The value is stored as given, with no check
        // against Rate, and a later Init does not reset it.
        TotalRate = totalRate;
    }
}
