using LitJson;

public class MonsterTalkMeta : IMeta
{
    /// <summary>
    /// 战斗对话id
    /// </summary>
    public int TalkID { get; private set; }
    /// <summary>
    /// 怪物id
    /// </summary>
    public int MonsterIdx { get; private set; }
    /// <summary>
    /// 0=进入地图 1= 发现玩家 2 = 血量低 3 常驻
    /// </summary>
    public int TalkType { get; private set; }
    /// <summary>
    /// 文本
    /// </summary>
    public string Talk { get; private set; }

    public void Init(JsonData jsonData)
    {
        TalkID = (int)jsonData["TalkID"];
        MonsterIdx = (int)jsonData["MonsterIdx"];
        // TalkType is kept as a plain int; the meanings listed above are neither enforced nor
        // range-checked here.
        TalkType = (int)jsonData["TalkType"];
        Talk = (string)jsonData["Talk"];
    }
}
