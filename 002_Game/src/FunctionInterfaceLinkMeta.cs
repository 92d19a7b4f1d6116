/*
 * Holds one function-interface link row: a link kind, its target text and display data, plus a
 * condition kind with its condition text. Init casts the two numeric kind columns straight to the
 * nested enums. All properties have public setters, so values read in Init can be overwritten
 * afterwards by any caller.
 */
using LitJson;

public class FunctionInterfaceLinkMeta : IMeta
{
    public int Id { get; set; }
    public ELinkType LinkType { get; set; }
    public string LinkTarget { get; set; }
    public string TargetName { get; set; }
    public string TargetIcon { get; set; }
    public string TargetParam{ get; set; }
    public EConditionType ConditionType { get; set; }
    public string LinkCondition { get; set; }
    public string FrontUI { get; set; }


    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        // No range check on the cast, so a stored number absent from ELinkType still becomes an
        // ELinkType value.
        LinkType = (ELinkType)(int)jsonData["LinkType"];
        LinkTarget = (string)jsonData["LinkTarget"];
        TargetName = (string)jsonData["TargetName"];
        TargetIcon = (string)jsonData["TargetIcon"];
        TargetParam = (string)jsonData["TargetParam"];
        ConditionType = (EConditionType)(int)jsonData["ConditionType"];
        LinkCondition = (string)jsonData["LinkCondition"];
        FrontUI = (string)jsonData["FrontUI"];
    }

    /// <summary>
    /// Member numbers must match the integers stored in the LinkType column. They fall into two
    /// bands, 1–5 and 100–110, and 103 is not assigned.
    /// </summary>
    public enum ELinkType
    {
        UI = 1,//UI跳转（如打开锻魂，熔炼等界面）
        NPC = 2,//找NPC
        Search = 3,//搜索
        Tips = 4,//文字提示面板
        GoToPosAndAutoFight = 5,//点击后直接传送到对应地点并开启挂机取关怀

        Guild = 100,//打开联盟功能界面
        GotoPos = 101,//跳转地图，参数关联地图的FieldID
        WorldBoss = 102,//打开世界BOSS界面
        Url = 104,//跳转URL
        WeeklyDetail = 105,//获取周常玩法详情
        ComposeId = 106,//打开打造界面，然后关闭当前界面
        GuildDungeon = 107,//打开联盟副本界面
        ComposeMenu = 108,//直接打开打造界面，自动跳转到该组合所在打造菜单
        AoKeLa = 109,//比赛 - 奥克拉
        SelfSelectItem = 110,//定制道具
    }
    /// <summary>
    /// Member numbers must match the ConditionType column; LinkCondition holds the matching value
    /// as text.
    /// </summary>
    public enum EConditionType
    {
        Level = 1,//角色等级
        Task = 2,//主线任务
        JoinGuild = 3,//是否拥有联盟
        UnLockFunction = 4,//功能模块是否解锁
    }
}
