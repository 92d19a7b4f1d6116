/// <summary>
/// 任务类型
/// </summary>
public enum TaskTypes
{
    /// <summary>
    /// Values 1–13 are contiguous. PreviewSeasonTask at 100 stands apart, as its comment marks it
    /// as not coming from the server.
    /// </summary>
    Main = 1,           //主线任务
    Branch = 2,         //支线任务
    Activity = 3,       //活动任务
    Everyday = 4,       //日常任务
    Select = 5,         //单选任务
    Reel = 6,           //轮盘任务
    Risk = 7,           //冒险任务
    Bounty = 8,         //悬赏任务
    Target = 9,         // 目标任务
    HoopTask = 10,      // 环式任务（与环式连环任务无关）
    LimitTimeAct = 11,  // 限时活动
    SeasonEvent = 12,   // 赛季预告
    AoKeLa = 13,        // 神秘的新世界（奥柯拉）
    PreviewSeasonTask = 100, // 赛季预览的伪任务（不从服务端获得）
    CampTask = 101,
    NewModuleTask = 102,
    StoryTask = 103,
    MainTask = Main, // same code as Main
    DailyTask = Everyday, // same code as Everyday
    BranchTask = Branch, // same code as Branch
    SectionTask = 104,
    FathionTask = 105,
    EchoBossTask = 106,
    TaskRoll = 107,
    TaskBounty = Bounty, // same code as Bounty
    TaskEveryday = Everyday, // same code as Everyday
}
