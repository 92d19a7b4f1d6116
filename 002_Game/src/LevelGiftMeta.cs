/*
 * Holds one level-gift row: an id, the level limit and the reward string, all copied unchanged
 * from JSON by Init.
 */
using LitJson;

public class LevelGiftMeta : IMeta
{
    // 编号
    public int ID { get; private set; }
    // 等级
    public int LevelLimit { get; private set; }
    // 奖励
    public string Reward { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        LevelLimit = (int)jsonData["LevelLimit"];
        Reward = (string)jsonData["Reward"];
    }
}
