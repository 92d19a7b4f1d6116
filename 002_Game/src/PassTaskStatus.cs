public enum PassTaskStatus
{
    Complete = 0,
}
