/*
 * Holds one lottery pool row read straight from JSON. The pool, probability, consume, guarantee
 * and time columns stay unparsed strings for callers to split.
 */
using LitJson;

/// <summary>
/// 梦想抽奖奖池
/// </summary>
public class TaoTaoMeta : IMeta
{
    public int AwardType { get; private set; }
    public string TypeName { get; private set; }
    public string AwardPool { get; private set; }
    public string RareReward { get; private set; }
    public string AwardProbability { get; private set; }
    public string Consume { get; private set; }
    public string Description { get; private set; }
    public string BottomNum { get; private set; }
    public string BottomProbability { get; private set; }
    public string Version1 { get; private set; }
    public int TimeType1 { get; private set; }
    public string TimeValue1 { get; private set; }
    public string JitterTime { get; private set; }
    public string ServerId { get; private set; }
    public int Special { get; private set; }
    public string OpenTimevalue { get; private set; }
    public string SpecialIcon { get; private set; }
    public string SpecialUI { get; private set; }

    /// <summary>
    /// Only AwardType, TimeType1 and Special are read as integers. Every other column goes through
    /// LitJson's string cast, which throws unless the cell holds a JSON string, numeric-looking
    /// columns such as BottomNum included.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        AwardType = (int)jsonData["AwardType"];
        TypeName = (string)jsonData["TypeName"];
        AwardPool = (string)jsonData["AwardPool"];
        RareReward = (string)jsonData["RareReward"];
        AwardProbability = (string)jsonData["AwardProbability"];
        Consume = (string)jsonData["Consume"];
        Description = (string)jsonData["Description"];
        BottomNum = (string)jsonData["BottomNum"];
        BottomProbability = (string)jsonData["BottomProbability"];
        Version1 = (string)jsonData["Version1"];
        TimeType1 = (int)jsonData["TimeType1"];
        TimeValue1 = (string)jsonData["TimeValue1"];
        JitterTime = (string)jsonData["JitterTime"];
        ServerId = (string)jsonData["ServerId"];
        Special = (int)jsonData["Special"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
        SpecialIcon = (string)jsonData["SpecialIcon"];
        SpecialUI = (string)jsonData["SpecialUI"];
    }
}
