//任务状态
public enum TaskState
{
    /// <summary>
    /// The numbers do not follow task progress (Submit is 2, Finish is 4). Compare by equality, not
    /// by order. 0 has no name.
    /// </summary>
    Accept = 1,  //接受
    Submit = 2,  //提交
    Unfinish = 3,//未完成
    Finish = 4,  //完成
    None = 5,    //不可接
}
