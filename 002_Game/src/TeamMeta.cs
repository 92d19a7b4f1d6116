using LitJson;

/// <summary>
/// 组队
/// </summary>
public class TeamMeta : IMeta
{
    /// <summary>
    /// 顺序ID
    /// </summary>
    public int Idx { get; set; }

    /// <summary>
    /// 区域名
    /// </summary>
    public string KindName { get; set; }

    /// <summary>
    /// 玩法分类名
    /// </summary>
    public string TypeName { get; set; }

    /// <summary>
    /// 玩法英文名称（ disciple, activity, dungeon）
    /// </summary>
    public string TypeValue { get; set; }

    /// <summary>
    /// 队伍需求等级
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// 副本值
    /// </summary>
    public EnumTeamType DungeonValue { get; set; }

    /// <summary>
    /// 按钮值
    /// </summary>
    public string BtnValue { get; set; }

    /// <summary>
    /// 是否显示全服匹配（热更新用1显示，0为隐藏）
    /// </summary>
    public bool ShowMatch { get; set; }

    /// <summary>
    /// 广播
    /// </summary>
    public bool IsParent { get; set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        Idx = (int)jsonData["Idx"];
        KindName = (string)jsonData["KindName"];
        TypeName = (string)jsonData["TypeName"];
        TypeValue = (string)jsonData["TypeValue"];
        Level = (int)jsonData["Level"];
        // The int is cast without a range check, so an unknown number gives an EnumTeamType value
        // with no named member.
        DungeonValue = (EnumTeamType)(int)jsonData["DungeonValue"];
        BtnValue = (string)jsonData["BtnValue"];
        // Only 1 shows matching; 0, 2 or any other number hides it.
        ShowMatch = (int)jsonData["ShowMatch"] == 1;
        // IsParent is not a table column. It always starts false here and can change only through
        // the public setter.
        IsParent = false;
    }
}
