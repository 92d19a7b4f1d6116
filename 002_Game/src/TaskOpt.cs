//任务操作
public enum TaskOpt
{
    /// <summary>
    /// All is its own value, 5, and not a combination of the others. The enum has no Flags
    /// attribute.
    /// </summary>
    ADD = 1,	//增加任务
    DELETE = 2,	//任务放弃,任务过期
    REFRESH = 3,	//更新任务
    FULFIL = 4,    //任务完成
    All = 5,    //所有的任务
}
