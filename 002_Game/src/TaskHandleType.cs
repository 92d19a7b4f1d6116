/// <summary>
/// Codes start at 1, so a default value of 0 matches neither member.
/// </summary>
public enum TaskHandleType
{
    TaskDic = 1,
    Accept = 2,
}
