/*
 * Holds one bounty quest row; Init copies the task id, quality and level bounds. Taskid and both
 * level bounds are strings, so comparing them as numbers needs parsing first.
 */
using LitJson;

public class BountyQuestMeta : IMeta
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public string Taskid { get; private set; }

    /// <summary>
    /// 品质（1.2.3.4.5.6）
    /// </summary>
    public int Quality { get; private set; }

    /// <summary>
    /// 最低等级
    /// </summary>
    public string NeedLvMin { get; private set; }

    /// <summary>
    /// 最大等级
    /// </summary>
    public string NeedLvMax { get; private set; }
    public void Init(JsonData jsonData)
    {
        Taskid = (string)jsonData["Taskid"];
        Quality = (int)jsonData["Quality"];
        NeedLvMin = (string)jsonData["NeedLvMin"];
        NeedLvMax = (string)jsonData["NeedLvMax"];
    }
}
