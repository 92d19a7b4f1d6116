/// <summary>
/// 找回
/// </summary>
public class ACTaskInfo
{
    public int progress;
    public int state;
    public bool hadFindBack;//是否找回
}

/// <summary>
/// Plain field holder with no logic: the task, chapter and season an entry belongs to, plus the
/// count held.
/// </summary>
public class ACItemUse
{
    public int taskId;
    public int chapterId;
    public int haveNum;
    public int seasonId;
}
