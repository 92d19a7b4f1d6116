/*
 * Holds one heroic-dungeon row that links a DuplicateId to its boss and to the scores and rewards
 * for boss and roadside kills; Init copies each column directly with no conversion.
 */
using LitJson;

public class EpicDuplicateMeta : IMeta
{
    /// <summary>
    /// 英雄副本dungeonID
    /// </summary>
    public int DuplicateId { get; private set; }
    /// <summary>
    /// BossID
    /// </summary>
    public int BossId { get; private set; }
    /// <summary>
    /// Boss时时间
    /// </summary>
    public int BossTime { get; private set; }
    /// <summary>
    /// Boss击败所获积分
    /// </summary>
    public int BossScores { get; private set; }
    /// <summary>
    /// 路边怪物击败获得积分
    /// </summary>
    public int MonsterScores { get; private set; }
    /// <summary>
    /// Boss奖励
    /// </summary>
    public string BossReward { get; private set; }
    /// <summary>
    /// 怪物展示
    /// </summary>
    public string MonsterDisplay { get; private set; }
    /// <summary>
    /// 怪物奖励
    /// </summary>
    public string MonsterReward { get; private set; }

    public void Init(JsonData jsonData)
    {
        DuplicateId = (int)jsonData["DuplicateId"];
        BossId = (int)jsonData["BossId"];
        BossTime = (int)jsonData["BossTime"];
        BossScores = (int)jsonData["BossScores"];
        MonsterScores = (int)jsonData["MonsterScores"];
        // The reward and display columns remain raw strings, with no ItemInfo conversion, unlike
        // the reward lists in DuplicateMeta.
        BossReward = (string)jsonData["BossReward"];
        MonsterDisplay = (string)jsonData["MonsterDisplay"];
        MonsterReward = (string)jsonData["MonsterReward"];
    }
}
