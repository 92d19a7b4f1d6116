/*
 * Holds one loop-mission reward row and keeps the reward and progress-reward strings unparsed for
 * callers to interpret.
 */
using LitJson;

public class LoopMissionRewardMeta : IMeta
{
    // 编号
    public int Id { get; private set; }
    // Target
    public string Reward { get; private set; }
    // ProgressReward
    public string ProgressReward { get; private set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        Reward = (string)jsonData["Reward"];
        ProgressReward = (string)jsonData["ProgressReward"];
    }
}
