/*
 * Holds one chapter task row for a seasonal area. Init copies each JSON key into the property of
 * the same name, keeping TaskType, AimList, rewards and link targets as raw strings.
 * FindRewardCost is the only optional field. It is turned into an ItemInfo through ToolManager
 * when the key is present and non-empty, and otherwise stays null.
 */
using LitJson;

/// <summary>
/// 赛季地图区域章节任务配置
/// </summary>
public class AreaConquerMeta : IMeta
{
    public int TargetId { get; private set; }
    public int Chapter { get; private set; }
    public int Group { get; private set; }
    public string TaskType { get; private set; }
    public string AimList { get; private set; }
    public int Step { get; private set; }
    public int CountUnit { get; private set; }
    public string BasisReward { get; private set; }
    public string TimeLimit { get; private set; }
    public string LinkTarget { get; private set; }
    public string MonsterDropShow { get; private set; }
    public string MapTypePrefix { get; private set; }
    public string IconInUi { get; private set; }
    public int Season { get; private set; }

    /// <summary>
    /// Sort has a public setter and is never read from JSON, so its value is whatever is assigned
    /// after loading. NotfoundMap and StepRate are also publicly settable, but Init overwrites
    /// them.
    /// </summary>
    public int Sort { get; set; }
    /// <summary>
    /// 找不到地图跳转
    /// </summary>
    public int NotfoundMap { get; set; }
    public string NpcCode { get; private set; }
    public string Finishtext { get; private set; }
    /// <summary>
    /// 进度系数
    /// </summary>
    public int StepRate { get; set; }
    /// <summary>
    /// 找回需要消耗的道具
    /// </summary>
    public ItemInfo FindRewardCost { get; private set; }
    public void Init(JsonData jsonData)
    {
        TargetId = (int)jsonData["TargetId"];
        Chapter = (int)jsonData["Chapter"];
        Group = (int)jsonData["Group"];
        TaskType = (string)jsonData["TaskType"];
        AimList = (string)jsonData["AimList"];
        Step = (int)jsonData["Step"];
        CountUnit = (int)jsonData["CountUnit"];
        BasisReward = (string)jsonData["BasisReward"];
        TimeLimit = (string)jsonData["TimeLimit"];
        LinkTarget = (string)jsonData["LinkTarget"];
        MonsterDropShow = (string)jsonData["MonsterDropShow"];
        MapTypePrefix = (string)jsonData["MapTypePrefix"];
        IconInUi = (string)jsonData["IconInUi"];
        Season = (int)jsonData["Season"];
        NotfoundMap = (int)jsonData["NotfoundMap"];
        NpcCode = (string)jsonData["NpcCode"];
        Finishtext = (string)jsonData["Finishtext"];
        StepRate = (int)jsonData["StepRate"];
        // This check lets rows that lack the column still load; a missing key or an empty string
        // leaves FindRewardCost null.
        if (jsonData.ContainsKey("FindRewardCost"))
        {
            string findRewardCost = (string)jsonData["FindRewardCost"];
            if (!string.IsNullOrEmpty(findRewardCost))
            {
                FindRewardCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(findRewardCost);
            }
        }
    }
}
