public enum TaskActionType
{
    /// <summary>
    /// None is -1, so default(TaskActionType) is Dialogue at 0, not None.
    /// </summary>
    None = -1,
    Dialogue = 0,      //头顶对话
    Video = 1,         //播放视频
    Image = 2,         //播放图片
    SCmd = 3,          //执行剧情指令
    OpenUI = 4,		    //打开模块界面
    Transfer = 5,      //传送坐标点
    EnterDup = 6,          //进入副本
}
