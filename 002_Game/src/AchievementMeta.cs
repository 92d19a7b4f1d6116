/*
 * Holds one achievement row read from a LitJson object: Init copies each named field into a
 * property and turns the Reward text into an item list through ToolManager. All setters are
 * private, so Init is the only place these values change.
 */
using System.Collections.Generic;
using LitJson;

public class AchievementMeta : IMeta
{
    public int SeasonId { get; private set; }
    public int AchievementId { get; private set; }
    public int TaskId { get; private set; }
    public int Step { get; private set; }
    public List<ItemInfo> Reward { get; private set; }
    public string TaskName { get; private set; }
    public string TaskDes { get; private set; }
    public string MedalIcon { get; private set; }
    public string MedalFrame { get; private set; }
    public int ProgressType { get; private set; }
    public int JumpId { get; private set; }

    public void Init(JsonData jsonData)
    {
        SeasonId = (int)jsonData["SeasonId"];
        AchievementId = (int)jsonData["AchievementId"];
        TaskId = (int)jsonData["TaskId"];
        Step = (int)jsonData["Step"];
        // The reward column arrives as text; ConvertStringToItemInfoList gets it with ',' between
        // entries and ':' inside each entry.
        string ReqReward = (string)jsonData["Reward"];
        Reward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(ReqReward, ",", ":");
        TaskName = (string)jsonData["TaskName"];
        TaskDes = (string)jsonData["TaskDes"];
        MedalIcon = (string)jsonData["MedalIcon"];
        MedalFrame = (string)jsonData["MedalFrame"];
        ProgressType = (int)jsonData["ProgressType"];
        JumpId = (int)jsonData["JumpId"];
    }
}
