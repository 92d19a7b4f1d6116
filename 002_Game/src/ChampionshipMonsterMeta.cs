/*
 * Maps a championship monster group id to its spawn delay; both are cast straight from the row.
 */
using LitJson;

public class ChampionshipMonsterMeta : IMeta
{
    // 分组
    public int GroupId { get; private set; }

    // 延迟生怪时间
    public int DelayBornTime { get; private set; }

    public void Init(JsonData jsonData)
    {
        GroupId  = (int) jsonData["GroupId"];
        DelayBornTime = (int) jsonData["DelayBornTime"];
    }
}
