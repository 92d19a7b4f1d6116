/// <summary>
/// 任务来源
/// </summary>
public enum TaskSourceType
{
    /// <summary>
    /// Values jump from 3 to 100. The roll, bounty and preview sources sit at 100 and above.
    /// </summary>
    Normal = 1,        //正常任务
    NormalAccept = 2,  //正常领取的
    Roll = 3,          //任务转盘
    DailyRoll = 100,   //日常任务转盘
    Bounty = 101,      // 悬赏任务
    PreviewSeaosn = 102,      // 赛季预告
}
