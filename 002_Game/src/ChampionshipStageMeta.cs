/*
 * Links a championship group and stage to the monster group it uses; all three columns are ints
 * copied in Init.
 */
using LitJson;

public class ChampionshipStageMeta : IMeta
{
    // 赛季id
    public int GroupId { get; private set; }

    // 阶段
    public int Stage { get; private set; }

    // 怪物id
    public int MonsterGroupId { get;private set; }
    
    public void Init(JsonData jsonData)
    {
        GroupId = (int) jsonData["GroupId"];
        Stage = (int) jsonData["Stage"];
        MonsterGroupId = (int) jsonData["MonsterGroupId"];
    }
}
